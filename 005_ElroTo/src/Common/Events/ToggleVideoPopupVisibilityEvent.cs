/*
 * Unsealed event type on the payload-less base; declares no members.
 */
namespace Cyvotra.Common.Events
{
    public class ToggleVideoPopupVisibilityEvent : CompositePresentationEvent
    {
    }
}
