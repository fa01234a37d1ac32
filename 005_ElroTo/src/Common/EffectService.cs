/*
 * Implements IEffectService by forwarding each call, with its arguments unchanged, to the static
 * EffectHelper method of the same name, so code holding an IEffectService reaches that helper
 * through an instance.
 */
using Cyvotra.Services;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Common
{
    public class EffectService : IEffectService
    {
        public void PlayNewMessageSound()
        {
            EffectHelper.PlayNewMessageSound();
        }

        public void Vibrate()
        {
            EffectHelper.Vibrate();
        }

        public void PlayLoginSound()
        {
            EffectHelper.PlayLoginSound();
        }
        
        public void PlayLogoutSound()
        {
            EffectHelper.PlayLogoutSound();
        }

        public void PlayIncomingCallSound()
        {
            EffectHelper.PlayIncomingCallSound();
        }

        public void PlayOutgoingCallSound()
        {
            EffectHelper.PlayOutgoingCallSound();
        }

        public void StopCallSounds()
        {
            EffectHelper.StopCallSounds();
        }

        public void StopDtmfTone()
        {
            EffectHelper.StopDtmfTone();
        }

        /// <summary>
        /// The tone is passed through as given, with no checks here.
        /// </summary>
        public void PlayDtmfTone(DtmfTone tone)
        {
            EffectHelper.PlayDtmfTone(tone);
        }
    }
}
