/*
 * Holds a shared in-call flag that any holder can set, with IsInCallChanged signalling changes.
 */
using System;

namespace Cyvotra.Services.Interfaces
{
    public interface ICallStateProvider
    {
        #region //////////// PUBLIC //////////

        bool IsInCall { get; set; }
        event EventHandler IsInCallChanged;

        #endregion
    }
}
