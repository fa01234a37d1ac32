/*
 * Event type with a NavigationEventArgs payload; no members beyond its base.
 */
using System.Windows.Navigation;

namespace Cyvotra.Common.Events
{
    public sealed class NavigatedFromEvent : CompositePresentationEvent<NavigationEventArgs>
    {
    }
}
