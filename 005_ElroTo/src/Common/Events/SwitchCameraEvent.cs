/*
 * Event type using the payload-less base event; declares no members.
 */
namespace Cyvotra.Common.Events
{
    public sealed class SwitchCameraEvent : CompositePresentationEvent
    {          
    }
}
