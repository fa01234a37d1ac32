/*
 * Bundles the account, login, sound playback and audio services needed for logging out. Each is
 * set once in the constructor, and the private setters keep them from being replaced afterwards.
 */
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Model
{
    public class LogoutContext
    {
        public IAccountFacade AccountFacade { get; private set; }

        public ILoginService LoginService { get; private set; }

        public ISoundPlaybackService SoundPlayBackService { get; private set; }
        
        public ISkyLibAudioFacade SkyLibAudioFacade { get; private set; }

        public LogoutContext(IAccountFacade accountFacade, ILoginService loginService, ISoundPlaybackService soundPlaybackService, ISkyLibAudioFacade skylibAudioFacade)
        {
            this.AccountFacade = accountFacade;
            this.LoginService = loginService;
            this.SoundPlayBackService = soundPlaybackService;
            this.SkyLibAudioFacade = skylibAudioFacade;
        }       
    }
}
