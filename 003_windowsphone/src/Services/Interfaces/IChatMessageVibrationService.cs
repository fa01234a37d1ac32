/*
 * Starts observing one conversation by OID and returns an IDisposable handle for that observation.
 */
using System;

namespace Cyvotra.Services.Interfaces
{
    public interface IChatMessageVibrationService
    {
        #region //////////// PUBLIC //////////

        IDisposable StartObserve(uint conversationId);

        #endregion
    }
}
