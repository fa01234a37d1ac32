/*
 * Event type whose payload is NavigatingCancelEventArgs; declares no members.
 */
using System.Windows.Navigation;

namespace Cyvotra.Common.Events
{
    public sealed class NavigatingFromEvent : CompositePresentationEvent<NavigatingCancelEventArgs>
    {        
    }
}
