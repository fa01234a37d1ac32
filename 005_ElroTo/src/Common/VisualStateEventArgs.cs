/*
 * Event data carrying a visual state name as a string, fixed once at construction.
 */
using System;

namespace Cyvotra.Common
{
    public class VisualStateEventArgs : EventArgs
    {
        public VisualStateEventArgs(string visualState)
        {
            this.VisualState = visualState;
        }
        public string VisualState
        {
            get;
            private set;
        }
    }
}
