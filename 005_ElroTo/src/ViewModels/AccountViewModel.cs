namespace Cyvotra.ViewModels
{
    using System;
    using System.Windows.Media;
    using Cyvotra.Common;
    using Cyvotra.Events;
    using Cyvotra.Resources;
    using Cyvotra.Services;
    using Cyvotra.Services.Enums;
    using Cyvotra.Services.Interfaces;

    /// <summary>
    /// The signed-in user's own profile and account: name, mood, picture, credit, online numbers, call forwarding
    /// and voicemail, kept current from the account service; the user edits the mood and the picture here.
    /// </summary>
    public sealed class AccountViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Handlers of VisualStateChanged only ever receive one of these two names.
        /// </summary>
        private const string CustomAvatarStateName = "CustomAvatarState";
        private const string DefaultAvatarStateName = "DefaultAvatarState";

        private readonly IAccountService accountService;
        private readonly IContactsService contactsService;
        /// <summary>
        /// The guard lets Dispose unhook the service events at most once.
        /// </summary>
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("AccountViewModel");

        /// <summary>
        /// Starting with an empty delegate means raising never hits null, even after every handler
        /// is removed.
        /// </summary>
        private EventHandler<VisualStateEventArgs> visualStateChanged = (_, __) => { };

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountViewModel"/> class.
        /// </summary>
        /// <param name="accountService">The account service.</param>
        /// <param name="contactsService">The contacts service (it knows the user's large picture, as others see it).</param>
        public AccountViewModel(IAccountService accountService, IContactsService contactsService)
        {
            VerifyArgument.IsNotNull(accountService, "accountService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");

            this.accountService = accountService;
            this.contactsService = contactsService;

            this.accountService.AccountPropertyChanged += this.OnAccountPropertyChanged;
            this.accountService.AvatarImageChanged += this.OnAvatarImageChanged;
        }

        /// <summary>
        /// Raised when the page should go to another avatar state (the user's own picture or the default one);
        /// a new handler is told the present state at once.
        /// </summary>
        public event EventHandler<VisualStateEventArgs> VisualStateChanged
        {
            add
            {
                this.visualStateChanged += value;
                // The current state is raised later on the dispatcher. It goes to every handler
                // then attached, not only the new one.
                DispatcherHelper.BeginInvoke(this.RaiseAvatarVisualState);
            }

            remove
            {
                this.visualStateChanged -= value;
            }
        }

        /// <summary>
        /// Gets the user's Cyvotra name.
        /// </summary>
        public string CyvotraName
        {
            get { return this.accountService.CyvotraName; }
        }

        /// <summary>
        /// Gets the user's full name (the Cyvotra name when there is none).
        /// </summary>
        public string FullName
        {
            get
            {
                string fullName = this.accountService.FullName;
                // A null or empty full name falls back to the Cyvotra name.
                return string.IsNullOrEmpty(fullName) ? this.CyvotraName : fullName;
            }
        }

        /// <summary>
        /// Gets or sets the user's mood message; setting it publishes it to the user's contacts.
        /// </summary>
        public string MoodMessage
        {
            get
            {
                // A null mood is shown as an empty string.
                return this.accountService.MoodMessage ?? string.Empty;
            }

            set
            {
                // Null is stored as empty. A value equal to the current mood causes no service
                // write and no notification.
                string mood = value ?? string.Empty;
                if (mood != this.MoodMessage)
                {
                    this.accountService.MoodMessage = mood;
                    this.NotifyPropertyChanged("MoodMessage");
                }
            }
        }

        /// <summary>
        /// Gets the user's picture, large as the contacts see it, or the default one.
        /// </summary>
        public ImageSource Avatar
        {
            get
            {
                ImageSource avatar;
                // The large picture from the contacts comes first, then the account's own picture,
                // then the default image.
                if (this.TryGetAvatar(out avatar))
                {
                    return avatar;
                }

                return this.accountService.GetAvatarOrDefaultImage();
            }
        }

        /// <summary>
        /// Gets the user's home page.
        /// </summary>
        public string HomePage
        {
            get { return this.accountService.HomePage; }
        }

        /// <summary>
        /// Gets the user's credit for calls to phone numbers, with its currency.
        /// </summary>
        public string Credit
        {
            get { return this.accountService.CyvotraCredit; }
        }

        /// <summary>
        /// Gets the user's online numbers (those the phones call the user on), or "none".
        /// </summary>
        public string OnlineNumbers
        {
            get
            {
                string numbers = this.accountService.CyvotraInNumbers;
                return string.IsNullOrEmpty(numbers) ? LocalizedStrings.MyInfo_None : numbers;
            }
        }

        /// <summary>
        /// Gets the number the user's calls are forwarded to, or "off".
        /// </summary>
        public string CallForwarding
        {
            get
            {
                string number = this.accountService.CallForwardingNumber;
                return string.IsNullOrEmpty(number) ? LocalizedStrings.MyInfo_Off : number;
            }
        }

        /// <summary>
        /// Gets whether the user's voicemail is on or off.
        /// </summary>
        public string Voicemail
        {
            get { return this.accountService.VoiceMailPolicy == VoiceMailPolicy.Enabled ? LocalizedStrings.MyInfo_On : LocalizedStrings.MyInfo_Off; }
        }

        /// <summary>
        /// Sets the user's picture; the contacts see the new one.
        /// </summary>
        /// <param name="picture">The picture.</param>
        public void SetProfilePicture(ImageSource picture)
        {
            // A null picture is ignored, leaving the avatar and its state as they are.
            if (picture == null)
            {
                return;
            }

            this.accountService.SetAvatarImage(picture);
            this.NotifyPropertyChanged("Avatar");
            this.RaiseAvatarVisualState();
        }

        /// <summary>
        /// Stops following the account.
        /// </summary>
        public void Dispose()
        {
            if (this.disposeGuard.CanDispose)
            {
                this.accountService.AccountPropertyChanged -= this.OnAccountPropertyChanged;
                this.accountService.AvatarImageChanged -= this.OnAvatarImageChanged;
            }
        }

        private bool TryGetAvatar(out ImageSource avatar)
        {
            string name = this.CyvotraName;
            // The contacts lookup is skipped when there is no name. A null picture counts as not
            // found.
            if (!string.IsNullOrEmpty(name) && this.contactsService.TryGetLargeAvatarImage(name, out avatar) && avatar != null)
            {
                return true;
            }

            return this.accountService.TryGetAvatarImage(out avatar) && avatar != null;
        }

        private void RaiseAvatarVisualState()
        {
            ImageSource avatar;
            bool hasOwnAvatar = this.TryGetAvatar(out avatar);
            this.visualStateChanged(this, new VisualStateEventArgs(hasOwnAvatar ? CustomAvatarStateName : DefaultAvatarStateName));
        }

        private void OnAvatarImageChanged(object sender, EventArgs e)
        {
            // Avatar updates from the service are raised on the UI thread.
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                this.NotifyPropertyChanged("Avatar");
                this.RaiseAvatarVisualState();
            });
        }

        private void OnAccountPropertyChanged(object sender, AccountPropertyChangedEventArgs e)
        {
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                switch (e.PropertyType)
                {
                    // A name change also notifies FullName, because FullName falls back to the
                    // name.
                    case PropertyType.CyvotraName:
                        this.NotifyPropertyChanged("CyvotraName");
                        this.NotifyPropertyChanged("FullName");
                        break;
                    case PropertyType.FullName:
                        this.NotifyPropertyChanged("FullName");
                        break;
                    case PropertyType.MoodMessage:
                        this.NotifyPropertyChanged("MoodMessage");
                        break;
                    case PropertyType.Homepage:
                        this.NotifyPropertyChanged("HomePage");
                        break;
                    // Any change to balance, currency or precision refreshes Credit.
                    case PropertyType.CyvotraOutBalance:
                    case PropertyType.CyvotraOutBalanceCurrency:
                    case PropertyType.CyvotraOutPrecision:
                        this.NotifyPropertyChanged("Credit");
                        break;
                    case PropertyType.CyvotraInNumbers:
                        this.NotifyPropertyChanged("OnlineNumbers");
                        break;
                    case PropertyType.CallForwarding:
                        this.NotifyPropertyChanged("CallForwarding");
                        // Other property types raise no notification.
                        break;
                }
            });
        }
    }
}
