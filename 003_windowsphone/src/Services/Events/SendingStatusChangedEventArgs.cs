/*
 * Event data with one flag that tells whether sending is still pending. The flag is set once in
 * the constructor.
 */
using System;
using Cyvotra.Common;

namespace Cyvotra.Services.Events
{
    public class SendingStatusChangedEventArgs : EventArgs
    {
        public SendingStatusChangedEventArgs(bool isPending)
        {
            IsPending = isPending;
        }

        public bool IsPending { get; private set; }
    }
}
