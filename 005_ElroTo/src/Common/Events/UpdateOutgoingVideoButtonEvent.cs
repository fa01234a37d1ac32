/*
 * Unsealed event type with a bool payload; declares no members.
 */
namespace Cyvotra.Common.Events
{
    public class UpdateOutgoingVideoButtonEvent : CompositePresentationEvent<bool>
    {
    }
}
