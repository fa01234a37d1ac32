/*
 * Builds CallViewModel instances and caches them by conversation oid, so repeated requests for the
 * same conversation, contact and contact source reuse one view model. The two shorter
 * CreateViewModel overloads first resolve the missing pieces through the call service, then pass
 * them to the three-argument version. The cache is shared state: that overload fills it, the
 * conference upgrade callback adds upgraded view models, and
 * RemoveViewModelFromCacheByConversationOid disposes entries and drops them. An entry otherwise
 * leaves the cache only when a request for a different contact or source overwrites it.
 */
namespace Cyvotra.ViewModels.Factories
{
    using System.Collections.Generic;

    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;

    public class CallViewModelFactory : ICallViewModelFactory
    {
        /// <summary>
        /// Holds one view model per conversation oid. An entry is reused only while its contact id
        /// and native flag still match the request.
        /// </summary>
        private readonly Dictionary<uint, CallViewModel> instances = new Dictionary<uint, CallViewModel>();

        private readonly ICallService callService;
        private readonly IAccountService accountService;
        private readonly ISkyLibService skyLibService;
        private readonly ISoundPlaybackService soundPlaybackService;
        private readonly IVideoCallControllerService videoCallControllerService;
        /// <summary>
        /// Both fields share one interface type, so only parameter position tells them apart at
        /// construction. The isNativeContact flag decides which one a new CallViewModel receives.
        /// </summary>
        private readonly IContactsService nativeContactsService;
        private readonly IContactsService cyvotraContactsService;
        private readonly IEventAggregator eventAggregator;
        private readonly IMessageBoxService messageBoxService;
        private readonly INavigationService navigationService;
        private readonly IDispatcherService dispatcherService;
        private readonly IPhoneApplicationService phoneApplicationService;
        private readonly IChatMessageVibrationService chatMessageVibrationService;

         public CallViewModelFactory(ICallService callService, IAccountService accountService, ISkyLibService skyLibService, ISoundPlaybackService soundPlaybackService, IVideoCallControllerService videoCallControllerService, IContactsService nativeContactsService, IContactsService cyvotraContactsService, IEventAggregator eventAggregator, IMessageBoxService messageBoxService, INavigationService navigationService, IDispatcherService dispatcherService, IPhoneApplicationService phoneApplicationService, IChatMessageVibrationService chatMessageVibrationService)
        {
            VerifyArgument.IsNotNull(callService, "callService");
            VerifyArgument.IsNotNull(accountService, "accountService");
            VerifyArgument.IsNotNull(skyLibService, "skyLibService");
            VerifyArgument.IsNotNull(soundPlaybackService, "soundPlaybackService");
            VerifyArgument.IsNotNull(videoCallControllerService, "videoCallControllerService");
            VerifyArgument.IsNotNull(nativeContactsService, "nativeContactsService");
            VerifyArgument.IsNotNull(cyvotraContactsService, "cyvotraContactsService");
            VerifyArgument.IsNotNull(eventAggregator, "eventAggregator");
            VerifyArgument.IsNotNull(messageBoxService, "messageBoxService");
            VerifyArgument.IsNotNull(navigationService, "navigationService");
            VerifyArgument.IsNotNull(dispatcherService, "dispatcherService");
            VerifyArgument.IsNotNull(phoneApplicationService, "phoneApplicationService");
            VerifyArgument.IsNotNull(chatMessageVibrationService, "chatMessageVibrationService");

            this.callService = callService;
            this.accountService = accountService;
            this.skyLibService = skyLibService;
            this.soundPlaybackService = soundPlaybackService;
            this.videoCallControllerService = videoCallControllerService;
            this.nativeContactsService = nativeContactsService;
            this.cyvotraContactsService = cyvotraContactsService;
            this.eventAggregator = eventAggregator;
            this.messageBoxService = messageBoxService;
            this.navigationService = navigationService;
            this.dispatcherService = dispatcherService;
            this.phoneApplicationService = phoneApplicationService;
            this.chatMessageVibrationService = chatMessageVibrationService;
        }

        /// <summary>
        /// The target contact is the group call creator, or the first participant when there is
        /// none. Through this path the contact is always treated as non-native.
        /// </summary>
        public CallViewModel CreateViewModel(uint conversationOid)
        {
            var targetParticipant = this.callService.GetGroupCallCreator(conversationOid);

            // A null or empty creator means no group call creator. The first participant's id is
            // then passed on without any check.
            if (string.IsNullOrEmpty(targetParticipant))
            {
                targetParticipant = this.callService.FirstParticipantContactId(conversationOid);
            }

            return this.CreateViewModel(conversationOid, targetParticipant, false);
        }

        /// <summary>
        /// Looks up the conversation oid for the contact, then passes the caller's native flag
        /// through unchanged.
        /// </summary>
        public CallViewModel CreateViewModel(string contactId, bool isNativeContact)
        {
            var conversationOid = this.callService.GetConversationOid(contactId);

            return this.CreateViewModel(conversationOid, contactId, isNativeContact);
        }

        public CallViewModel CreateViewModel(uint conversationOid, string contactId, bool isNativeContact)
        {
            CallViewModel callViewModel;

            // Example: with oid 7 cached for contact "a" and native false, a request for (7, "a",
            // false) returns the cached instance. A request for (7, "b", false) or (7, "a", true)
            // builds a new view model, which replaces entry 7.
            if (this.instances.ContainsKey(conversationOid) &&
                this.instances[conversationOid].ContactId == contactId &&
                this.instances[conversationOid].IsNativeContact == isNativeContact)
            {
                callViewModel = this.instances[conversationOid];
            }
            else
            {
                // Native contacts get the native contacts service, and all others get the cyvotra
                // one.
                callViewModel = new CallViewModel(conversationOid, contactId, this.callService, this.accountService, this.skyLibService, this.soundPlaybackService, this.videoCallControllerService, this.eventAggregator, this.messageBoxService, isNativeContact ? this.nativeContactsService : this.cyvotraContactsService, this.navigationService, this.dispatcherService, this.phoneApplicationService, this.chatMessageVibrationService);
                this.instances[conversationOid] = callViewModel;
            }

            // The action is registered on every call, cache hits included. When a call is upgraded
            // to a conference, the upgraded view model is cached under its own oid, but it never
            // replaces an entry that already exists.
            callViewModel.RegisterConferenceUpgradeAction((upgradedViewModel) =>
                {
                    if (!this.instances.ContainsKey(upgradedViewModel.ConversationOid))
                    {
                        this.instances.Add(upgradedViewModel.ConversationOid, upgradedViewModel);
                    }
                });

            return callViewModel;
        }

        /// <summary>
        /// Disposes the view model before removing it from the cache. An oid that is not cached is
        /// ignored.
        /// </summary>
        public void RemoveViewModelFromCacheByConversationOid(uint conversationOid)
        {
            if (this.instances.ContainsKey(conversationOid))
            {
                this.instances[conversationOid].Dispose();
                this.instances.Remove(conversationOid);
            }
        }
    }
}
