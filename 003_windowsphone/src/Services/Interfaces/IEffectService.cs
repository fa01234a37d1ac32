/*
 * Declares the app's sound and vibration effects: message, login, logout and call sounds, DTMF
 * tones, and vibration. Call sounds and DTMF tones each have their own stop method.
 */
namespace Cyvotra.Services.Interfaces
{
    public interface IEffectService
    {
        void PlayNewMessageSound();

        void Vibrate();

        void PlayLoginSound();

        void PlayLogoutSound();

        void PlayIncomingCallSound();

        void PlayOutgoingCallSound();

        void StopCallSounds();

        void StopDtmfTone();

        void PlayDtmfTone(DtmfTone tone);
    }
}
