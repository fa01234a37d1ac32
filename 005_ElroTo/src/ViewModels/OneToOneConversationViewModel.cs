/*
 * View model for a one-to-one conversation with one contact, exposing the messages and profile
 * view models the page binds to and the commands for contact actions. Accepting, blocking, adding,
 * editing and requesting contacts go through the contacts service, and the shared
 * MessagesListViewModel and alert service are updated to drop requests and conversations for this
 * contact. Navigation is always queued through DispatcherHelper.BeginInvoke rather than run
 * inline.
 */
namespace Cyvotra.ViewModels
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using Resources;
    using Common;
    using Common.Events;
    using Services.Interfaces;

    public class OneToOneConversationViewModel : ConversationViewModelBase
    {
        readonly string contactId;

        readonly IAlertService alertService;

        readonly IContactsService contactsService;

        readonly IMessageBoxService messageBoxService;

        readonly INavigationService navigationService;

        readonly IConversationMessagesViewModel chatViewModel;

        readonly IProfileViewModel profileViewModel;

        readonly MessagesListViewModel messagesListViewModel;

        /// <summary>
        /// Command fields start null and are created on first read of their property, so every
        /// binding gets the same cached instance.
        /// </summary>
        ICommand acceptContactCommand;

        ICommand blockContactRequestCommand;

        ICommand addContactCommand;

        ICommand blockContactCommand;

        ICommand editContactCommand;

        ICommand addCyvotraOutContactCommand;

        ICommand sendContactRequestCommand;

        public OneToOneConversationViewModel(string contactId, IEventAggregator eventAggregator, IAlertService alertService, IContactsService contactsService,
            IMessageBoxService messageBoxService, INavigationService navigationService, IConversationMessagesViewModel chatViewModel, IProfileViewModel profileViewModel,
            MessagesListViewModel messagesListViewModel)
            : base(eventAggregator)
        {
            VerifyArgument.IsNotNullOrEmpty(contactId);
            VerifyArgument.IsNotNull(alertService, "alertService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(messageBoxService, "messageBoxService");
            VerifyArgument.IsNotNull(navigationService, "navigationService");
            VerifyArgument.IsNotNull(chatViewModel, "chatViewModel");
            VerifyArgument.IsNotNull(profileViewModel, "profileViewModel");
            VerifyArgument.IsNotNull(messagesListViewModel, "messagesListViewModel");

            this.contactId = contactId;
            this.alertService = alertService;
            this.contactsService = contactsService;
            this.messageBoxService = messageBoxService;
            this.navigationService = navigationService;
            this.chatViewModel = chatViewModel;
            this.profileViewModel = profileViewModel;
            this.messagesListViewModel = messagesListViewModel;
        }

        /// <summary>
        /// ConversationCollapsiblePivot binds the chat view's data context to this property by its
        /// path.
        /// </summary>
        public IConversationMessagesViewModel MessagesViewModel
        {
            get { return this.chatViewModel; }
        }

        /// <summary>
        /// The pivot's profile header binds to ProfileViewModel.Header through this property.
        /// </summary>
        public IProfileViewModel ProfileViewModel
        {
            get
            {
                return this.profileViewModel;
            }
        }

        public ICommand AcceptContactRequest
        {
            get { return this.acceptContactCommand ?? (this.acceptContactCommand = new RelayCommand(OnAcceptContactRequest)); }
        }

        public ICommand BlockContactRequest
        {
            get { return this.blockContactRequestCommand ?? (this.blockContactRequestCommand = new RelayCommand(OnBlockContactRequest)); }
        }

        public ICommand AddContact
        {
            get { return this.addContactCommand ?? (this.addContactCommand = new RelayCommand(OnAddContact)); }
        }

        public ICommand AddCyvotraOutContact
        {
            get { return this.addCyvotraOutContactCommand ?? (this.addCyvotraOutContactCommand = new RelayCommand(OnAddCyvotraOutContact)); }
        }

        public ICommand BlockContact
        {
            get { return this.blockContactCommand ?? (this.blockContactCommand = new RelayCommand(OnBlockContact)); }
        }

        public ICommand EditContact
        {
            get { return this.editContactCommand ?? (this.editContactCommand = new RelayCommand(OnEditContact)); }
        }

        public ICommand SendContactRequest
        {
            // Typed RelayCommand<string>: the command parameter becomes the request message passed
            // to SendContactRequest.
            get { return this.sendContactRequestCommand ?? (this.sendContactRequestCommand = new RelayCommand<string>(OnSendContactRequest)); }
        }

        protected override void OnAddParticipants()
        {
            // The same contact id fills both parameters: the preselected contacts and the
            // one-to-one origin.
            DispatcherHelper.BeginInvoke(() => this.navigationService.Navigate(LocationStrings.VIEW_CONTACTSELECTION,
            new Dictionary<string, string>
            {
                { LocationStrings.PARAMETER_SELECTED_CONTACT_IDS, this.contactId },
                { LocationStrings.PARAMETER_FROM_ONE_TO_ONE_CONTACT_ID, this.contactId }
            }));
        }

        void OnAcceptContactRequest()
        {
            // The returned disposable is kept in Disposables; OnContactRequestAccepted runs later
            // as the callback.
            this.Disposables.Add(this.contactsService.AcceptContactRequest(this.contactId, this.OnContactRequestAccepted));

            // The chat box and application bar update happen right away, before the acceptance
            // callback arrives.
            this.chatViewModel.IsChatBoxVisible = true;

            this.EventAggregator.GetEvent<UpdateApplicationBarEvent>().Publish();
        }

        void OnAddContact()
        {
            DispatcherHelper.BeginInvoke(
                () => this.navigationService.Navigate(LocationStrings.VIEW_CONTACT_REQUEST, LocationStrings.PARAMETER_ID, this.contactId));
        }

        void OnAddCyvotraOutContact()
        {
            DispatcherHelper.BeginInvoke(() => this.navigationService.Navigate(LocationStrings.VIEW_SKYPEOUTCONTACT, new Dictionary<string, string>
            {
                { LocationStrings.PARAMETER_SKYPEOUT_ADDCONTACT, "true" },
                { LocationStrings.PARAMETER_ID, this.contactId }
            }));
        }

        void OnBlockContact()
        {
            // The full warning takes both names; when they are equal the name-only text replaces
            // it so the name is not shown twice.
            var confirmationMessage = string.Format(Cyvotra.Resources.LocalizedStrings.BlockContactWarningText, this.ProfileViewModel.RealName, this.ProfileViewModel.CyvotraName);
            if (this.ProfileViewModel.RealName == this.ProfileViewModel.CyvotraName)
            {
                confirmationMessage = string.Format(Cyvotra.Resources.LocalizedStrings.BlockContactCyvotraNameOnlyWarningText, this.ProfileViewModel.CyvotraName);
            }

            // Any result other than OK, Cancel included, leaves the contact unblocked and stays on
            // the page.
            var result = this.messageBoxService.Show(confirmationMessage, MessageBoxButton.OKCancel);

            if (result == MessageBoxResult.OK)
            {
                // Blocks first, then clears this contact's conversations from the shared list,
                // then leaves the page.
                this.contactsService.BlockContact(this.contactId);

                this.messagesListViewModel.RemoveAllConversationsByContact(this.contactId);

                DispatcherHelper.BeginInvoke(() =>
                {
                    this.navigationService.GoBack();
                });
            }
        }

        /// <summary>
        /// Unlike OnBlockContact, this asks for no confirmation; besides blocking, it clears the
        /// pending request from both the messages list and the alert service.
        /// </summary>
        void OnBlockContactRequest()
        {
            this.messagesListViewModel.RemoveContactRequest(this.contactId);

            this.messagesListViewModel.RemoveAllConversationsByContact(this.contactId);

            this.contactsService.BlockContact(this.contactId);

            this.alertService.RemoveContactRequest(this.contactId);

            DispatcherHelper.BeginInvoke(() =>
            {
                this.navigationService.GoBack();
            });
        }

        void OnEditContact()
        {
            DispatcherHelper.BeginInvoke(() => this.navigationService.Navigate(LocationStrings.VIEW_SKYPEOUTCONTACT, LocationStrings.PARAMETER_ID, this.contactId));
        }

        void OnSendContactRequest(string message)
        {
            this.contactsService.SendContactRequest(this.contactId, message);
        }

        /// <summary>
        /// Callback for AcceptContactRequest. Only removing the authorization request message
        /// depends on the id matching this conversation's contact; the profile flag and request
        /// removals below run for any id and use this view model's own contact id.
        /// </summary>
        void OnContactRequestAccepted(string contactId)
        {
            if (this.contactId == contactId)
            {
                // Runs on the UI thread through DispatcherHelper.InvokeOnUiThread, unlike the
                // lines after it.
                DispatcherHelper.InvokeOnUiThread(() => this.chatViewModel.RemoveAuthorizationReqMessage());
            }

            this.ProfileViewModel.IsIncomingContactRequest = false;
            this.alertService.RemoveContactRequest(this.contactId);

            this.messagesListViewModel.RemoveContactRequest(this.contactId);
        }
    }
}
