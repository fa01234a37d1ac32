/*
 * Sealed, payload-less event type; all behavior comes from its base.
 */
namespace Cyvotra.Common.Events
{
    public sealed class UpdatePageLayoutEvent : CompositePresentationEvent
    {              
    }
}
