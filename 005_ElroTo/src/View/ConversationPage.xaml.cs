/*
 * Runs the page for a single conversation: a pivot with chat, profile and a call pivot that is
 * added and removed as calls start and end. On navigation to the page, it builds a
 * ConversationViewModel from query-string parameters and subscribes to that model's call events
 * and to event-aggregator messages, then lays out the pivots, the app bars and the video views. On
 * navigation away, it removes those subscriptions and drops the view model. Call state changes are
 * moved onto the dispatcher and handled in UpdateVisualStateLayout, which switches visual states,
 * app bars, picture-in-picture and the camera and renderer for each CallVisualState. A
 * timer-driven fade hides the in-call controls during video, and a disconnect timer leaves the
 * page after a call ends.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.ComponentModel;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using System.Threading;
using System.Windows.Threading;
using Cyvotra.ViewModels;
using Cyvotra.Common;
using Cyvotra.Common.Events;
using Cyvotra.Controls;
using Cyvotra.Resources;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Phone.Info;
using System.Text;

namespace Cyvotra.View
{
    public partial class ConversationPage : VideoPhoneApplicationPage
    {
        // needed natively to give channel time to release media resource
        private const int CallEndedScreenTimeOutInMilliSeconds = 1500;
       
        /// <summary>
        /// Changes to this property run OnRootFrameTransformChanged. UpdatePageLayout turns the
        /// value into a negative top margin, so a value of 50 moves the page up by 50 pixels.
        /// ClearBindings clears the value when the page is left.
        /// </summary>
        public static readonly DependencyProperty RootFrameTransformProperty =
            DependencyProperty.Register(
                "RootFrameTransform", 
                typeof(double), 
                typeof(ConversationPage), 
                new PropertyMetadata(OnRootFrameTransformChanged));
        
        /// <summary>
        /// Set by SetSIPVisibility while the chat text box has focus and cleared in
        /// OnNavigatingFrom. It selects the side-specific in-call landscape states, fixes the app
        /// bar opacity, drives the send-button bar, and stops OnRootFrameTransformChanged from
        /// changing orientation states.
        /// </summary>
        private bool isKeyboardVisible;
        /// <summary>
        /// True between OnNavigatedTo and OnNavigatedFrom. While it is true, orientation changes go
        /// to the camera. While it is false, they are kept in lastOrientationChanged for replay.
        /// The disconnect timer navigates back only while it is true.
        /// </summary>
        private bool isOnConversationPage;

        /// <summary>
        /// True while the native app bar holds just the send button. UpdateSendButton uses it so
        /// the bar is rebuilt only when the keyboard state actually changes, not on every focus
        /// event.
        /// </summary>
        private bool isSendMessageButtonOn;

        /// <summary>
        /// Set in OnNavigatedTo for every mode except Back, and cleared by the Loaded handler.
        /// OnBackKeyPress cancels every back press while it is set.
        /// </summary>
        private bool isLoadingPage;
        /// <summary>
        /// Lets ConversationPivot_LoadedPivotItem make the profile scroll viewer visible only the
        /// first time the profile pivot item loads on this page instance.
        /// </summary>
        private bool isProfilePivotLoaded;

        /// <summary>
        /// Follows the frame's Obscured and Unobscured events. While it is set, UpdateRenderer does
        /// not resume a paused renderer, and the disconnect timer defers going back.
        /// </summary>
        private bool isObscured;
        /// <summary>
        /// Set by the disconnect timer when the call ended while the app was obscured.
        /// ApplicationUnobscured then performs the deferred GoBack.
        /// </summary>
        private bool callEndedWhilstObscured;

        /// <summary>
        /// Read by SetToastControlState to pick the full-screen toast state. A pivot tap toggles
        /// it, the finished fade sets it, and UpdateVisualStateLayout, StopFadeToFullScreen and
        /// UpdatePivots clear it.
        /// </summary>
        private bool isVideoFullscreen;
        /// <summary>
        /// Created once per page instance in OnNavigatedTo and set to null at the end of
        /// OnNavigatedFrom. Dispatcher callbacks and timer handlers test it for null because they
        /// can run after the page has been torn down.
        /// </summary>
        private ConversationViewModel conversationViewModel;

        /// <summary>
        /// Drives FadeToFullScreenAnimation every 27 ms. It is created lazily in
        /// StartFadeToFullScreen and set to null when the fade is stopped or completes, so a null
        /// field means no fade is waiting or running.
        /// </summary>
        private DispatcherTimer fadeToFullScreenTimer;
        /// <summary>
        /// A 1500 ms timer, created on the first call end and restarted on each later one. It holds
        /// the call-ended screen before the page navigates back or lays out again.
        /// </summary>
        private DispatcherTimer disconnectTimer;
        /// <summary>
        /// Opacity applied to the in-call bar and notification badge during the fade. It starts at
        /// 1.0 and drops 0.01 per 27 ms tick, so the fade takes about 100 ticks, roughly 2.7 s,
        /// after its 2 s delay.
        /// </summary>
        private double currentFrame = 1.0;
        /// <summary>
        /// The last orientation change received while the page was not current.
        /// UpdateOrientationWhenNavigatedTo replays it once and then clears it.
        /// </summary>
        private OrientationChangedEventArgs lastOrientationChanged;
        /// <summary>
        /// The mode last passed to SetPictureInPictureState. OnOrientationChanged reapplies it so
        /// the portrait or landscape variant of that mode matches the new orientation.
        /// </summary>
        private PictureInPictureMode currentPictureInPictureState;
        #region Native-Color-Resources

        /// <summary>
        /// Images behind the call pivot. UpdateOrientationStates swaps them while a call is active.
        /// </summary>
        private static readonly Uri landscapeBackground = new Uri("/Images/audioBackgroundLandscape.jpg", UriKind.Relative);
        private static readonly Uri portraitBackground = new Uri("/Images/audioBackground.jpg", UriKind.Relative);

        #endregion

        #region SolidColor-Brushes

        /// <summary>
        /// Decoded once when the type is first used and shared by every page instance.
        /// </summary>
        private static ImageSource landscapeBitmapSource = ImageUtility.CreateImageFromPath(landscapeBackground);
        private static ImageSource portraitBitmapSource = ImageUtility.CreateImageFromPath(portraitBackground);

        /// <summary>
        /// The profile and live pivots use the same light grey (245, 245, 245). The messages pivot
        /// has separate foreground, user name and availability colours, applied in
        /// SetColorsForMessagesPivot.
        /// </summary>
        private static readonly SolidColorBrush profilePivotBrush = new SolidColorBrush(new Color() { A = 255, R = 245, G = 245, B = 245 });
        private static readonly SolidColorBrush livePivotBrush = new SolidColorBrush(new Color() { A = 255, R = 245, G = 245, B = 245 });

        private static readonly SolidColorBrush messagesPivotForegroundBrush = new SolidColorBrush(new Color() { A = 255, R = 0, G = 163, B = 228 });
        private static readonly SolidColorBrush messagesPivotUserNameBrush = new SolidColorBrush(new Color() { A = 255, R = 70, G = 70, B = 80 });
        private static readonly SolidColorBrush messagesPivotAvailabilityBrush = new SolidColorBrush(new Color() { A = 255, R = 150, G = 150, B = 155 });

        private static readonly SolidColorBrush whiteBrush = new SolidColorBrush(Colors.White);
        private static readonly SolidColorBrush blackBrush = new SolidColorBrush(Colors.Black);

        /// <summary>
        /// Used as the in-call bar background in video states. ResetInCallAppBar and
        /// RedrawInCallAppBarForRedial switch the bar back to blackBrush.
        /// </summary>
        private static readonly SolidColorBrush halfTransparentBrush = new SolidColorBrush(new Color() { A = 255, R = 0, G = 0, B = 0 });
        private static readonly SolidColorBrush transparentBrush = new SolidColorBrush(Colors.Transparent);

        #endregion

        /// <summary>
        /// Layout requested from SetPictureInPictureState. Small and FullScreen each resolve to a
        /// portrait or landscape visual state. Hidden and Collapsed each map to a single state.
        /// </summary>
        private enum PictureInPictureMode 
        { 
            Collapsed = 0, 
            Hidden, 
            Small,
            FullScreen
        }
        
        #region ApplicationBarButtons

        /// <summary>
        /// Built once in CreateApplicationBarButtons. CreateApplicationBar only chooses which of
        /// them to place on the native bar for the current contact kind.
        /// </summary>
        private ElroTolicationBarIconButton addContactButton;
        private ElroTolicationBarIconButton addCyvotraOutContactButton;
        private ElroTolicationBarIconButton acceptContactRequestButton;
        private ElroTolicationBarIconButton blockContactRequestButton;

        /// <summary>
        /// Menu items that CreateApplicationBar adds according to the contact kind. The resend item
        /// is bound to the same "AddContact" command as addContactButton.
        /// </summary>
        private ElroTolicationBarMenuItem editContactMenuItem;
        private ElroTolicationBarMenuItem resendContactRequestMenuItem;
        #endregion

        /// <summary>
        /// Set in CreateApplicationBarButtons, which the constructor skips in the designer.
        /// EnableOrDisableSendButton therefore tests SendMessageButton for null.
        /// </summary>
        internal ElroTolicationBarMenuItem BlockContactMenuItem { get; private set; }
        internal ElroTolicationBarIconButton AudioCallButton { get; private set; }
        internal ElroTolicationBarIconButton VideoCallButton { get; private set; }
        internal ElroTolicationBarIconButton AddParticipantsButton { get; private set; }
        internal ElroTolicationBarIconButton SendMessageButton { get; private set; }
        
        /// <summary>
        /// Runtime setup is skipped in the design tool. At design time the app bar buttons, the
        /// Loaded handler and the storyboard handlers do not exist.
        /// </summary>
        public ConversationPage()
        {
            InitializeComponent();

            if (!DesignerProperties.IsInDesignTool)
            {
                InitializeConversationPage();
            }
        }

        #region Properties

        /// <summary>
        /// Wrapper over RootFrameTransformProperty. Setting it runs OnRootFrameTransformChanged,
        /// which lays out the page again.
        /// </summary>
        internal double RootFrameTransform
        {
            get { return (double)GetValue(RootFrameTransformProperty); }
            set { SetValue(RootFrameTransformProperty, value); }
        }

        /// <summary>
        /// Null before OnNavigatedTo creates the view model and after OnNavigatedFrom drops it.
        /// OnNavigatingFrom saves this value under "ContactId" when tombstoning, and a conference
        /// page restores it.
        /// </summary>
        internal string ContactId
        {
            get
            {
                if (this.conversationViewModel != null)
                {
                    return this.conversationViewModel.ContactId;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The application-wide aggregator. SubscribeToEvents adds handlers owned by this page, and
        /// UnsubscribeFromEvents removes the same set.
        /// </summary>
        internal IEventAggregator EventAggregator
        {
            get { return App.ViewModelLocator.EventAggregator; }
        }

        /// <summary>
        /// The pivot items are owned by ConversationPivot. SelectedItem is compared by reference
        /// with CallPivotItem throughout the page to decide whether the call view is showing.
        /// </summary>
        internal PivotItem ChatPivotItem 
        {
            get { return ConversationPivot.ChatPivotItem; }
        }

        internal PivotItem ProfilePivotItem
        {
            get { return ConversationPivot.ProfilePivotItem; }
        }

        internal PivotItem CallPivotItem
        {
            get { return ConversationPivot.CallPivotItem; }
        }

        internal ChatView ChatView
        {
            get { return ConversationPivot.ChatView; }
        }

        internal ProfileView ProfileView
        {
            get { return ConversationPivot.ProfileView; }
        }

        internal CallView CallView
        {
            get { return ConversationPivot.CallView; }
        }

        /// <summary>
        /// The toast and audio controls live inside CallView, so UpdatePageLayout and the toast
        /// methods reach them through it.
        /// </summary>
        internal Cyvotra.Controls.ToastControl ToastControl
        {
            get { return this.CallView.ToastControl; }
        }

        internal Cyvotra.Controls.AudioControl AudioControl
        {
            get { return this.CallView.AudioControl; }
        }

        internal ScrollViewer ProfileScrollViewer
        {
            get { return this.ProfileView.ProfileScrollViewer; }
        }

        #endregion

        /// <summary>
        ///  Used to trigger the incoming call bar without depending on a NotificationMessage
        /// </summary>
        public void TriggerIncomingConferenceCall(uint conversationOid)
        {
            // Marks the call as a conference before the shared ringing path runs. With no view
            // model the call is not marked, and TriggerIncomingCall then does nothing.
            if (this.conversationViewModel != null)
            {
                this.conversationViewModel.Call.SetToConferenceCall(conversationOid);
            }
            TriggerIncomingCall();
        }

        /// <summary>
        ///  Used to trigger the incoming call bar without depending on a NotificationMessage
        /// </summary>
        public void TriggerIncomingCall()
        {
            // Nothing happens before OnNavigatedTo has created the view model.
            if (this.conversationViewModel != null)
            {
                this.Focus();
                // The pivot may be locked while the keyboard is up. It is unlocked here so the
                // page can move to the call pivot, and the emoticon picker is closed only if the
                // chat control already exists.
                ConversationPivot.IsLocked = false;

                if (ChatView.IsChatControlInitialized)
                {
                    this.ChatView.ChatControl.CloseEmoteiconPicker();
                }

                // The call pivot must exist before the deferred selection below can pick it.
                ConversationPivot.AddCallPivot();

                // selected once the ringing call is taken up below: the selected call pivot is laid out for the call's state
                DispatcherHelper.BeginInvoke(() => this.conversationViewModel.SelectedPivot = ConversationPivotKind.Call);

                // CurrentUser differs from the NavigatedTo state set when the page is opened for a
                // call. The disconnect timer navigates back only for NavigatedTo, so after a call
                // triggered here ends, the user stays on the page.
                this.conversationViewModel.Call.CallFlowState = CallFlowState.CurrentUser;
                this.conversationViewModel.Call.HandleRingingCall();
            }
        }

        #region page state methods

        /// <summary>
        /// The order matters. The view model and its subscriptions are created first, then pivots,
        /// orientation, call handling, data context, chat control and app bar are set up in turn,
        /// and message subscription is deferred to the dispatcher.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Restored before SelectionChanged is hooked, so restoring the pivot selection runs
            // before ConversationPivot_SelectionChanged is attached.
            TombstoneHelper.RestoreState(this, ConversationPivot);

            ConversationPivot.SelectionChanged += ConversationPivot_SelectionChanged;
            // If the previous page was contact selection, its back entry is removed so Back skips
            // it.
            this.RemoveBackEntryIfNavigatedFrom(LocationStrings.VIEW_CONTACTSELECTION);

            // On any non-Back navigation, back presses are ignored until the Loaded handler clears
            // this flag.
            this.isLoadingPage = (e.NavigationMode != NavigationMode.Back);
            this.isOnConversationPage = true;

            // Necessary to ensure Observable is only created once per page instantiation. Otherwise
            // the call to SubscribeContactAuthorizationChanged creates more than one instance.
            if (this.conversationViewModel == null)
            {
                // Throws InvalidOperationException when the query string has neither a
                // conversation oid nor a contact id.
                this.conversationViewModel = this.GetViewModelFromQueryString(e.NavigationMode);
                this.conversationViewModel.Call.CallStarted += this.OnCallStarted;
                this.conversationViewModel.Call.CallUpgradedToConference += this.OnCallUpgradedToConference;
                this.conversationViewModel.Call.CallVisualStateChanged += this.OnCallVisualStateChanged;
                this.conversationViewModel.ProfileViewModel.VisualStateChanged += this.OnProfileVisualStateChanged;
                // Rebuilds the app bar whenever the contact's authorization changes, for example
                // when a pending request becomes a regular contact.
                this.conversationViewModel.SubscribeContactAuthorizationChanged(() =>
                    {
                        this.CreateApplicationBar();
                    });
            }

            this.conversationViewModel.OnNavigatedTo(e.NavigationMode, this.NavigationContext.QueryString);

            this.SetupPivots();
            this.InitializeXNALoop();
            this.UpdateCallHostNameInUI();
            this.UpdateOrientationWhenNavigatedTo();
            // SubscribeToEvents also attaches the static HyperlinkClicked handler, which
            // OnNavigatedFrom detaches.
            this.SubscribeToEvents();

            // The call callbacks are registered before HandleCalls can start an outgoing call, so
            // the disconnect, renderer and capability callbacks are in place when that call
            // begins.
            this.SetCallActions();
            this.HandleCalls();
            this.SetDataContext();

            this.InitializeChatControl();

            // Runs after InitializeChatControl, so the chat box visibility and the app bar both
            // reflect the same contact kind.
            this.CreateApplicationBar();
            this.SetColorsForSelectedPivot();
            this.BeginListenForSIPChanged();

            // Deferred to the dispatcher, so message subscription runs after the rest of this
            // navigation work.
            DispatcherHelper.BeginInvoke(() => this.conversationViewModel.MessagesViewModel.StartSubscribingToMessages());

            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            // Leaves full-screen video and drops the call callbacks first, so no fade tick or call
            // callback runs against a page that is going away.
            this.StopFadeToFullScreen();
            this.ShowPivotHeaders();
            this.ClearCallActions();

            this.StopCameraAndRenderer();

            // The keyboard and send-button flags start from false on the next visit, so
            // UpdateSendButton rebuilds the bar from scratch.
            this.isKeyboardVisible = false;
            this.isSendMessageButtonOn = false;

            // must hangup call when navigating away from the page for any reason other than changing the orientation
            if (this.CallVisualState != CallVisualState.None)
            {
                // A call is ended only when RejectCall can still execute or the app is being
                // tombstoned. Other navigations leave an ongoing call running.
                if (this.conversationViewModel.Call.RejectCall.CanExecute(null) || TombstoneHelper.ShouldTombstone(this, e))
                {
                    this.ForceHangup();
                }
            }

            base.OnNavigatingFrom(e);
            // Page state is cleared and then refilled only when tombstoning. A selected call pivot
            // is not saved, because the pivot is added back only when a call is present.
            this.State.Clear();
            if (TombstoneHelper.ShouldTombstone(this, e))
            {
                TombstoneHelper.SaveState(this, "ContactId", this.ContactId);

                if(ConversationPivot.SelectedItem != CallPivotItem)
                {
                    TombstoneHelper.SaveState(this, ConversationPivot);
                }
            }

            if (ConversationPivot.SelectedItem == CallPivotItem)
            {
                LayoutRoot.Background = blackBrush;
            }
        }

        /// <summary>
        /// Undoes what OnNavigatedTo attached. ClearBindings and UnsubscribeFromEvents run before
        /// the view model is set to null, because DisableToastNotifications still reads it.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            ConversationPivot.SelectionChanged -= ConversationPivot_SelectionChanged;
         
            this.conversationViewModel.Call.CallStarted -= this.OnCallStarted;
            this.conversationViewModel.Call.CallUpgradedToConference -= this.OnCallUpgradedToConference;
            this.conversationViewModel.Call.CallVisualStateChanged -= this.OnCallVisualStateChanged;
            this.conversationViewModel.ProfileViewModel.VisualStateChanged -= this.OnProfileVisualStateChanged;

            this.conversationViewModel.DialPadVisibility = Visibility.Collapsed;
            this.conversationViewModel.IsInCallDialPadButtonChecked = false;

            BindableRichTextBox.HyperlinkClicked -= BindableRichTextBoxHyperlinkClicked;
            base.OnNavigatedFrom(e);
            this.isOnConversationPage = false;
            // Tells other listeners which navigation left this page.
            this.EventAggregator.GetEvent<NavigatedFromEvent>().Publish(e);

            this.ClearBindings();
            // The frame's Obscured and Unobscured handlers are attached in the Loaded handler and
            // removed only when the page is left by Back.
            if (e.NavigationMode.ToString().Equals("Back"))
            {
                this.DisposeEventsOnBack();
            }

            this.UnsubscribeFromEvents();

            this.conversationViewModel.OnNavigatedFrom();
            // After this, CallEndedAction, the disconnect timer and
            // CallVisualStateChangedOnDispatcher return early, and the next OnNavigatedTo builds a
            // fresh view model.
            this.conversationViewModel = null;
            this.DataContext = null;
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // Disregard back key presses until page had finished loading (due to callback xna framework bug?)
            if (this.isLoadingPage == true)
            {
                e.Cancel = true;
                return;
            }

            // The view model decides. A true result keeps the user on the page, for example to
            // close something it has open.
            e.Cancel = this.conversationViewModel.OnBackKeyPress();
        }

        /// <summary>
        /// Raised when a call starts from the view model. It follows the same steps as
        /// TriggerIncomingCall but selects the call pivot at once and leaves CallFlowState
        /// untouched.
        /// </summary>
        private void OnCallStarted(object sender, EventArgs e)
        {
            this.Focus();
            this.UpdateCallHostNameInUI();
            
            ConversationPivot.IsLocked = false;
            if (this.ChatView.IsChatControlInitialized)
            {
                this.ChatView.ChatControl.CloseEmoteiconPicker();
            }

            ConversationPivot.AddCallPivot();
            this.conversationViewModel.SelectedPivot = ConversationPivotKind.Call;
            this.conversationViewModel.Call.HandleRingingCall();
        }

        /// <summary>
        /// Moved onto the dispatcher. It leaves full screen and stops the camera and renderer for
        /// the conversation oid carried by the event, since the conference uses a different
        /// conversation.
        /// </summary>
        private void OnCallUpgradedToConference(object sender, UpgradeToConferenceEventArgs e)
        {
            this.Dispatcher.BeginInvoke(() =>
            {
                this.StopFadeToFullScreen();
                this.ShowVideoNormalScreen();
                this.StopCameraAndRenderer(e.ConversationOid);
            });
        }

        private void OnCallVisualStateChanged(object sender, EventArgs e)
        {
            this.CallVisualStateChanged();
        }
        #endregion

        #region Query String

        /// <summary>
        /// Rebuilds the navigation query from NavigationContext. For keys id=a and call=b it
        /// returns "?id=a&amp;call=b", and for an empty query it returns an empty string.
        /// </summary>
        private string GetQueryString()
        {
            StringBuilder queryStringBuilder = new StringBuilder();

            bool isFirst = true;
            foreach (KeyValuePair<string, string> keyValuePair in this.NavigationContext.QueryString)
            {
                if (isFirst == true)
                {
                    queryStringBuilder.AppendFormat("?{0}={1}", keyValuePair.Key, keyValuePair.Value);
                    isFirst = false;
                }
                else
                {
                    queryStringBuilder.AppendFormat("&{0}={1}", keyValuePair.Key, keyValuePair.Value);
                }
            }

            return queryStringBuilder.ToString();
        }

        #endregion

        /// <summary>
        /// When conversation page is navigated to, we need to trigger the orientationChanged event.
        /// If not, the coordinates system of the render and this page are not the same and the render is drawn using
        /// the older coordinates system.
        /// Observed as Landscape Left --> Navigate from contact page to messages page --> Go to Landscape Right --> Issue
        /// This generally applies to all orientation states other than portrait state.
        /// </summary>
        private void UpdateOrientationWhenNavigatedTo()
        {
            // Replays the stored orientation change once, then clears it so the next navigation
            // does not replay it again.
            if (this.lastOrientationChanged != null)
            {
                this.OnOrientationChanged(this, lastOrientationChanged);
                this.lastOrientationChanged = null;
            }
        }

        private void SetDataContext()
        {
            // True on the first navigation and after OnNavigatedFrom has set DataContext to null.
            // During a call, the call pivot is added with a callback that lays out for the current
            // call state once the pivot exists.
            if (this.DataContext == null || this.DataContext != this.conversationViewModel)
            {
                if (this.CallVisualState != CallVisualState.None)
                {
                    ConversationPivot.AddCallPivot(CallVisualStateChangedOnDispatcher);
                }

                // Syncs the in-call video settings toggle with the model before binding.
                this.UpdateOutgoingVideoButton(this.conversationViewModel.IsOutgoingVideoEnabled);
                this.DataContext = this.conversationViewModel;
            }

            // CallView is given the page's context on every navigation, including visits where the
            // page context was already set.
            this.CallView.DataContext = this.DataContext;
        }

        /// <summary>
        /// Acts only when the query names an incoming, outgoing or conference call. If a call is
        /// active, the call pivot is added. Otherwise, for example when the page is revisited after
        /// the call ended, the pivot is removed and the view model is told it is off.
        /// </summary>
        private void SetupPivots()
        {
            var isCallPivot = string.Empty;
            var callFromQueryString = this.NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_CALL, out isCallPivot);

            if (callFromQueryString && (isCallPivot == LocationStrings.PARAMETER_INCOMING_CALL || isCallPivot == LocationStrings.PARAMETER_OUTGOING_CALL || isCallPivot == LocationStrings.PARAMETER_CONFERENCE_CALL))
            {
                if (this.CallVisualState != CallVisualState.None)
                {
                    ConversationPivot.AddCallPivot();
                }
                else
                {
                    ConversationPivot.RemoveCallPivot(() => { this.conversationViewModel.OnCallPivotToggled(false); });
                }
            }
        }

        /// <summary>
        /// The dial pad back entry is removed the first time, so the phone call starts only on the
        /// navigation that came directly from the dial pad. A later return to a page opened for an
        /// outgoing call removes the call pivot instead.
        /// </summary>
        private void HandleCalls()
        {
            var isCallPivot = string.Empty;
            var callFromQueryString = this.NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_CALL, out isCallPivot);

            // call back page (when navigated from the dial pad to start a message)
            if (callFromQueryString && isCallPivot == LocationStrings.PARAMETER_OUTGOING_CALL)
            {
                bool dialPadNavigatedFrom = this.RemoveBackEntryIfNavigatedFrom(LocationStrings.VIEW_DIALPAD);
                if (dialPadNavigatedFrom)
                {
                    this.conversationViewModel.Call.StartPhoneCall.Execute(this.conversationViewModel.ContactId);
                    // NavigatedTo lets the disconnect timer navigate back to the dial pad's caller
                    // once this call ends.
                    this.conversationViewModel.Call.CallFlowState = CallFlowState.NavigatedTo;
                }
                else
                {
                    ConversationPivot.RemoveCallPivot(() => { this.conversationViewModel.OnCallPivotToggled(false); });
                }
            }
            else
            {
                // Without an outgoing call, unwanted back entries are removed. When the previous
                // page was the out-contact page, the conversation entry before it is removed too,
                // so Back skips both.
                this.RemoveBackEntryIfNavigatedFrom(LocationStrings.VIEW_BLOCKED_CONTACTS);
                if (this.RemoveBackEntryIfNavigatedFrom(LocationStrings.VIEW_SKYPEOUTCONTACT))
                {
                    this.RemoveBackEntryIfNavigatedFrom(LocationStrings.VIEW_CONVERSATION);
                }

                // Toasts are registered during a call, then CallVisualStateChanged lays out the
                // page for the current call state.
                if (this.CallVisualState != CallVisualState.None)
                {
                    this.EnableToastNotifications();
                }

                this.CallVisualStateChanged();
            }
        }

        /// <summary>
        /// Chooses the factory call from the query string. Outgoing uses the contact id, incoming
        /// uses the oid, and conference uses the oid plus any tombstoned contact id. Any other call
        /// value throws. With no call value, the contact id is used before the oid.
        /// </summary>
        private ConversationViewModel GetViewModelFromQueryString(NavigationMode navigationMode)
        {
            ConversationViewModel conversationViewModel;

            string conversationOidString = string.Empty;
            string contactId = string.Empty;
            string callPivot = string.Empty;

            var conversationOidFromQueryString = this.NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_OID, out conversationOidString);
            var contactIdFromQueryString = this.NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_ID, out contactId);
            var callFromQueryString = this.NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_CALL, out callPivot);
            
            if (!conversationOidFromQueryString && !contactIdFromQueryString)
            {
                throw new InvalidOperationException("No contact id or conversation oid to base conversation on");
            }

            // uint.Parse throws if the oid is missing or not a number. For example, call=incoming
            // with no oid fails here rather than in the factory.
            if (callFromQueryString)
            {
                if (callPivot == LocationStrings.PARAMETER_OUTGOING_CALL)
                {
                    conversationViewModel = App.ViewModelLocator.ConversationViewModelFactory.CreateOneToOneViewModel(contactId, this.IsNativeContact);
                }
                else if (callPivot == LocationStrings.PARAMETER_INCOMING_CALL)
                {
                    conversationViewModel = App.ViewModelLocator.ConversationViewModelFactory.CreateOneToOneViewModel(uint.Parse(conversationOidString), this.IsNativeContact);
                }
                else if (callPivot == LocationStrings.PARAMETER_CONFERENCE_CALL)
                {
                    // A conference page restored after tombstoning gets the contact id saved by
                    // OnNavigatingFrom.
                    string tombStonedConversationId = (string)TombstoneHelper.RestoreState(this, "ContactId");
                    if (tombStonedConversationId == null)
                    {
                        conversationViewModel = App.ViewModelLocator.ConversationViewModelFactory.CreateConferenceViewModel(uint.Parse(conversationOidString));
                    }
                    else
                    {
                        conversationViewModel = App.ViewModelLocator.ConversationViewModelFactory.CreateConferenceViewModel(uint.Parse(conversationOidString), tombStonedConversationId);
                    }

                    conversationViewModel.Call.SetToConferenceCall(uint.Parse(conversationOidString));
                }
                else
                {
                    throw new InvalidOperationException("PARAMETER_CALL has invalid value");
                }

                // On a New navigation, incoming and conference calls go straight to the call pivot
                // and start ringing handling. Outgoing calls are started later by HandleCalls.
                // Other navigation modes do not repeat the ringing step.
                if (navigationMode == NavigationMode.New && callPivot != LocationStrings.PARAMETER_OUTGOING_CALL)
                {
                    conversationViewModel.SelectedPivot = ConversationPivotKind.Call;
                    conversationViewModel.Call.HandleRingingCall();
                }
                
                // Marks that this page was opened for the call, which lets the disconnect timer
                // navigate back afterwards.
                conversationViewModel.Call.CallFlowState = CallFlowState.NavigatedTo;
            }
            else if (contactIdFromQueryString)
            {
                conversationViewModel = App.ViewModelLocator.ConversationViewModelFactory.CreateOneToOneViewModel(contactId, this.IsNativeContact);
            }
            else
            {
                conversationViewModel = App.ViewModelLocator.ConversationViewModelFactory.CreateOneToOneViewModel(uint.Parse(conversationOidString), this.IsNativeContact);
            }

            return conversationViewModel;
        }

        #region PageMethods

        /// <summary>
        /// The Loaded handler clears isLoadingPage, which re-enables the back key. It also hooks
        /// the frame's obscured events, because the root frame is read only once the page is
        /// loaded.
        /// </summary>
        private void InitializeConversationPage()
        {
            this.Loaded += (sender, e) =>
                {
                    this.isLoadingPage = false;

                    PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
                    frame.Obscured += this.ApplicationObscured;
                    frame.Unobscured += this.ApplicationUnobscured;
                };

            // Buttons are created once per page instance. Their commands are resolved later,
            // because conversationViewModel is still null here.
            this.CreateApplicationBarButtons();

            this.ConversationPivot.Tap += this.ConversationPivotTap;
            // Fixes the avatar's final opacity when the fade storyboards complete.
            this.ProfileFadeInStoryBoard.Completed += (o, args) => { this.ProfileAvatar.Opacity = 1.0; };
            this.ProfileFadeOutStoryBoard.Completed += (sender, args) => { this.ProfileAvatar.Opacity = 0; };
        }

        /// <summary>
        /// Every aggregator subscription here is matched by an Unsubscribe in
        /// UnsubscribeFromEvents. The static HyperlinkClicked handler is removed separately in
        /// OnNavigatedFrom.
        /// </summary>
        private void SubscribeToEvents()
        {
            BindableRichTextBox.HyperlinkClicked += BindableRichTextBoxHyperlinkClicked;
            this.EventAggregator.Subscribe<UpdateApplicationBarEvent>(this, this.OnUpdateApplicationBar);
            this.EventAggregator.Subscribe<ToggleNativeApplicationBarEvent, bool>(this, this.ToggleNativeAppBar);
            this.EventAggregator.Subscribe<ToggleCallGridEvent, bool>(this, this.ShowHideCyvotraCallGrid);
            this.EventAggregator.Subscribe<SecondaryTextSlideAnimationEvent, SwipeDirection>(this, this.DoSecondaryTextSlideAnimations);
            this.EventAggregator.Subscribe<ToggleVideoPopupVisibilityEvent>(this, this.HidePopup);
            this.EventAggregator.Subscribe<SwitchCameraEvent>(this, this.OnSwitchCamera);
            this.EventAggregator.Subscribe<UpdateOutgoingVideoButtonEvent, bool>(this, this.UpdateOutgoingVideoButton);
            this.EventAggregator.Subscribe<UpdateOrientationStatesEvent>(this, this.UpdateOrientationStates);
            this.EventAggregator.Subscribe<UpdatePageLayoutEvent>(this, this.UpdatePageLayout);
        }

        private void UnsubscribeFromEvents()
        {
            this.EventAggregator.Unsubscribe<UpdateApplicationBarEvent>(this.OnUpdateApplicationBar);
            this.EventAggregator.Unsubscribe<ToggleNativeApplicationBarEvent, bool>(this.ToggleNativeAppBar);
            this.EventAggregator.Unsubscribe<ToggleCallGridEvent, bool>(this.ShowHideCyvotraCallGrid);
            this.EventAggregator.Unsubscribe<SecondaryTextSlideAnimationEvent, SwipeDirection>(this.DoSecondaryTextSlideAnimations);
            this.EventAggregator.Unsubscribe<ToggleVideoPopupVisibilityEvent>(this.HidePopup);
            this.EventAggregator.Unsubscribe<SwitchCameraEvent>(this.OnSwitchCamera);
            this.EventAggregator.Unsubscribe<UpdateOutgoingVideoButtonEvent, bool>(this.UpdateOutgoingVideoButton);
            this.EventAggregator.Unsubscribe<UpdateOrientationStatesEvent>(this.UpdateOrientationStates);
            this.EventAggregator.Unsubscribe<UpdatePageLayoutEvent>(this.UpdatePageLayout);
        }

        private void OnUpdateApplicationBar()
        {
            this.CreateApplicationBar();
        }

        /// <summary>
        /// Runs only on Back navigation from OnNavigatedFrom. It detaches the frame handlers added
        /// in the Loaded handler.
        /// </summary>
        private void DisposeEventsOnBack()
        {
            PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
            frame.Obscured -= this.ApplicationObscured;
            frame.Unobscured -= this.ApplicationUnobscured;
        }

        /// <summary>
        /// False when the parameter is missing. When it is present, bool.Parse accepts "true" or
        /// "false" in any case and throws FormatException for other text.
        /// </summary>
        private bool IsNativeContact
        {
            get
            {
                var isNativeFromQueryString = string.Empty;
                var nativeContactFromQueryString = this.NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_NATIVE_CONTACT, out isNativeFromQueryString);
                return nativeContactFromQueryString && bool.Parse(isNativeFromQueryString);
            }
        }

        /// <summary>
        /// Rejects the call, then polls CallVisualState every 100 ms, blocking the calling thread,
        /// for at most 3000 ms (30 sleeps). The page is then laid out as if there were no call,
        /// even if the state never reached None.
        /// </summary>
        private void ForceHangup()
        {
            this.conversationViewModel.Call.RejectCall.Execute(null);

            // Wait on page change until call state has returned to None
            int counter = 0;
            int timeoutAfterTry = 100;
            while (this.CallVisualState != CallVisualState.None)
            {
                Thread.Sleep(timeoutAfterTry);
                counter = counter + timeoutAfterTry;
                if (counter >= 3000)
                {
                    break;
                }
            }

            this.UpdateVisualStateLayout(CallVisualState.None);
            this.UpdatePageLayout();
        }

        /// <summary>
        /// Returns None when there is no view model, so code running after teardown treats the page
        /// as having no call.
        /// </summary>
        private CallVisualState CallVisualState
        {
            get
            {
                if (this.conversationViewModel == null)
                {
                    return CallVisualState.None;
                }

                return this.conversationViewModel.Call.CallVisualState;
            }
        }

        /// <summary>
        /// During a call, a hyperlink opens only after confirmation. The button list is OK then
        /// Cancel, so result 0 means OK, and focus index 1 puts the default on Cancel. If the Guide
        /// is already showing, the click is dropped.
        /// </summary>
        private void BindableRichTextBoxHyperlinkClicked(object sender, HyperlinkEventArgs e)
        {
            if (this.CallVisualState != CallVisualState.None)
            {
                List<string> buttons = new List<string> { LocalizedStrings.ButtonTextOk, LocalizedStrings.ButtonTextCancel };
                if (!Guide.IsVisible)
                {
                    Guide.BeginShowMessageBox(" ", LocalizedStrings.HyperlinkClickedDuringCall, buttons, 1, MessageBoxIcon.None, result =>
                    {
                        if (Guide.EndShowMessageBox(result) == 0) // index value is zero based!
                        {
                            WebBrowserHelper.TryNavigateTo(e.Hyperlink);
                        }
                    }, null);
                }
            }
            else
            {
                WebBrowserHelper.TryNavigateTo(e.Hyperlink);
            }
        }

        /// <summary>
        /// Raised through the aggregator with a swipe direction. It animates the profile items only
        /// when the profile view exists.
        /// </summary>
        private void DoSecondaryTextSlideAnimations(SwipeDirection direction)
        {
            if (this.ProfileView != null)
            {
                CyvotraAnimations.TextSlideAnimation(this.ProfileView.ProfileItemsContainer, direction);
            }
        }

        /// <summary>
        /// Applies the profile view model's visual state names to this page.
        /// </summary>
        private void OnProfileVisualStateChanged(object sender, VisualStateEventArgs e)
        {
            VisualStateManager.GoToState(this, e.VisualState, false);
        }
        
        #region VideoCall

        /// <summary>
        /// Acts only on the call pivot during one of the three ongoing video states. Each tap flips
        /// full screen. Returning to normal restarts the delayed fade, so the controls hide again.
        /// </summary>
        private void ConversationPivotTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if ((ConversationPivot.SelectedItem != CallPivotItem) || ((CallVisualState != CallVisualState.OngoingVideoCallTwoWay) && (CallVisualState != CallVisualState.OngoingVideoCallOneWayOut) && (CallVisualState != CallVisualState.OngoingVideoCallOneWayIn)))
            {
                return;
            }
            this.isVideoFullscreen = !this.isVideoFullscreen;
            if (this.isVideoFullscreen)
            {
                this.ShowVideoFullScreen();
            }
            else
            {
                this.ShowVideoNormalScreen();
                this.StartFadeToFullScreen();
            }
        }

        private void StartFadeToFullScreen()
        {
            // Resets the opacity counter before any early return, so a later fade starts from
            // fully visible.
            this.currentFrame = 1.0;

            // No fade while the video settings popup is open. HidePopup calls this again when the
            // popup goes away.
            if (this.VideoSettingsPopup.Visibility == Visibility.Visible)
            {
                return;
            }

            if (ConversationPivot.SelectedItem == CallPivotItem)
            {
                // Only two-way and one-way-in video fade, since those show remote video.
                // One-way-out keeps its controls.
                if (this.CallVisualState == CallVisualState.OngoingVideoCallTwoWay ||
                    this.CallVisualState == CallVisualState.OngoingVideoCallOneWayIn)
                {
                    if (this.fadeToFullScreenTimer == null)
                    {
                        this.fadeToFullScreenTimer = new DispatcherTimer();
                        this.fadeToFullScreenTimer.Interval = TimeSpan.FromMilliseconds(27);
                        this.fadeToFullScreenTimer.Tick += this.FadeToFullScreenAnimation;
                    }

                    // The timer starts after 2 s. The lambda re-reads the field, so a
                    // StopFadeToFullScreen call inside that window, which sets it to null, cancels
                    // the start.
                    DispatcherHelper.RunDelayedOnUIThread(() => { if (this.fadeToFullScreenTimer != null) { this.fadeToFullScreenTimer.Start(); } }, TimeSpan.FromSeconds(2));
                }
            }
        }

        /// <summary>
        /// Each 27 ms tick lowers the opacity by 0.01. Opening the video settings popup stops the
        /// fade. When the opacity reaches 0, the timer is released and the page switches to the
        /// full-screen video layout.
        /// </summary>
        private void FadeToFullScreenAnimation(object sender, EventArgs e)
        {
            if (this.VideoSettingsPopup.Visibility == Visibility.Visible)
            {
                this.StopFadeToFullScreen();
                return;
            }

            if (this.currentFrame <= 0.0)
            {
                this.currentFrame = 1.0;
                if (this.fadeToFullScreenTimer != null)
                {
                    this.fadeToFullScreenTimer.Tick -= this.FadeToFullScreenAnimation;
                    this.fadeToFullScreenTimer.Stop();
                    this.fadeToFullScreenTimer = null;
                }

                // The full-screen layout is applied once the fade completes. It matches
                // ShowVideoFullScreen but also restores the opacities for the next time the bars
                // are shown.
                this.HidePivotHeaders();
                this.SetToastControlState();
                this.isVideoFullscreen = true;

                this.HideInCallAppBar();

                // The in-call bar is now collapsed, so its opacity is set back to 1 for the next
                // time it is shown.
                this.InCallAppBar.Opacity = 1;
                this.StatusGrid.NotificationBadgeContainer.Visibility = Visibility.Collapsed;
                this.StatusGrid.NotificationBadgeContainer.Opacity = 1;
                this.CallWatermark.Visibility = Visibility.Visible;

                this.InCallFullScreenMuteButton.Visibility = (this.conversationViewModel.Call.Muted == true) ? Visibility.Visible : Visibility.Collapsed;
                
                return;
            }

            // For example, ticks apply 1.0, 0.99, 0.98, and so on to both the in-call bar and the
            // badge.
            this.InCallAppBar.Opacity = this.currentFrame;
            this.StatusGrid.NotificationBadgeContainer.Opacity = this.currentFrame;
            this.currentFrame -= 0.01;
        }

        /// <summary>
        /// The inverse of ShowVideoFullScreen. It restores the headers, the in-call bar, full
        /// opacity and the badge, and hides the watermark and the floating mute button.
        /// </summary>
        private void ShowVideoNormalScreen()
        {
            this.ShowPivotHeaders();
            this.ShowInCallAppBar();
            this.SetToastControlState();
            this.CallWatermark.Visibility = Visibility.Collapsed;
            this.InCallAppBar.Opacity = 1;
            this.StatusGrid.NotificationBadgeContainer.Opacity = 1;

            this.InCallFullScreenMuteButton.Visibility = Visibility.Collapsed;
            this.StatusGrid.NotificationBadgeContainer.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// With the in-call bar hidden, a separate mute button appears only while muted, so the
        /// user can unmute without leaving full screen.
        /// </summary>
        private void ShowVideoFullScreen()
        {
            this.HidePivotHeaders();
            this.HideInCallAppBar();
            this.SetToastControlState();
            this.StatusGrid.NotificationBadgeContainer.Visibility = Visibility.Collapsed;
            this.CallWatermark.Visibility = Visibility.Visible;
            this.InCallFullScreenMuteButton.Visibility = (this.conversationViewModel.Call.Muted == true) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Hides itself and clears the in-call bar's mute toggle rather than calling the view model
        /// directly.
        /// </summary>
        private void InCallFullScreenMuteButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            this.InCallFullScreenMuteButton.Visibility = Visibility.Collapsed;
            this.InCallAppBar.InCallMuteButton.IsChecked = false;
        }

        #endregion

        /// <summary>
        /// Central layout step for a call state. Each call first clears full screen and re-enables
        /// the in-call bar, then applies the per-state changes. Afterwards it refreshes orientation
        /// states, except for Disconnecting, and then the page layout.
        /// </summary>
        private void UpdateVisualStateLayout(CallVisualState callVisualState)
        {
            var callViewModel = this.conversationViewModel.Call;
            this.isVideoFullscreen = false;

            this.InCallAppBar.IsHitTestVisible = true;

            switch(callVisualState)
            {
                case CallVisualState.None:
                    
                    // With no call, the call pivot is removed and the page returns to its white,
                    // rotatable chat layout with the native app bar.
                    ConversationPivot.RemoveCallPivot(() => { this.conversationViewModel.OnCallPivotToggled(false); });
                    
                    this.LayoutRoot.Background = whiteBrush;
                    this.SupportedOrientations = SupportedPageOrientation.PortraitOrLandscape;

                    this.StatusGrid.UserName.Visibility = Visibility.Visible;
                    this.StatusGrid.Availability.Visibility = Visibility.Visible;
                    this.StatusGrid.NotificationBadgeContainer.Opacity = 1;

                    this.CallBackgroundReverseVisibilityStoryBoard.Begin();
                    this.CallWatermark.Visibility = Visibility.Collapsed;
                    this.InCallFullScreenMuteButton.Visibility = Visibility.Collapsed;
                    // Undoes the dimming applied in the Disconnecting case.
                    VisualTreeWalker.GetVisualChildren(this.InCallAppBar).ForEach(x => x.Opacity = 1);

                    this.StopCameraAndRenderer();
                    this.SetPictureInPictureState(PictureInPictureMode.Collapsed);
                    this.UpdateAudioCallButton();

                    this.UpdateVideoCallButton();
                    this.HideInCallAppBar();
                    this.HideIncomingCallBar();

                    this.ShowNativeAppBar();

                    break;

                // The background turns black only when the call pivot is showing. The in-call bar
                // stays, and the fade is stopped so the headers remain visible.
                case CallVisualState.OnHold:
                    if (ConversationPivot.SelectedItem == CallPivotItem)
                    {
                        this.LayoutRoot.Background = blackBrush;
                    }

                    this.HideNativeAppBar();
                    this.ShowInCallAppBar();
                    this.StopFadeToFullScreen();
                    this.ShowPivotHeaders();

                    break;
                  
                // An outgoing audio call shows the call background, dims the badge and switches
                // from the native bar to the in-call bar.
                case CallVisualState.StartingAudio:
                    this.CallBackgroundVisibilityStoryBoard.Begin();
                    this.StatusGrid.NotificationBadgeContainer.Opacity = 0.5;

                    this.HideNativeAppBar();
                    
                    this.ShowInCallAppBar();
                    this.StopFadeToFullScreen();
                    
                    break;

                // The picture-in-picture starts as FullScreen for the primary camera and Small for
                // any other camera. On the call pivot it is then forced to Small. For example, a
                // primary camera on the call pivot goes FullScreen, then Small.
                case CallVisualState.StartingVideo:
                    this.HideNativeAppBar();
                    this.ShowInCallAppBar();
                    this.SetPictureInPictureState(callViewModel.CurrentCamera == Microsoft.Devices.CameraType.Primary ? PictureInPictureMode.FullScreen : PictureInPictureMode.Small);
                    callViewModel.StartCamera(this.PreviewRect, this.Orientation);
                    this.CallBackgroundVisibilityStoryBoard.Begin();
                    
                    if (ConversationPivot.SelectedItem == CallPivotItem)
                    {
                        this.EnableVideoStreamWithPictureState(PictureInPictureMode.Small);
                        this.PrepareStatusGridForVideoCall();
                    }

                    break;
                    
                // An incoming audio call shows the incoming call bar in place of the native bar.
                case CallVisualState.RingingAudio:
                    this.CallBackgroundVisibilityStoryBoard.Begin();
                    this.StatusGrid.NotificationBadgeContainer.Opacity = 0.5;

                    this.HideNativeAppBar();
                    this.ShowIncomingCallBar();
                    this.StopFadeToFullScreen();
                    break;

                // An incoming video call also shows the answer-with-video button.
                case CallVisualState.RingingVideo:
                    this.CallBackgroundVisibilityStoryBoard.Begin();
                    this.PrepareStatusGridForVideoCall();

                    this.HideNativeAppBar();
                    this.ShowIncomingCallBarWithVideo();

                    break;
                // The camera is restarted even when the call pivot is not showing. The remote
                // renderer and the small preview are set up only on the call pivot, where the fade
                // toward full screen also starts.
                case CallVisualState.OngoingVideoCallTwoWay:
                    this.HideIncomingCallBar();
                    this.ShowInCallAppBar();
                    this.HideNativeAppBar();
                    callViewModel.StartCamera(this.PreviewRect, this.Orientation);

                    if (ConversationPivot.SelectedItem == CallPivotItem)
                    {
                        this.CallBackgroundReverseVisibilityStoryBoard.Begin();
                        this.LayoutRoot.Background = transparentBrush;
                        this.PrepareStatusGridForVideoCall();

                        this.SetPictureInPictureState(PictureInPictureMode.Small);
                        this.UpdateRenderer();
                        this.ShowVideoNormalScreen();
                        this.StartFadeToFullScreen();
                    }
                    else
                    {
                        this.StopFadeToFullScreen();
                    }

                    break;

                // Only the local camera is sent, so the preview fills the screen and
                // EnableVideoStreamWithPictureState stops the remote renderer.
                // StartFadeToFullScreen does not fade this state.
                case CallVisualState.OngoingVideoCallOneWayOut:
                    this.HideIncomingCallBar();
                    this.HideNativeAppBar();
                    this.ShowInCallAppBar();
                    callViewModel.StartCamera(this.PreviewRect, this.Orientation);

                    if (ConversationPivot.SelectedItem == CallPivotItem)
                    {
                        this.CallBackgroundReverseVisibilityStoryBoard.Begin();
                        this.EnableVideoStreamWithPictureState(PictureInPictureMode.FullScreen);
                        this.PrepareStatusGridForVideoCall();
                    }

                    break;

                // Only remote video arrives, so the local preview collapses and the camera stops
                // while the renderer is updated.
                case CallVisualState.OngoingVideoCallOneWayIn:
                    this.SetPictureInPictureState(PictureInPictureMode.Collapsed);
                    this.HideIncomingCallBar();
                    this.HideNativeAppBar();
                    this.ShowInCallAppBar();
                    callViewModel.StopCamera();

                    if (ConversationPivot.SelectedItem == CallPivotItem)
                    {
                        this.CallBackgroundReverseVisibilityStoryBoard.Begin();
                        this.LayoutRoot.Background = transparentBrush;
                        this.PrepareStatusGridForVideoCall();

                        this.UpdateRenderer();
                        this.ShowVideoNormalScreen();
                        this.StartFadeToFullScreen();
                    }
                    else
                    {
                        this.StopFadeToFullScreen();
                    }

                    break;

                // Audio only: the camera and renderer are released, and the audio background is
                // shown only on the call pivot.
                case CallVisualState.OngoingAudioCall:
                    this.SetPictureInPictureState(PictureInPictureMode.Collapsed);
                    this.HideIncomingCallBar();
                    this.HideNativeAppBar();
                    this.StopFadeToFullScreen();
                    this.ShowInCallAppBar();
                    this.StopCameraAndRenderer();

                    if (ConversationPivot.SelectedItem == CallPivotItem)
                    {
                        this.CallBackgroundVisibilityStoryBoard.Begin();
                        this.StatusGrid.NotificationBadgeContainer.Opacity = 0.5;
                        this.ShowPivotHeaders();
                    }

                    break;

                // While a call ends, the in-call bar is dimmed to 0.5 and stops taking taps. The
                // None case restores both.
                case CallVisualState.Disconnecting:
                    this.StopFadeToFullScreen();
                    this.InCallAppBar.IsHitTestVisible = false;

                    VisualTreeWalker.GetVisualChildren(this.InCallAppBar).ForEach(x => x.Opacity = 0.5);
                    break;
            }

            // Orientation states are skipped while disconnecting, so the call layout holds during
            // the call-ended screen.
            if (callVisualState != CallVisualState.Disconnecting)
            {
                this.UpdateOrientationStates();
            }
            
            this.UpdatePageLayout();
        }

        /// <summary>
        /// Hides the name and availability over video and dims the badge.
        /// </summary>
        private void PrepareStatusGridForVideoCall()
        {
            this.StatusGrid.NotificationBadgeContainer.Opacity = 0.5;
            this.StatusGrid.UserName.Visibility = Visibility.Collapsed;
            this.StatusGrid.Availability.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Used when no remote video is shown yet, or none will be. It sets the requested preview
        /// size, stops the remote renderer and clears the page's Renderer.
        /// </summary>
        private void EnableVideoStreamWithPictureState(PictureInPictureMode pictureMode)
        {
            var callViewModel = this.conversationViewModel.Call;
            this.LayoutRoot.Background = transparentBrush;
            this.SetPictureInPictureState(pictureMode);
            callViewModel.StopRenderer();
            this.Renderer = null;
            this.ShowVideoNormalScreen();
        }

        /// <summary>
        /// Releases the local camera and the remote renderer of the current call. It does nothing
        /// without a view model or call.
        /// </summary>
        private void StopCameraAndRenderer()
        {
            if (this.conversationViewModel != null && this.conversationViewModel.Call != null)
            {
                this.conversationViewModel.Call.StopCamera();
                this.conversationViewModel.Call.StopRenderer();
                this.Renderer = null;
            }
        }

        /// <summary>
        /// Same as the parameterless version, but for the conversation oid given, as used when a
        /// call becomes a conference.
        /// </summary>
        private void StopCameraAndRenderer(uint conversationOid)
        {
            if (this.conversationViewModel != null && this.conversationViewModel.Call != null)
            {
                this.conversationViewModel.Call.StopCamera(conversationOid);
                this.conversationViewModel.Call.StopRenderer(conversationOid);
                this.Renderer = null;
            }
        }
        
        /// <summary>
        /// There are three cases. With no renderer, one is started, and VideoRendererCreatedAction
        /// later assigns it to Renderer. A paused renderer is attached and resumed unless the app
        /// is obscured. A renderer that exists but is not visible is resumed in place.
        /// </summary>
        private void UpdateRenderer()
        {
            if (this.conversationViewModel.Call.VideoRenderer == null)
            {
                this.conversationViewModel.Call.StartRenderer();
                return;
            }

            if ((this.conversationViewModel.Call.VideoRenderer != null) && (this.conversationViewModel.Call.VideoRenderer.State == Vpwp7.UI.RendererStates.Paused) && (!this.isObscured))
            {
                this.Renderer = this.conversationViewModel.Call.VideoRenderer;
                this.conversationViewModel.Call.ResumeRenderer();
                return;
            }

			// Renderer was released by Elroto or another Elroto (most likely to be as a result of losing context because the main camera was used by another app)
            if ((this.conversationViewModel.Call.VideoRenderer != null) && (!this.conversationViewModel.Call.VideoRenderer.IsVisible))
            {
                this.conversationViewModel.Call.VideoRenderer.Resume();
            }
        }

        private void StopFadeToFullScreen()
        {
            // The timer is unhooked only when running, but the field is set to null in every case,
            // which also cancels a start still waiting in its 2 s delay.
            if (this.fadeToFullScreenTimer != null && this.fadeToFullScreenTimer.IsEnabled)
            {
                this.fadeToFullScreenTimer.Tick -= this.FadeToFullScreenAnimation;
                this.fadeToFullScreenTimer.Stop();
            }

            this.currentFrame = 1.0;
            this.fadeToFullScreenTimer = null;
            this.SetToastControlState();
            // The full-screen flag and opacities are restored only while a call view model exists,
            // because this also runs during teardown.
            if (conversationViewModel != null && conversationViewModel.Call != null)
            {
                this.isVideoFullscreen = false;
                this.InCallAppBar.Opacity = 1;
                this.StatusGrid.NotificationBadgeContainer.Opacity = 1;
            }
        }

        /// <summary>
        /// Small in portrait uses a connecting variant while video is ringing or starting, and a
        /// connected variant otherwise. Any value not listed maps to Collapsed. The requested mode
        /// is stored even when it was resolved to a variant.
        /// </summary>
        private void SetPictureInPictureState(PictureInPictureMode gotoState)
        {
            switch (gotoState)
            {
                case PictureInPictureMode.Hidden:
                    VisualStateManager.GoToState(this, this.PictureInPictureHiddenState.Name, false);
                    break;
                case PictureInPictureMode.Small:
                    if (this.Orientation == PageOrientation.LandscapeLeft || this.Orientation == PageOrientation.LandscapeRight)
                    {
                        VisualStateManager.GoToState(this, this.PictureInPictureSmallLandscapeState.Name, false);
                    }
                    else if (this.CallVisualState == CallVisualState.RingingVideo || this.CallVisualState == CallVisualState.StartingVideo)
                    {
                        VisualStateManager.GoToState(this, this.PictureInPictureSmallPortraitConnectingState.Name, false);
                    }
                    else
                    {
                        VisualStateManager.GoToState(this, this.PictureInPictureSmallPortraitConnectedState.Name, false);
                    }
                    break;
                case PictureInPictureMode.FullScreen:
                    if (this.Orientation == PageOrientation.LandscapeLeft || this.Orientation == PageOrientation.LandscapeRight)
                    {
                        VisualStateManager.GoToState(this, this.PictureInPictureFullScreenLandscapeState.Name, false);
                    }
                    else
                    {
                        VisualStateManager.GoToState(this, this.PictureInPictureFullScreenPortraitState.Name, false);
                    }
                    break;
                default:
                    VisualStateManager.GoToState(this, this.PictureInPictureCollapsedState.Name, false);
                    break;
            }

            this.currentPictureInPictureState = gotoState;
        }

        /// <summary>
        /// Unlocks the pivot and restores the header texts. CallPivotItem is checked for null
        /// before its header is set.
        /// </summary>
        private void ShowPivotHeaders()
        {
            ConversationPivot.IsLocked = false;

            if (this.CallPivotItem != null)
            {
                this.CallPivotItem.Header = LocalizedStrings.ConversationPageLivePivotHeader; 
            }

            this.ChatPivotItem.Header = LocalizedStrings.ChatMessages;

            if (this.conversationViewModel != null)
            {
                this.conversationViewModel.ShowPivotHeader();
            }
        }

        /// <summary>
        /// Blank headers leave the video uncovered in full screen. ShowPivotHeaders restores them.
        /// </summary>
        private void HidePivotHeaders()
        {   
            this.CallPivotItem.Header = string.Empty;
            this.ChatPivotItem.Header = string.Empty;

            if (this.conversationViewModel != null)
            {
                this.conversationViewModel.HidePivotHeader();
            }
        }

        /// <summary>
        /// Called from OnNavigatedFrom while conversationViewModel is still set, because
        /// DisableToastNotifications reads it.
        /// </summary>
        private void ClearBindings()
        {
            this.DisableToastNotifications();
            this.ClearValue(ConversationPage.RootFrameTransformProperty);
            this.DeinitializeChatControl();
        }

        /// <summary>
        /// Static property callback. The page is laid out again, and orientation states are
        /// refreshed only while the keyboard is hidden.
        /// </summary>
        private static void OnRootFrameTransformChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var conversationPage = source as ConversationPage;
            if (conversationPage != null)
            {
                conversationPage.UpdatePageLayout();

                if (conversationPage.isKeyboardVisible == false)
                {
                    conversationPage.UpdateOrientationStates();
                }
            }
        }

        /// <summary>
        /// Called when the chat text box gains or loses focus. The pivot is locked while typing.
        /// The send bar and opacity are left alone while the emoticon picker is open, and the call
        /// buttons are left alone for incoming contact requests.
        /// </summary>
        private void SetSIPVisibility(object sender, bool isVisibile)
        {
            var chatControl = sender as Cyvotra.Controls.ChatControl;
            if (chatControl != null)
            {
                ConversationPivot.IsLocked = isVisibile;
                this.isKeyboardVisible = isVisibile;
                chatControl.IsSIPVisible = isVisibile;

                if (!chatControl.IsEmoteiconPickerOn)
                {
                    this.UpdateSendButton();

                    this.UpdateApplicationBarOpacity();
                }

                if (!this.conversationViewModel.IsIncomingContactRequest)
                {
                    this.UpdateAudioCallButton();
                    this.UpdateVideoCallButton();
                }

                this.UpdateOrientationStates();
            }
        }

        private void ShowIncomingCallBar()
        {
            this.ToggleIncomingCallBar(isIncomingCallBarVisible: true);
        }

        private void ShowIncomingCallBarWithVideo()
        {
            this.ToggleIncomingCallBar(isIncomingCallBarVisible: true, isAnswerVideoButtonVisible: true);
        }

        private void HideIncomingCallBar()
        {
            this.ToggleIncomingCallBar(isIncomingCallBarVisible: false);
        }

        /// <summary>
        /// Hiding the bar also collapses the video answer button, so a later audio-only ring does
        /// not show it.
        /// </summary>
        private void ToggleIncomingCallBar(bool isIncomingCallBarVisible, bool isAnswerVideoButtonVisible = false)
        {
            this.IncomingCallBar.Visibility = isIncomingCallBarVisible ? Visibility.Visible : Visibility.Collapsed;
            this.IncomingCallBar.AnswerVideoCallButton.Visibility = isAnswerVideoButtonVisible ? Visibility.Visible : Visibility.Collapsed;

            if (isIncomingCallBarVisible)
            {
                // Moves focus to the page, which is also how TriggerIncomingCall and OnCallStarted
                // move focus from the chat text box.
                this.Focus();
            }
        }

        /// <summary>
        /// Sets the in-call bar's buttons for the current state. Audio states show dial pad and
        /// speaker, and video states hide them. The bar is made visible in every case, including
        /// states with no case here such as OnHold.
        /// </summary>
        private void ShowInCallAppBar()
        {
            switch(this.CallVisualState)
            {
                case CallVisualState.None:
                    this.ResetInCallAppBar();
                    break;
                case CallVisualState.StartingAudio:
                case CallVisualState.RingingAudio:
                    this.SetInCallDialPadAndSpeakerVisibility(Visibility.Visible);
                    break;

                case CallVisualState.StartingVideo:
                    this.SetInCallDialPadAndSpeakerVisibility(Visibility.Collapsed);
                    this.InCallAppBar.Background = halfTransparentBrush;
                    break;

                case CallVisualState.OngoingVideoCallTwoWay:
                case CallVisualState.OngoingVideoCallOneWayOut:
                case CallVisualState.OngoingVideoCallOneWayIn:
                    this.SetInCallDialPadAndSpeakerVisibility(Visibility.Collapsed);
                    // The video background is used only when the call pivot is showing.
                    // UpdatePivots sets black when another pivot is selected.
                    if (this.ConversationPivot.SelectedItem == this.CallPivotItem)
                    {
                        this.InCallAppBar.Background = halfTransparentBrush;
                    }
                    break;

                case CallVisualState.OngoingAudioCall:
                    this.SetInCallDialPadAndSpeakerVisibility(Visibility.Visible);
                    this.InCallAppBar.InCallMuteButton.Visibility = Visibility.Visible;
                    this.InCallFullScreenMuteButton.Visibility = Visibility.Collapsed;
                    break;
            }

            this.InCallAppBar.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Returns every toggle to unchecked and the bar to its opaque black look, ready for the
        /// next call.
        /// </summary>
        private void ResetInCallAppBar()
        {
            this.SetInCallDialPadAndSpeakerVisibility(Visibility.Visible);
            this.InCallAppBar.InCallMuteButton.IsChecked = false;
            this.InCallAppBar.InCallSpeakerButton.IsChecked = false;
            this.InCallAppBar.InCallDialPadButton.IsChecked = false;

            this.InCallAppBar.IsHitTestVisible = true;
            this.InCallAppBar.Opacity = 1;
            this.InCallAppBar.Background = blackBrush;
        }

        private void SetInCallDialPadAndSpeakerVisibility(Visibility state)
        {
            this.InCallAppBar.InCallDialPadButton.Visibility = state;
            this.InCallAppBar.InCallSpeakerButton.Visibility = state;
        }

        /// <summary>
        /// Resets the bar when no call is active, so the next call starts with unchecked toggles.
        /// </summary>
        private void HideInCallAppBar()
        {
            if (this.CallVisualState == CallVisualState.None)
            {
                this.ResetInCallAppBar();
            }

            this.InCallAppBar.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Subscribed to ToggleNativeApplicationBarEvent, so other views can show or hide the
        /// native bar.
        /// </summary>
        private void ToggleNativeAppBar(bool isNativeAppBarVisible)
        {
            this.ApplicationBar.IsVisible = isNativeAppBarVisible;
        }

        private void ShowNativeAppBar()
        {
            this.ApplicationBar.IsVisible = true;
        }

        private void HideNativeAppBar()
        {
            this.ApplicationBar.IsVisible = false;
        }

        /// <summary>
        /// Full screen takes priority. Otherwise the Portrait flag test also matches PortraitUp and
        /// PortraitDown, which include that flag. Every other orientation gets the landscape toast
        /// state.
        /// </summary>
        private void SetToastControlState()
        {
            if (this.isVideoFullscreen)
            {
                this.CallView.GoToState(this.CallView.InFullscreenState.Name);
            }
            else if ((this.Orientation & PageOrientation.Portrait) == PageOrientation.Portrait)
            {
                this.CallView.GoToState(this.CallView.PortraitState.Name);
            }
            else
            {
                this.CallView.GoToState(this.CallView.LandscapeState.Name);
            }
        }

        #region Orientation

        /// <summary>
        /// Reapplies the picture-in-picture and toast states for the new orientation. The system
        /// tray is shown only in portrait. The camera is told about the change only while the page
        /// is current; otherwise the change is stored for replay.
        /// </summary>
        private void OnOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            this.SetPictureInPictureState(this.currentPictureInPictureState);
            this.SetToastControlState();
            SystemTray.IsVisible = ((this.Orientation & PageOrientation.Portrait) == PageOrientation.Portrait);

            if (this.isOnConversationPage == true)
            {
                this.EventAggregator.GetEvent<CameraUpdateOrientationEvent>().Publish(e.Orientation);
            }
            else
            {
                this.lastOrientationChanged = e;
            }

            if (conversationViewModel != null)
            {
                this.conversationViewModel.OrientationChanged(e.Orientation);
            }

            this.UpdateOrientationStates();
        }

        /// <summary>
        /// Landscape with a call uses the landscape call background and an in-call state, which is
        /// side-specific while the keyboard is up. Landscape without a call uses the native bar
        /// state for the side it is on. Profile states change only while the pivot is unlocked.
        /// </summary>
        private void UpdateOrientationStates()
        {
            this.ConversationPivot.UpdateOrientationState(this.Orientation);

            // This check does not work if the XNA render is active. The value of Orientation is then not correct.
            if ((this.Orientation & PageOrientation.Landscape) == PageOrientation.Landscape)
            {
                if (this.CallVisualState != CallVisualState.None)
                {
                    this.CallBackground.Source = landscapeBitmapSource;

                    if (this.isKeyboardVisible)
                    {
                        if (this.Orientation == PageOrientation.LandscapeRight)
                        {
                            VisualStateManager.GoToState(this, this.InCallLandscapeStateRight.Name, true);
                        }
                        else if (this.Orientation == PageOrientation.LandscapeLeft)
                        {
                            VisualStateManager.GoToState(this, this.InCallLandscapeStateLeft.Name, true);
                        }
                    }
                    else
                    {
                        VisualStateManager.GoToState(this, this.InCallLandscapeState.Name, true);
                    }

                    // During a call the native bar is hidden, so the side-specific native bar
                    // states do not apply.
                    VisualStateManager.GoToState(this, this.NoNativeAppBarInLandscape.Name, true);
                }
                else
                {
                    VisualStateManager.GoToState(this, this.LandscapeState.Name, true);

                    switch (this.Orientation)
                    {
                        case PageOrientation.LandscapeLeft:
                            VisualStateManager.GoToState(this, this.NativeAppBarLandscapeLeftState.Name, true);
                            break;

                        case PageOrientation.LandscapeRight:
                            VisualStateManager.GoToState(this, this.NativeAppBarLandscapeRightState.Name, true);
                            break;
                    }
                }

                if (this.ConversationPivot.IsLocked == false)
                {
                    VisualStateManager.GoToState(this.ProfileView, this.ProfileView.ProfileLandscapeState.Name, false);
                }
            }
            else
            {
                if (this.CallVisualState != CallVisualState.None)
                {
                    this.CallBackground.Source = portraitBitmapSource;
                }

                VisualStateManager.GoToState(this, this.PortraitState.Name, true);
                // In portrait, the landscape native bar offsets are also cleared.
                VisualStateManager.GoToState(this, this.NoNativeAppBarInLandscape.Name, true);

                // Update the profile view
                if (this.ConversationPivot.IsLocked == false)
                {
                    VisualStateManager.GoToState(this.ProfileView, this.ProfileView.ProfilePortraitState.Name, false);
                }
            }
        }

        #endregion

        /// <summary>
        /// In landscape the toast is left-aligned with width 480 + 98 = 578. In portrait the width
        /// is NaN, meaning automatic, and the toast stretches. The status grid is made visible in
        /// landscape unless the call pivot is showing video.
        /// </summary>
        private void UpdatePageLayout()
        {
            if (this.Orientation == PageOrientation.LandscapeLeft || this.Orientation == PageOrientation.LandscapeRight || this.Orientation == PageOrientation.Landscape)
            {
                this.AudioControl.Landscape = true;
                this.ToastControl.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
                this.ToastControl.SetValue(FrameworkElement.WidthProperty, 480.0 + 98.0);
                
                if (this.ChatView.IsChatControlInitialized)
                {
                    this.conversationViewModel.MessagesViewModel.IsLandscape = true;
                }

                if (!((ConversationPivot.SelectedItem == CallPivotItem) && ((CallVisualState == CallVisualState.RingingVideo) || (CallVisualState == CallVisualState.StartingVideo) || (CallVisualState == CallVisualState.OngoingVideoCallTwoWay) || (CallVisualState == CallVisualState.OngoingVideoCallOneWayIn) || (CallVisualState == CallVisualState.OngoingVideoCallOneWayOut))))
                {
                    this.StatusGrid.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (this.Orientation == PageOrientation.PortraitUp || this.Orientation == PageOrientation.PortraitDown || this.Orientation == PageOrientation.Portrait)
                {
                    this.AudioControl.Landscape = false;
                    this.ToastControl.SetValue(FrameworkElement.WidthProperty, double.NaN);
                    this.ToastControl.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
                    this.ToastControl.Margin = new Thickness(0, 0, 0, 0);

                    if (this.ChatView.IsChatControlInitialized)
                    {
                        this.conversationViewModel.MessagesViewModel.IsLandscape = false;
                    }
                }
            }

            // Applies the root frame offset as a negative top margin after the
            // orientation-specific changes.
            this.Margin = new Thickness(0, -this.RootFrameTransform, 0, 0);
        }

        #endregion

        #region Call State

        #region Delegates

        /// <summary>
        ///  The call events are sent on a non-dispatcher thread and need to be sent to the main thread
        /// </summary>
        private void CallVisualStateChanged()
        {
            // InvokeOnUiThread moves the work onto the dispatcher thread when the call comes from
            // another thread.
            DispatcherHelper.InvokeOnUiThread(CallVisualStateChangedOnDispatcher);
        }

        private void CallVisualStateChangedOnDispatcher()
        {
            // Call events can still arrive after OnNavigatedFrom has dropped the view model.
            if (this.conversationViewModel == null)
            {
                // This can happen when closing the page
                return;
            }
            
            if (this.ChatView != null)
            {
                this.ChatView.CallVisualStateChanged(this.CallVisualState);
            }

            // For the ringing, starting and ongoing states, the call pivot is unlocked, labelled
            // and given automatic width so it appears for the new call.
            if (this.CallVisualState == CallVisualState.RingingAudio ||
               this.CallVisualState == CallVisualState.RingingVideo ||
               this.CallVisualState == CallVisualState.StartingAudio ||
               this.CallVisualState == CallVisualState.StartingVideo ||
               this.CallVisualState == CallVisualState.OngoingAudioCall ||
               this.CallVisualState == CallVisualState.OngoingVideoCallOneWayIn ||
               this.CallVisualState == CallVisualState.OngoingVideoCallOneWayOut ||
               this.CallVisualState == CallVisualState.OngoingVideoCallTwoWay)
            {
                ConversationPivot.IsLocked = false;
                this.Focus();

                CallPivotItem.Header = LocalizedStrings.ConversationPageLivePivotHeader; // must update on dispatcher thread
                this.CallPivotItem.SetValue(FrameworkElement.WidthProperty, double.NaN); //Must update when on new call
            }

            // Toast registration runs on every state change, including None.
            this.EnableToastNotifications();

            switch (this.CallVisualState)
            {
                // While ringing, the send-button bar is reconciled with the keyboard state.
                case CallVisualState.RingingAudio:
                case CallVisualState.RingingVideo:
                    this.UpdateSendButton();
                    break;

                case CallVisualState.StartingAudio:
                    this.RedrawInCallAppBarForRedial();
                    break;
            }

            this.UpdateVisualStateLayout(this.CallVisualState);
        }

        /// <summary>
        /// In case we have started a new call while being in fullscreen mode, we need to ensure the AppBar is visible again
        /// </summary>
        private void RedrawInCallAppBarForRedial()
        {
            // Acts only when a new call starts from full-screen video on the call pivot. It brings
            // back the opaque black in-call bar that the fade had hidden.
            if (this.isVideoFullscreen && conversationViewModel.SelectedPivot == ConversationPivotKind.Call)
            {
                this.ShowInCallAppBar();
                this.InCallAppBar.Background = blackBrush;
                this.InCallAppBar.Opacity = 1.0;
            }
        }

        #endregion

        #region Chat

        /// <summary>
        /// Focus and send handlers are attached on every navigation and removed in
        /// DeinitializeChatControl. The chat control itself is created now only when the chat pivot
        /// is selected. The chat box shows only for regular contacts, not PSTN, native, unknown or
        /// pending request contacts.
        /// </summary>
        private void InitializeChatControl()
        {
            this.ChatView.MessageTextBoxGotFocus += ChatControl_MessageTextBoxGotFocus;
            this.ChatView.MessageTextBoxLostFocus += ChatControl_MessageTextBoxLostFocus;
            this.ChatView.CanSendMessageChanged += this.EnableOrDisableSendButton;

            if (ConversationPivot.SelectedItem == ChatPivotItem)
            {
                this.ChatView.InitializeChatControl();
            }
            if (!conversationViewModel.IsPstnContact && 
                !conversationViewModel.IsNativeContact && 
                !conversationViewModel.IsUnknownContact &&
                !conversationViewModel.IsOutgoingContactRequest &&
                !conversationViewModel.IsIncomingContactRequest)
            {
                this.conversationViewModel.MessagesViewModel.IsChatBoxVisible = true;
            }
            else
            {
                this.conversationViewModel.MessagesViewModel.IsChatBoxVisible = false;
            }
        }

        private void DeinitializeChatControl()
        {
            this.ChatView.MessageTextBoxGotFocus -= ChatControl_MessageTextBoxGotFocus;
            this.ChatView.MessageTextBoxLostFocus -= ChatControl_MessageTextBoxLostFocus;
            this.ChatView.CanSendMessageChanged -= this.EnableOrDisableSendButton;

            this.ChatView.DeinitializeChatControl();
        }

        private void ChatControl_MessageTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            this.SetSIPVisibility(sender, false);
        }

        private void ChatControl_MessageTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            this.SetSIPVisibility(sender, true);
        }

        /// <summary>
        /// Follows ChatView.CanSendMessage, for example disabled when the text box is empty.
        /// </summary>
        private void EnableOrDisableSendButton(object sender, EventArgs e)
        {
            if (SendMessageButton == null)
            {
                return;
            }

            this.SendMessageButton.IsEnabled = this.ChatView.CanSendMessage;
        }

        #endregion
        
        #endregion

        #region Call actions

        /// <summary>
        /// Registered in OnNavigatedTo and removed by ClearCallActions in OnNavigatingFrom, so call
        /// callbacks reach this page only while it is current.
        /// </summary>
        private void SetCallActions()
        {
            CallViewModel callViewModel = this.conversationViewModel.Call;
            callViewModel.ObserveCallDisconnectAction(this.CallEndedAction);
            callViewModel.SetCallTargetNameUpdateAction(this.UpdateCallHostNameInUI);
            callViewModel.SetRendererCreatedAction(this.VideoRendererCreatedAction);
            callViewModel.SetUpdateCallCapabilityAction(this.OnCallCapabilityChangedAction);
        }

        /// <summary>
        /// Capability changes are applied to the buttons on the dispatcher.
        /// </summary>
        private void OnCallCapabilityChangedAction()
        {
            DispatcherHelper.BeginInvoke(() => 
            {
                UpdateAudioCallButton();
                UpdateVideoCallButton();
            });
        }

        /// <summary>
        /// Runs once the renderer started by UpdateRenderer exists, making it the page's Renderer.
        /// </summary>
        private void VideoRendererCreatedAction()
        {
            this.Renderer = this.conversationViewModel.Call.VideoRenderer;
        }

        private void UpdateCallHostNameInUI()
        {
            this.AudioControl.TargetName = this.conversationViewModel.Call.CallTargetDisplayName;
        }

        /// <summary>
        /// Since we don't want call state change events to be called when this page is not active we remove actions
        /// and add them back when the page gets active again.
        /// </summary>
        private void ClearCallActions()
        {
            CallViewModel callViewModel = this.conversationViewModel.Call;
            callViewModel.RemoveObserveCallDisconnectAction(this.CallEndedAction);
            callViewModel.ClearCallTargetNameUpdateAction();
            callViewModel.ClearRendererCreatedAction();
            callViewModel.ClearUpdateCallCapabilityAction();
        }
        
        /// <summary>
        /// Runs on the dispatcher and returns if the page was already torn down. It releases video,
        /// turns mute and speaker off by toggling them if set, closes the dial pad and popup, shows
        /// the Disconnecting layout, then starts the disconnect timer.
        /// </summary>
        private void CallEndedAction()
        {
            DispatcherHelper.BeginInvoke(() =>
            {   
                if (this.conversationViewModel == null)
                {
                    return;
                }

                this.StopCameraAndRenderer();
                this.conversationViewModel.Call.ResetCamera();

                this.conversationViewModel.VideoSettingsPopupVisibility = Visibility.Collapsed;

                if (this.conversationViewModel.Call.Muted == true)
                {
                    this.conversationViewModel.Call.MuteCall.Execute(null);
                }

                if (this.conversationViewModel.Call.IsSpeakerSelected == true)
                {
                    this.conversationViewModel.Call.ToggleAudioDevice.Execute(null);
                }

                if (this.conversationViewModel.IsInCallDialPadButtonChecked == true)
                {
                    this.conversationViewModel.DialPadVisibility = Visibility.Collapsed;
                    this.conversationViewModel.IsInCallDialPadButtonChecked = false;
                }

                // HidePopup restarts the fade when the call pivot is selected.
                // StartFadeToFullScreen skips states other than two-way and one-way-in video.
                this.HidePopup();
                this.DisableToastNotifications();
                this.ShowPivotHeaders();

                // Created once, and its Tick handler captures this page. Later call ends only
                // restart it.
                if (this.disconnectTimer == null)
                {
                    this.disconnectTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(CallEndedScreenTimeOutInMilliSeconds) };
                    this.disconnectTimer.Tick += (sender, e) =>
                        {
                            // The timer stops itself, so each Start gives a single tick.
                            if (this.disconnectTimer.IsEnabled)
                            {
                                this.disconnectTimer.Stop();
                            }

                            if (conversationViewModel == null)
                            {
                                return;
                            }

                            // If the page was opened for this call and can go back, it leaves
                            // after the call-ended screen. While obscured, it sets
                            // callEndedWhilstObscured so ApplicationUnobscured goes back instead.
                            if (this.conversationViewModel.Call.CallFlowState == CallFlowState.NavigatedTo)
                            {
                                if (this.isOnConversationPage && this.NavigationService.CanGoBack)
                                {
                                    if (!this.isObscured)
                                    {
                                        this.conversationViewModel.Call.CallFlowState = CallFlowState.None;
                                        this.Dispatcher.BeginInvoke(() => { this.NavigationService.GoBack(); });
                                    }
                                    else
                                    {
                                        this.callEndedWhilstObscured = true;
                                    }
                                }
                            }
                            else
                            {
                                // a call started since then (a quick redial) keeps its layout
                                this.UpdateVisualStateLayout(this.CallVisualState == CallVisualState.Disconnecting ? CallVisualState.None : this.CallVisualState);
                            }
                        };
                }

                this.disconnectTimer.Start();
                this.UpdateVisualStateLayout(CallVisualState.Disconnecting);
            });
        }
        #endregion

        #region Application Bar

        /// <summary>
        /// Each command is passed as a lambda that reads conversationViewModel when it is used.
        /// Commands on Conversation are looked up by name through LateBinding.GetCommand.
        /// </summary>
        private void CreateApplicationBarButtons()
        {
            this.acceptContactRequestButton = ApplicationBarHelper.CreateIconButton("/Images/btn_add.png", LocalizedStrings.ApplicationBarButton_AcceptFriendRequest);
            this.acceptContactRequestButton.SetCommand(() => LateBinding.GetCommand(this.conversationViewModel.Conversation, "AcceptContactRequest"));

            this.blockContactRequestButton = ApplicationBarHelper.CreateIconButton("/Images/btn_block.png", LocalizedStrings.ApplicationBarButton_Block);
            this.blockContactRequestButton.SetCommand(() => LateBinding.GetCommand(this.conversationViewModel.Conversation, "BlockContactRequest"));

            this.SendMessageButton = ApplicationBarHelper.CreateIconButton("/Images/btn_send_im.png", LocalizedStrings.ApplicationBarButton_SendMessage);
            // Send is a plain click handler that asks ChatView to send its current text.
            this.SendMessageButton.Click += (sender, e) => { this.ChatView.SendMessage(); };

            this.addContactButton = ApplicationBarHelper.CreateIconButton("/Images/btn_add.png", LocalizedStrings.ApplicationBarButton_AddContact);
            this.addContactButton.SetCommand(() => LateBinding.GetCommand(this.conversationViewModel.Conversation, "AddContact")); 

			this.addCyvotraOutContactButton = ApplicationBarHelper.CreateIconButton("/Images/btn_add.png", LocalizedStrings.ApplicationBarButton_AddContact);
            this.addCyvotraOutContactButton.SetCommand(() => LateBinding.GetCommand(this.conversationViewModel.Conversation, "AddCyvotraOutContact"));

            this.VideoCallButton = ApplicationBarHelper.CreateIconButton("/Images/btn_video.png", LocalizedStrings.ApplicationBarButton_VideoCall);
            this.VideoCallButton.SetCommand(() => this.conversationViewModel.Call.StartVideoCall);

            this.AudioCallButton = ApplicationBarHelper.CreateIconButton("/Images/btn_call_start.png", LocalizedStrings.ApplicationBarButton_AudioCall);
            this.AudioCallButton.SetCommand(() => this.conversationViewModel.Call.StartAudioCall);

            this.AddParticipantsButton = ApplicationBarHelper.CreateIconButton("/Images/btn_add.png", LocalizedStrings.ApplicationBarButton_AddPeople);
            this.AddParticipantsButton.SetCommand(() => this.conversationViewModel.Conversation.AddParticipants);

            this.BlockContactMenuItem = ApplicationBarHelper.CreateMenuItem(LocalizedStrings.ApplicationBarMenuItem_Block);
            this.BlockContactMenuItem.SetCommand(() => LateBinding.GetCommand(this.conversationViewModel.Conversation, "BlockContact"));

            this.editContactMenuItem = ApplicationBarHelper.CreateMenuItem(LocalizedStrings.ApplicationBarMenuItem_Edit);
            this.editContactMenuItem.SetCommand(() => LateBinding.GetCommand(this.conversationViewModel.Conversation, "EditContact"));

            this.resendContactRequestMenuItem = ApplicationBarHelper.CreateMenuItem(LocalizedStrings.ApplicationBarMenuItem_ResendAddContact);
            this.resendContactRequestMenuItem.SetCommand(() => LateBinding.GetCommand(this.conversationViewModel.Conversation, "AddContact"));
        }

        /// <summary>
        /// Both call buttons follow Call.IsCallCapable. OnCallCapabilityChangedAction refreshes
        /// them.
        /// </summary>
        private void UpdateAudioCallButton()
        {
            this.AudioCallButton.IsEnabled = this.conversationViewModel.Call.IsCallCapable;
        }

        private void UpdateVideoCallButton()
        {
            this.VideoCallButton.IsEnabled = this.conversationViewModel.Call.IsCallCapable;
        }

        /// <summary>
        /// PSTN contacts have no chat box, so this does nothing for them. While typing, or while a
        /// hardware keyboard is deployed, the native bar shows only the send button. When neither
        /// is true, the full bar returns along with the in-call or native bar that suits the call
        /// state.
        /// </summary>
        private void UpdateSendButton()
        {
            if (this.conversationViewModel != null && this.conversationViewModel.IsPstnContact)
            {
                return;
            }

            if (this.isKeyboardVisible || (DeviceStatus.IsKeyboardPresent && DeviceStatus.IsKeyboardDeployed))
            {
                if (this.isSendMessageButtonOn == false)
                {
                    this.isSendMessageButtonOn = true;
                    this.CreateChatApplicationBar();
                    this.ShowNativeAppBar();
                    this.HideInCallAppBar();
                }
            }

            if (this.isKeyboardVisible == false)
            {
                if (!DeviceStatus.IsKeyboardPresent || !DeviceStatus.IsKeyboardDeployed)
                {
                    if (this.isSendMessageButtonOn == true)
                    {
                        this.isSendMessageButtonOn = false;
                        this.CreateApplicationBar();
                        
                        if (this.CallVisualState != CallVisualState.None)
                        {
                            this.ShowInCallAppBar();
                            this.HideNativeAppBar();
                        }
                        else
                        {
                            this.HideInCallAppBar();
                            this.ShowNativeAppBar();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces every button and menu item with the single send button.
        /// </summary>
        private void CreateChatApplicationBar()
        {
            this.ApplicationBar.Buttons.Clear();
            this.ApplicationBar.Buttons.Add(this.SendMessageButton);

            this.ApplicationBar.MenuItems.Clear();
        }

        /// <summary>
        /// The first matching rule wins. An undisclosed PSTN contact gets an empty minimized bar. A
        /// PSTN contact gets call plus add or edit. A native contact gets call. Incoming requests
        /// get accept and block, outgoing requests a minimized resend, and unknown contacts add. A
        /// regular contact who cannot receive video gets audio, add people and block.
        /// </summary>
        private void CreateApplicationBar()
        {
            if (this.conversationViewModel == null)
            {
                return;
            }

            this.ApplicationBar.Buttons.Clear();
            this.ApplicationBar.MenuItems.Clear();
            this.ApplicationBar.Mode = ApplicationBarMode.Default;

            this.AudioCallButton.IsEnabled = this.conversationViewModel.Call.IsCallCapable;
            this.VideoCallButton.IsEnabled = this.conversationViewModel.Call.IsCallCapable;

            if (this.conversationViewModel.IsUndisclosedPSTN)
            {
                this.ApplicationBar.Mode = ApplicationBarMode.Minimized;
                return;
            }

            if (this.conversationViewModel.IsPstnContact)
            {
                this.ApplicationBar.Buttons.Add(this.AudioCallButton);
                
                if (this.conversationViewModel.IsUnknownContact)
                {
                    this.ApplicationBar.Buttons.Add(this.addCyvotraOutContactButton);
                    return;
                }

                this.ApplicationBar.MenuItems.Add(this.editContactMenuItem);
                return;
            }
         
            if (this.conversationViewModel.IsNativeContact)
            {
                this.ApplicationBar.Buttons.Add(this.AudioCallButton);
                return;
            }

            if (this.conversationViewModel.IsIncomingContactRequest)
            {
                this.ApplicationBar.Buttons.Add(this.acceptContactRequestButton);
                this.ApplicationBar.Buttons.Add(this.blockContactRequestButton);
            }
            else if (this.conversationViewModel.IsOutgoingContactRequest)
            {
                this.ApplicationBar.MenuItems.Add(this.resendContactRequestMenuItem);
                this.ApplicationBar.Mode = ApplicationBarMode.Minimized;
            }
            else if (this.conversationViewModel.IsUnknownContact)
            {
                this.ApplicationBar.Buttons.Add(this.addContactButton);
            }
            else
            {
                if (this.conversationViewModel.IsRemotePartyCapableOfReceivingVideo)
                {
                    this.ApplicationBar.Buttons.Add(this.VideoCallButton);
                }

                this.ApplicationBar.Buttons.Add(this.AudioCallButton);
                this.ApplicationBar.MenuItems.Add(this.BlockContactMenuItem);

                this.AddParticipantsButton.IsEnabled = this.conversationViewModel.IsAddParticipantsButtonEnabled;
                this.ApplicationBar.Buttons.Add(AddParticipantsButton);
            }
        }
        #endregion

        #region Toast

        /// <summary>
        /// New messages arriving during a call are shown as toasts in CallView.
        /// </summary>
        private void EnableToastNotifications()
        {
            this.conversationViewModel.MessagesViewModel.RegisterForNewMessages(this.ToastControl.HandleNewMessage);
        }

        /// <summary>
        /// Clears the toasts already shown and stops delivery of new ones.
        /// </summary>
        private void DisableToastNotifications()
        {
            this.ToastControl.ClearNotifications();
            this.conversationViewModel.MessagesViewModel.UnregisterForNewMessages(this.ToastControl.HandleNewMessage);
        }

        #endregion

        #region ConversationPivot

        /// <summary>
        /// The profile scroll viewer becomes visible when its pivot item first loads.
        /// </summary>
        private void ConversationPivot_LoadedPivotItem(object sender, PivotItemEventArgs e)
        {
            if (e.Item == ProfilePivotItem && !this.isProfilePivotLoaded)
            {
                this.isProfilePivotLoaded = true;
                this.ProfileScrollViewer.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Starts by stopping the fade. On the call pivot it applies live colours and the full
        /// layout for the call state. On another pivot during a call it restores the normal look,
        /// hides the preview and pauses any renderer. Chat and profile colours are set last.
        /// </summary>
        private void UpdatePivots()
        {
            this.StopFadeToFullScreen();

            if (this.conversationViewModel == null)
            {
                return;
            }

            if (ConversationPivot.SelectedItem == CallPivotItem)
            {
                this.SetColorsForLivePivot();
                this.UpdateVisualStateLayout(this.CallVisualState);
                return;
            }

            if (this.CallVisualState != CallVisualState.None)
            {
                this.ShowPivotHeaders();
                this.ShowInCallAppBar();
                this.InCallFullScreenMuteButton.Visibility = Visibility.Collapsed;

                this.isVideoFullscreen = false;

                this.LayoutRoot.Background = whiteBrush;
                this.CallBackgroundReverseVisibilityStoryBoard.Begin();
                this.CallWatermark.Visibility = Visibility.Collapsed;
                this.StatusGrid.NotificationBadgeContainer.Opacity = 1;
                this.StatusGrid.NotificationBadgeContainer.Visibility = Visibility.Visible;
                this.StatusGrid.UserName.Visibility = Visibility.Visible;
                this.StatusGrid.Availability.Visibility = Visibility.Visible;
                this.SetPictureInPictureState(PictureInPictureMode.Hidden);

                if (this.conversationViewModel.Call.VideoRenderer != null)
                {
                    this.conversationViewModel.Call.PauseRenderer();
                }

                this.InCallAppBar.Background = blackBrush;
            }

            if (ConversationPivot.SelectedItem == ChatPivotItem)
            {
                this.SetColorsForMessagesPivot();
            }
            else
            {
                this.SetColorsForProfilePivot();
            }
        }

        #region Colors

        private void SetColorsForProfilePivot()
        {
            this.ConversationPivot.Foreground = profilePivotBrush;
            this.StatusGrid.UserName.Foreground = profilePivotBrush;
            this.StatusGrid.Availability.Foreground = profilePivotBrush;

            SystemTray.ForegroundColor = profilePivotBrush.Color;
        }

        private void SetColorsForLivePivot()
        {
            this.ConversationPivot.Foreground = livePivotBrush;
            this.StatusGrid.UserName.Foreground = livePivotBrush;
            this.StatusGrid.Availability.Foreground = livePivotBrush;
            
            SystemTray.ForegroundColor = livePivotBrush.Color;
        }

        private void SetColorsForMessagesPivot()
        {
            this.ConversationPivot.Foreground = messagesPivotForegroundBrush;
            this.StatusGrid.UserName.Foreground = messagesPivotUserNameBrush;
            this.StatusGrid.Availability.Foreground = messagesPivotAvailabilityBrush;

            SystemTray.ForegroundColor = messagesPivotUserNameBrush.Color;
        }

        private void SetColorsForSelectedPivot()
        {
            if (ConversationPivot.SelectedItem == ChatPivotItem)
            {
                this.SetColorsForMessagesPivot();
            }
            else if (ConversationPivot.SelectedItem == CallPivotItem)
            {
                this.SetColorsForLivePivot();
            }
            else
            {
                this.SetColorsForProfilePivot();
            }
        }

        #endregion

        /// <summary>
        /// On the call pivot, the fade started here is cancelled by UpdatePivots'
        /// StopFadeToFullScreen and, for two-way and one-way-in video, started again by
        /// UpdateVisualStateLayout.
        /// </summary>
        private void ConversationPivot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ConversationPivot.SelectedItem != CallPivotItem)
            {
                if (this.ChatView != null)
                {
                    // Brings the chat view back if it had been collapsed.
                    if (this.ChatView.Visibility == Visibility.Collapsed)
                    {
                        this.ChatView.Visibility = Visibility.Visible;
                    }
                }

                this.StopFadeToFullScreen();
            }
            else if (ConversationPivot.SelectedItem == CallPivotItem)
            {
                this.StartFadeToFullScreen();
            }

            // The avatar fades in when the profile pivot is selected and fades out when it is
            // left.
            if (e.AddedItems.Contains(this.ProfilePivotItem))
            {
                this.ProfileFadeInStoryBoard.Begin();
            }
            else if (e.RemovedItems.Contains(this.ProfilePivotItem))
            {
                this.ProfileFadeOutStoryBoard.Begin();
            }

            this.UpdatePivots();
        }
        #endregion

        /// <summary>
        /// Swivels the four call buttons in or out. On hide, the grid collapses when the first
        /// button's transition completes, so the buttons finish animating while still visible.
        /// </summary>
        private void ShowHideCyvotraCallGrid(bool show)
        {
            SwivelTransition swivelTransition = new SwivelTransition() { Mode = show ? SwivelTransitionMode.BackwardIn : SwivelTransitionMode.FullScreenOut };

            ITransition startCyvotraCallButtonTransition = swivelTransition.GetTransition(this.AudioCallGrid.StartCyvotraCallButton);
            ITransition startPhoneCallButtonMobileTransition = swivelTransition.GetTransition(this.AudioCallGrid.StartPhoneCallButtonMobile);   
            ITransition startPhoneCallButtonHomeTransition = swivelTransition.GetTransition(this.AudioCallGrid.StartPhoneCallButtonHome);
            ITransition startPhoneCallButtonOfficeTransition = swivelTransition.GetTransition(this.AudioCallGrid.StartPhoneCallButtonOffice);

            // grids must be shown before received swivel transition because the control within the gird will not be transitioned otherwise
            if (show)
            {
                this.conversationViewModel.AudioCallGridVisibility = Visibility.Visible;
            }
            else
            {
                startCyvotraCallButtonTransition.Completed += (o, args) => { this.conversationViewModel.AudioCallGridVisibility = Visibility.Collapsed; };
            }
            
            // transition the buttons
            startCyvotraCallButtonTransition.Begin();
            startPhoneCallButtonMobileTransition.Begin();
            startPhoneCallButtonHomeTransition.Begin();
            startPhoneCallButtonOfficeTransition.Begin();

            if (show)
            {
                this.AudioCallGrid.StartCyvotraCallButton.Focus();
            }
        }

        /// <summary>
        /// While the keyboard is up, the fixed typing opacity is kept. Otherwise the bar's opacity
        /// follows whether its menu is open.
        /// </summary>
        private void OnApplicationBarStateChanged(object sender, ApplicationBarStateChangedEventArgs e)
        {
            if (this.isKeyboardVisible)
            {
                this.UpdateApplicationBarOpacity();
            }
            else
            {
                PageLayoutUtils.SetApplicationBarOpacity(sender as ApplicationBar, e.IsMenuVisible);
            }
        }

        /// <summary>
        /// Full opacity while typing, three-quarters otherwise.
        /// </summary>
        private void UpdateApplicationBarOpacity()
        {
            if (this.ApplicationBar == null)
            {
                return;
            }

            this.ApplicationBar.Opacity = (this.isKeyboardVisible) ? GlobalStrings.FullOpacityForApplicationBar : GlobalStrings.ThreeFourthsOpacityForApplicationBar;
        }

        /// <summary>
        /// The flag is cleared before the view model check, so it stays accurate during teardown. A
        /// call end deferred by the disconnect timer now navigates back. The camera and renderer
        /// stopped in ApplicationObscured are restarted for the matching video state.
        /// </summary>
        private void ApplicationUnobscured(object sender, EventArgs e)
        {
            this.isObscured = false;

            if (this.conversationViewModel == null)
            {
                return;
            }

            if (this.callEndedWhilstObscured && this.NavigationService.CanGoBack)
            {
                this.conversationViewModel.Call.CallFlowState = CallFlowState.None;
                this.NavigationService.GoBack();
            }

            switch (this.CallVisualState)
            {
                case CallVisualState.OngoingVideoCallTwoWay:
                    this.conversationViewModel.Call.StartCamera(this.PreviewRect, this.Orientation);
                    this.conversationViewModel.Call.ResumeRenderer();
                    break;

                case CallVisualState.OngoingVideoCallOneWayIn:
                    this.conversationViewModel.Call.ResumeRenderer();
                    break;

                case CallVisualState.OngoingVideoCallOneWayOut:
                    this.conversationViewModel.Call.StartCamera(this.PreviewRect, this.Orientation);
                    break;
            }
        }

        /// <summary>
        /// Releases the camera and pauses the renderer while the app is covered, per video state.
        /// ApplicationUnobscured reverses each case.
        /// </summary>
        private void ApplicationObscured(object sender, ObscuredEventArgs e)
        {
            this.isObscured = true;

            if (this.conversationViewModel == null)
            {
                return;
            }

            switch (this.CallVisualState)
            {
                case CallVisualState.OngoingVideoCallTwoWay:
                    this.conversationViewModel.Call.StopCamera();
                    this.conversationViewModel.Call.PauseRenderer();
                    break;
                case CallVisualState.OngoingVideoCallOneWayIn:
                     this.conversationViewModel.Call.PauseRenderer();
                    break;
                case CallVisualState.OngoingVideoCallOneWayOut:
                    this.conversationViewModel.Call.StopCamera();
                    break;
            }
        }

        #region InCallAppBar

        /// <summary>
        /// Raised when the video popup is toggled. On the call pivot the fade restarts, and
        /// StartFadeToFullScreen returns early while the popup is still visible.
        /// </summary>
        private void HidePopup()
        {
            if (ConversationPivot.SelectedItem == CallPivotItem)
            {
                this.StartFadeToFullScreen();
            }
        }

        #endregion

        /// <summary>
        /// The camera switch uses the current preview rectangle and orientation.
        /// </summary>
        private void OnSwitchCamera()
        {
            this.conversationViewModel.Call.SwitchCamera(this.PreviewRect, this.Orientation);
        }

        /// <summary>
        /// Raised through the aggregator, possibly off the UI thread, so the toggle is set through
        /// InvokeOnUiThread.
        /// </summary>
        private void UpdateOutgoingVideoButton(bool isChecked)
        {
            DispatcherHelper.InvokeOnUiThread(() => { this.InCallAppBar.InCallVideoSettingsButton.IsChecked = isChecked; });
        }
    }
}
