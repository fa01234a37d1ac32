/*
 * Event arguments pairing a previous and a new boolean state, both fixed by the constructor
 * because their setters are private.
 */
using System;

namespace Cyvotra.Common
{
    public class ScrollingStateChangedEventArgs : EventArgs
    {
        public bool OldValue
        {
            get;
            private set;
        }

        public bool NewValue
        {
            get;
            private set;
        }

        public ScrollingStateChangedEventArgs(bool oldValue, bool newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }
    }   
}
