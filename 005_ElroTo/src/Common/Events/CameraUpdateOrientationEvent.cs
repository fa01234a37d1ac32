/*
 * Event type carrying a PageOrientation payload; declares no members.
 */
using Microsoft.Phone.Controls;

namespace Cyvotra.Common.Events
{
    public sealed class CameraUpdateOrientationEvent : CompositePresentationEvent<PageOrientation>
    {
    }
}
