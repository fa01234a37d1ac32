/*
 * Sealed event type with a bool payload; adds nothing to its base.
 */
namespace Cyvotra.Common.Events
{
    public sealed class ToggleNativeApplicationBarEvent : CompositePresentationEvent<bool>        
    {
    }
}
