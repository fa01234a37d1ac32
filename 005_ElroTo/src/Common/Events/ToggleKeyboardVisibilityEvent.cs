/*
 * Unsealed event type carrying a bool payload; declares no members.
 */
namespace Cyvotra.Common.Events
{
    public class ToggleKeyboardVisibilityEvent : CompositePresentationEvent<bool>
    {
    }
}
