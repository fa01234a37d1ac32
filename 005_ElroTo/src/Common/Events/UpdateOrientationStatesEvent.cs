/*
 * Unsealed, payload-less event type; all behavior comes from its base.
 */
namespace Cyvotra.Common.Events
{
    public class UpdateOrientationStatesEvent : CompositePresentationEvent
    {
    }
}
