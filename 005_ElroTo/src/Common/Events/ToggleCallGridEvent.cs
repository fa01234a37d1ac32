/*
 * Event type carrying a single bool payload; declares no members.
 */
namespace Cyvotra.Common.Events
{
    public sealed class ToggleCallGridEvent : CompositePresentationEvent<bool>
    {
    }
}
