/*
 * Event arguments wrapping a Uri, set by the constructor; the setter stays public.
 */
using System;

namespace Cyvotra.Common
{
    public class HyperlinkEventArgs : EventArgs
    {
        public Uri Hyperlink
        {
            get;
            set;
        }

        public HyperlinkEventArgs(Uri hyperlink)
        {
            Hyperlink = hyperlink;
        }
    }
}
