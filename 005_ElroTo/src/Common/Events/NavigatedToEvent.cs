/*
 * Event type with a NavigationEventArgs payload; differs from NavigatedFromEvent only by type.
 */
using System.Windows.Navigation;

namespace Cyvotra.Common.Events
{
    public sealed class NavigatedToEvent : CompositePresentationEvent<NavigationEventArgs>
    {
    }
}
