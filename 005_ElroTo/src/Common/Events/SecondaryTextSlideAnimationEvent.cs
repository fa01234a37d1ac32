/*
 * Event type carrying a SwipeDirection payload; declares no members.
 */
namespace Cyvotra.Common.Events
{
    public sealed class SecondaryTextSlideAnimationEvent : CompositePresentationEvent<SwipeDirection>
    {
    }
}
