/*
 * Sealed event type on the payload-less base; declares no members.
 */
namespace Cyvotra.Common.Events
{
    public sealed class UpdateApplicationBarEvent : CompositePresentationEvent
    {
    }
}
