using System;
using System.Windows;
using System.Windows.Resources;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework.Audio;
using Cyvotra.Services;


namespace Cyvotra.Common
{
    using Microsoft.Devices;
    using Cyvotra.Resources;

    /// <summary>
    /// Provides helper functions for playing sounds.
    /// </summary>
    public static class EffectHelper
    {
        private static SoundEffectInstance incomingCallInstance;
        private static SoundEffectInstance outgoingCallInstance;
        private static SoundEffectInstance incomingMessageInstance;
        private static SoundEffectInstance dtmfToneInstance;
        private static SoundEffectInstance loginSoundEffectInstance;
        private static SoundEffectInstance logoutSoundEffectInstance;
        private static VibrateController vibrateController;
        private static bool isSoundEffectsInitialized = false;

        /// <summary>
        /// Initializes the EffectHelper class.
        /// </summary>
        static EffectHelper()
        {
            // Loads every effect once, before first use, so the Play and Stop methods can assume
            // their instances are set. If a resource fails to load, later access to the class
            // throws TypeInitializationException.
            InitializeSoundEffects();
        }

        /// <summary>
        /// Plays new message sound.
        /// </summary>
        public static void PlayNewMessageSound()
        {
            incomingMessageInstance.Play();
            vibrateController.Start(TimeSpan.FromMilliseconds(200));
        }

        /// <summary>
        /// Vibrates the device.
        /// </summary>
        public static void Vibrate()
        {
            vibrateController.Start(TimeSpan.FromMilliseconds(200));
        }

        /// <summary>
        /// Plays a sound for indicating successful login.
        /// </summary>
        public static void PlayLoginSound()
        {
            loginSoundEffectInstance.Play();
        }

        /// <summary>
        /// Plays a sound for indicating successful logout.
        /// </summary>
        public static void PlayLogoutSound()
        {
            logoutSoundEffectInstance.Play();
        }

        /// <summary>
        /// Plays incoming call sound.
        /// </summary>
        public static void PlayIncomingCallSound()
        {
            incomingCallInstance.Play();
        }

        /// <summary>
        /// Plays outgoing call sound.
        /// </summary>
        public static void PlayOutgoingCallSound()
        {
            outgoingCallInstance.Play();
        }

        /// <summary>
        /// Stops all call sounds.
        /// </summary>
        public static void StopCallSounds()
        {
            // Both call sounds loop, so stopping them here is the only way they end.
            incomingCallInstance.Stop();
            outgoingCallInstance.Stop();
        }

        /// <summary>
        /// Stops the Dtmf tone that is currently playing.
        /// </summary>
        public static void StopDtmfTone()
        {
            // The tone instance stays null until the first PlayDtmfTone call.
            if (dtmfToneInstance != null)
            {
                dtmfToneInstance.Stop();
            }
        }

        /// <summary>
        /// Plays a dtmf tone.
        /// </summary>
        /// <param name="tone">the Dtmf tone we need to play.</param>
        public static void PlayDtmfTone(DtmfTone tone)
        {
            //If another tone is playing stop it
            if (dtmfToneInstance != null)
            {
                // Every tone instance loops, so the old one must be stopped before its reference
                // is overwritten; otherwise it keeps sounding with no way left to stop it.
                dtmfToneInstance.Stop();
            }

            // The file name is the tone's ToString() text plus ".wav", so each tone needs a
            // matching sound file.
            string resourceName = StringResourceHelper.NormalizeStringResource(@"\Applications\Install\{0}\Install\Sounds\Dtmf\" + tone + ".wav");
            StreamResourceInfo themeAudioInfo = Application.GetResourceStream(new Uri(resourceName, UriKind.Relative));
            // A new SoundEffect is loaded from the resource on every call; tones are not cached.
            SoundEffect dtmfSoundEffect = SoundEffect.FromStream(themeAudioInfo.Stream);
            dtmfToneInstance = dtmfSoundEffect.CreateInstance();
            // The tone sounds until StopDtmfTone or the next PlayDtmfTone call.
            dtmfToneInstance.IsLooped = true;
            // Volume ranges from 0.0 to 1.0, so the tone plays at 40 percent.
            dtmfToneInstance.Volume = .4f;
            dtmfToneInstance.Play();
        }

        /// <summary>
        /// Initializes sound effects.
        /// </summary>
        private static void InitializeSoundEffects()
        {
            if (!isSoundEffectsInitialized)
            {
                // The flag is set before loading, so a second call never reloads, even after a
                // failed load.
                isSoundEffectsInitialized = true;
                StreamResourceInfo callInfo;

                //Incoming Call Sound
                callInfo = Application.GetResourceStream(new Uri(StringResourceHelper.NormalizeStringResource(LocationStrings.SOUND_INCOMING_CALL), UriKind.Relative));
                var incomingCallSoundEffect = SoundEffect.FromStream(callInfo.Stream);
                incomingCallInstance = incomingCallSoundEffect.CreateInstance();
                // Call sounds loop until StopCallSounds is called.
                incomingCallInstance.IsLooped = true;

                //Outgoing Call Sound
                callInfo = Application.GetResourceStream(new Uri(StringResourceHelper.NormalizeStringResource(LocationStrings.SOUND_OUTGOING_CALL), UriKind.Relative));
                var calldisconnectSoundEffect = SoundEffect.FromStream(callInfo.Stream);
                outgoingCallInstance = calldisconnectSoundEffect.CreateInstance();
                outgoingCallInstance.IsLooped = true;

                //Incoming Chat Sound;
                callInfo = Application.GetResourceStream(new Uri(StringResourceHelper.NormalizeStringResource(LocationStrings.SOUND_MESSAGE_RECEIVED), UriKind.Relative));
                var incomingChatMessageSoundEffect = SoundEffect.FromStream(callInfo.Stream);
                incomingMessageInstance = incomingChatMessageSoundEffect.CreateInstance();
                // PlayNewMessageSound and Vibrate both rely on this controller.
                vibrateController = VibrateController.Default;

                //Login Sound Effect
                callInfo = Application.GetResourceStream(new Uri(StringResourceHelper.NormalizeStringResource(LocationStrings.SOUND_LOGIN), UriKind.Relative));
                var loginSoundEffect = SoundEffect.FromStream(callInfo.Stream);
                loginSoundEffectInstance = loginSoundEffect.CreateInstance();

                //Logout Sound Effect
                callInfo = Application.GetResourceStream(new Uri(StringResourceHelper.NormalizeStringResource(LocationStrings.SOUND_LOGOUT), UriKind.Relative));
                var logoutSoundEffect = SoundEffect.FromStream(callInfo.Stream);
                logoutSoundEffectInstance = logoutSoundEffect.CreateInstance();
            }
        }
    }
}
