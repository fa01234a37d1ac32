/*
 * Two interchangeable implementations of the audio facade: one whose start and stop calls only
 * write trace entries, and one that forwards to the SkyLib instance held by the concrete SkyLib
 * service. The forwarding one turns a failed start result into an InvalidOperationException whose
 * message names the file and a readable reason, while stop is passed on without any result check.
 */
#region Using Directives

using System;
using ComSkyLib;
using Cyvotra.Common;
using Cyvotra.Model;
using Cyvotra.Services.Implementation;
using Cyvotra.Services.Interfaces;

#endregion

namespace Cyvotra.Services.Facades
{
    public class NullSkyLibAudioFacade : ISkyLibAudioFacade
    {
        #region ISkyLibAudioFacade

        public void PlayStartFromFile(uint soundID, string dataFile, bool playInLoop, bool useCallOutDevice)
        {
            DebugHelper.TraceEnter();

            DebugHelper.TraceExit();
        }

        public void PlayStop(uint soundID)
        {
            DebugHelper.TraceEnter();

            DebugHelper.TraceExit();
        }

        #endregion        
    }
    public class SkyLibAudioFacade : ISkyLibAudioFacade
    {
        readonly SkyLib skyLib;

        public SkyLibAudioFacade(ISkyLibService skyLibService)
        {
            VerifyArgument.IsNotNull(skyLibService, "skyLibService");

            // The cast requires the concrete SkyLibService; any other ISkyLibService
            // implementation makes the constructor throw InvalidCastException.
            skyLib = ((SkyLibService)skyLibService).SkyLib;
        }

        #region IPlaybackAPI

        public void PlayStartFromFile(uint soundID, string dataFile, bool playInLoop, bool useCallOutDevice)
        {
            var res = skyLib.PlayStartFromFile(soundID, dataFile,
                playInLoop, useCallOutDevice);
            // Any result other than success throws; for example PREPARESOUND_FILE_NOT_FOUND yields
            // a message ending in "File not found".
            if (res != SkyLib.PREPARESOUNDRESULT.PREPARESOUND_SUCCESS)
            {
                throw new InvalidOperationException(
                    "File " + dataFile + " playback failed with error " + SkylibResultCodeToString(res));
            }
        }

        public void PlayStop(uint soundID)
        {
            skyLib.PlayStop(soundID);
        }

        /// <summary>
        /// Result codes without a listed case map to "Unknown Error" instead of throwing.
        /// </summary>
        string SkylibResultCodeToString(SkyLib.PREPARESOUNDRESULT error)
        {
            switch (error)
            {
                case SkyLib.PREPARESOUNDRESULT.PREPARESOUND_FILE_NOT_FOUND:
                    return "File not found";
                case SkyLib.PREPARESOUNDRESULT.PREPARESOUND_FILE_READ_ERROR:
                    return "Unable to read the file";
                case SkyLib.PREPARESOUNDRESULT.PREPARESOUND_FILE_TOO_BIG:
                    return "File is too big";
                case SkyLib.PREPARESOUNDRESULT.PREPARESOUND_MISC_ERROR:
                    return "Misc error";
                case SkyLib.PREPARESOUNDRESULT.PREPARESOUND_PLAYBACK_NOT_SUPPORTED:
                    return "Playback is not supported";
                case SkyLib.PREPARESOUNDRESULT.PREPARESOUND_UNSUPPORTED_FILE_FORMAT:
                    return "Unsupported file format";
                default:
                    return "Unknown Error";
            }
        }

        #endregion
    }
}
