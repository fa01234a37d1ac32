/*
 * Shows a group conversation, building its GroupConversationViewModel from the navigation query
 * string and setting it as DataContext. The chat control and application bar are then wired to it.
 * Keyboard visibility is kept in isSipOn and fed from two sources: RootFrameTransform changes and
 * the chat text box focus events. Each change re-checks which application bar set to show (send,
 * or topic/add/leave) and re-applies layout, visual states and bar opacity. OnNavigatedTo calls
 * Initialize, which queues chat setup through DispatcherHelper. OnNavigatedFrom undoes that setup:
 * it stops the message subscription, unhooks handlers and drops the view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using Cyvotra.Common;
using Cyvotra.Controls;
using Cyvotra.Resources;
using Cyvotra.ViewModels;

namespace Cyvotra.View
{
    /// <summary>
    /// Group chat page.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "UI pages gets messy")]
    public partial class GroupConversationPage : PhoneApplicationPage
    {
        /// <summary>
        /// Assigned only by Initialize and set to null in OnNavigatedFrom; OnPivotSelectionChanged
        /// checks it for null before use.
        /// </summary>
        private GroupConversationViewModel groupConversationViewModel;

        /// <summary>
        /// True from a non-Back navigation until the Loaded event fires; while true, OnBackKeyPress
        /// cancels the back key.
        /// </summary>
        private bool isLoadingPage;
        /// <summary>
        /// Tracks which application bar set is shown: true for the send set from
        /// CreateChatApplicationBar, false for the topic/add/leave set from CreateApplicationBar,
        /// so UpdateSendButton rebuilds the bar only when the wanted set differs.
        /// </summary>
        private bool isSendMessageButtonOn;
        /// <summary>
        /// Whether the on-screen keyboard counts as shown; written by OnRootFrameTransformChanged
        /// and SetSIPVisibility, and reset to false on leaving the page.
        /// </summary>
        private bool isSipOn;

        /// <summary>
        /// The change callback compares each new transform with the previous one to infer whether
        /// the keyboard opened or closed.
        /// </summary>
        public static readonly DependencyProperty RootFrameTransformProperty =
            DependencyProperty.Register("RootFrameTransform", typeof(double), typeof(GroupConversationPage),
                new PropertyMetadata(OnRootFrameTransformChanged));

        /// <summary>
        /// Initializes a new instance of the GroupConversationPage class.
        /// </summary>
        public GroupConversationPage()
        {
            this.InitializeComponent();
            // Ends the loading window opened in OnNavigatedTo, so the back key works again.
            Loaded += (sender, e) => 
            {
                this.isLoadingPage = false;
            };
        }

        /// <summary>
        /// Gets or sets the transform.
        /// </summary>
        public double RootFrameTransform
        {
            get { return (double)GetValue(RootFrameTransformProperty); }
            set { SetValue(RootFrameTransformProperty, value); }
        }

        /// <summary>
        /// Gets the SendMessageButton.
        /// </summary>
        internal ElroTolicationBarIconButton SendMessageButton { get; private set; }

        /// <summary>
        /// Gets the SetTopic button.
        /// </summary>
        internal ElroTolicationBarIconButton SetTopicButton { get; private set; }

        /// <summary>
        /// Gets the Leave button.
        /// </summary>
        internal ElroTolicationBarMenuItem LeaveButton { get; private set; }

        /// <summary>
        /// Invoked when this page is about to be displayed in a Frame.
        /// </summary>
        /// <param name="e">Event data that describes how this page was reached.  The Parameter
        /// property is typically used to configure the page.</param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // A Back navigation leaves the flag false, so the back key is never blocked then; any
            // other mode blocks it until Loaded.
            this.isLoadingPage = (e.NavigationMode != NavigationMode.Back);

            this.RemoveBackEntryIfNavigatedFrom(Cyvotra.Resources.LocationStrings.VIEW_CONTACTSELECTION);
            // Throws ArgumentException when the query string carries none of the recognised
            // conversation parameters.
            this.Initialize();

            // The event is static, so it keeps a reference to this page until the handler is
            // removed in OnNavigatedFrom.
            BindableRichTextBox.HyperlinkClicked += this.BindableRichTextBoxHyperlinkClicked;

            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// Invoked when this page is no longer displayed in a Frame.
        /// </summary>
        /// <param name="e">Event data that describes how this page was reached.  The Parameter
        /// property is typically used to configure the page.</param>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // Ensures a later visit starts with the keyboard treated as hidden until a transform
            // change or focus event says otherwise.
            this.isSipOn = false;
            ((GroupConversationViewModel)this.DataContext).MessagesViewModel.StopSubscribingToMessages();
            BindableRichTextBox.HyperlinkClicked -= this.BindableRichTextBoxHyperlinkClicked;
            // Runs before the view model references are dropped, so the chat control is still
            // bound while its handlers are removed.
            this.ClearBindings();

            // With both references cleared, the next Initialize always builds a new view model,
            // and its DataContext equality check always assigns it.
            this.groupConversationViewModel = null;
            this.DataContext = null;
        }

        /// <summary>
        /// Invoked when the back button is pressed.
        /// </summary>
        /// <param name="e">Event data that describes the event.</param>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // Back is swallowed only during the loading window; otherwise the base behaviour is
            // left untouched.
            if (this.isLoadingPage)
            {
                e.Cancel = true;
            }
        }

        private void BindableRichTextBoxHyperlinkClicked(object sender, HyperlinkEventArgs e)
        {
            WebBrowserHelper.TryNavigateTo(e.Hyperlink);
        }

        private void ClearBindings()
        {
            // Returns the transform to its default so the value set while the page was shown does
            // not remain.
            this.ClearValue(GroupConversationPage.RootFrameTransformProperty);
            this.DeinitializeChatControl();
        }

        private static void OnRootFrameTransformChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var page = source as GroupConversationPage;
            if (page == null)
            {
                return;
            }

            // Only a move of more than 50 in either direction flips isSipOn. Example: old 0, new
            // -336 gives -336 < -50, so the keyboard counts as shown. Returning to 0 gives 0 >
            // -286, so it counts as hidden. A change from 0 to -30 leaves the flag unchanged.
            var newValue = (double)e.NewValue;
            double oldValue = (double)e.OldValue;

            if (newValue < oldValue - 50)
            {
                page.isSipOn = true;
            }
            else if (newValue > oldValue + 50)
            {
                page.isSipOn = false;
            }

            // Order matters: the pivot lock must be set before UpdatePageLayout, which reads
            // IsLocked to choose landscape margins.
            page.UpdateSendButton();
            page.ConversationPivot.IsLocked = page.isSipOn;
            page.UpdatePageLayout();
            page.UpdateOrientationStates();

            // Update the ViewModel when the keyboard appears or disappears 
            var vm = page.DataContext as GroupConversationViewModel;
            if (vm != null)
            {
                vm.MessagesViewModel.IsSIPVisible = page.isSipOn;
            }

            // Runs last so opacity reflects the final isSipOn after the bar may have been rebuilt.
            page.UpdateApplicationBarOpacity();
        }

        private void UpdateSendButton()
        {
            // Either keyboard counts: the on-screen one (isSipOn) or a present and deployed
            // hardware keyboard. Example: hardware keyboard deployed with isSipOn false still
            // switches to the send bar.
            if ((this.isSipOn || (DeviceStatus.IsKeyboardPresent && DeviceStatus.IsKeyboardDeployed)) && !this.isSendMessageButtonOn)
            {
                this.isSendMessageButtonOn = true;
                this.CreateChatApplicationBar();
            }

            // The reverse switch needs both keyboards gone; the flag check means repeated calls
            // with the same state rebuild nothing.
            if (!this.isSipOn && (!DeviceStatus.IsKeyboardPresent || !DeviceStatus.IsKeyboardDeployed) && this.isSendMessageButtonOn)
            {
                this.isSendMessageButtonOn = false;
                this.CreateApplicationBar();
            }
        }

        private void UpdatePageLayout()
        {
            // In landscape, a locked pivot (keyboard shown) hides the status grid and pulls the
            // pivots up with negative top margins to gain room; unlocked, it uses the normal
            // margins.
            if (this.Orientation == PageOrientation.Landscape || 
                this.Orientation == PageOrientation.LandscapeLeft || 
                this.Orientation == PageOrientation.LandscapeRight)
            {
                if (this.ConversationPivot.IsLocked)
                {
                    this.StatusGrid.Visibility = Visibility.Collapsed;
                    this.MessagesPivot.Margin = new Thickness(0, -20, 0, 20);
                    this.ConversationPivot.Margin = new Thickness(0, -80, 0, 0);
                }
                else
                {
                    this.StatusGrid.Visibility = Visibility.Visible;
                    this.MessagesPivot.Margin = new Thickness(0, 12, 0, 0);
                    this.ConversationPivot.Margin = new Thickness(0, -7, 0, 0);
                }
            }
            else if (this.Orientation == PageOrientation.Portrait || 
                     this.Orientation == PageOrientation.PortraitDown || 
                     this.Orientation == PageOrientation.PortraitUp)
            {
                this.StatusGrid.Visibility = Visibility.Visible;
                this.MessagesPivot.Margin = new Thickness(0, 12, 0, 72);
                this.ConversationPivot.Margin = new Thickness(0, -7, 0, 0);
            }

            // The top margin is the negated transform; for example, a transform of 100 gives a top
            // margin of -100.
            this.Margin = new Thickness(0, -this.RootFrameTransform, 0, 0);

            var chatViewModel = this.ChatView.DataContext as ChatViewModelBase;
            if (chatViewModel != null)
            {
                chatViewModel.IsLandscape = PageLayoutUtils.IsLandscapeMode(this);
            }
        }

        /// <summary>
        /// Initializes the view.
        /// </summary>
        private void Initialize()
        {
            string valueAsString;
            
            // Query parameters are checked in a fixed order: new conversation, adding to an
            // existing conversation, then plain conversation id.
            if (this.NavigationContext.QueryString.TryGetValue(Cyvotra.Resources.LocationStrings.PARAMETER_NEW_CONVERSATION, out valueAsString))
            {
                // Participant ids are comma-separated, and empty entries are dropped; for example,
                // "a,,b" gives ["a","b"].
                var valuesAsArray = valueAsString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                string fromOneToOneContactId;
                // The presence of a one-to-one contact id picks the creation kind passed to the
                // factory.
                if (this.NavigationContext.QueryString.TryGetValue(Cyvotra.Resources.LocationStrings.PARAMETER_FROM_ONE_TO_ONE_CONTACT_ID, out fromOneToOneContactId))
                {
                    this.groupConversationViewModel = App.ViewModelLocator.GroupConversationViewModelFactory.CreateViewModelForNewConversation(
                        GroupConversationViewModelCreationKind.NewFromOneToOneContactId,
                        valuesAsArray,
                        fromOneToOneContactId);

                    this.NavigationContext.QueryString.Remove(Cyvotra.Resources.LocationStrings.PARAMETER_FROM_ONE_TO_ONE_CONTACT_ID);
                }
                else
                {
                    this.groupConversationViewModel = App.ViewModelLocator.GroupConversationViewModelFactory.CreateViewModelForNewConversation(
                        GroupConversationViewModelCreationKind.NewFromParticipantList,
                        valuesAsArray);
                }

                // Replacing the creation parameters with PARAMETER_ID means a later OnNavigatedTo
                // on this page instance takes the third branch and reopens the same conversation
                // instead of creating another.
                this.NavigationContext.QueryString.Remove(Cyvotra.Resources.LocationStrings.PARAMETER_NEW_CONVERSATION);
                this.NavigationContext.QueryString.Add(Cyvotra.Resources.LocationStrings.PARAMETER_ID, this.groupConversationViewModel.ConversationOid.ToString());
            }
            else if (this.NavigationContext.QueryString.TryGetValue(Cyvotra.Resources.LocationStrings.PARAMETER_ADD_TO_EXISTING_CONVERSATION_ID, out valueAsString))
            {
                this.RemoveBackEntryIfNavigatedFrom(Cyvotra.Resources.LocationStrings.VIEW_GROUP_CONVERSATION);

                string newParticipants;
                this.NavigationContext.QueryString.TryGetValue(Cyvotra.Resources.LocationStrings.PARAMETER_ADD_PARTICIPANTS, out newParticipants);
                // The ids of the members to add use the same comma-separated format as a new
                // conversation's list.
                var newMemberIdsArray = newParticipants.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // uint.Parse throws FormatException for non-numeric text and OverflowException for
                // values outside the uint range.
                var newConversationOid = uint.Parse(valueAsString);
                this.groupConversationViewModel = App.ViewModelLocator.GroupConversationViewModelFactory.CreateViewModelForExistingConversation(
                    GroupConversationViewModelCreationKind.ExistingWithNewParticipants,
                    newMemberIdsArray,
                    newConversationOid);

                // As in the first branch, the query string is rewritten to a plain PARAMETER_ID so
                // revisiting the page does not add the participants again.
                this.NavigationContext.QueryString.Remove(Cyvotra.Resources.LocationStrings.PARAMETER_ADD_TO_EXISTING_CONVERSATION_ID);
                this.NavigationContext.QueryString.Remove(Cyvotra.Resources.LocationStrings.PARAMETER_ADD_PARTICIPANTS);
                this.NavigationContext.QueryString.Add(Cyvotra.Resources.LocationStrings.PARAMETER_ID, newConversationOid.ToString());
            }
            else if (this.NavigationContext.QueryString.TryGetValue(Cyvotra.Resources.LocationStrings.PARAMETER_ID, out valueAsString))
            {
                this.groupConversationViewModel = App.ViewModelLocator.GroupConversationViewModelFactory.CreateViewModelForExistingConversation(
                    GroupConversationViewModelCreationKind.Existing,
                    null,
                    uint.Parse(valueAsString));
            }
            else
            {
                throw new ArgumentException("The conversationId was not passed to the Group Conversation Page");
            }

            // Assigns only when the view model differs, so an equal one already in DataContext is
            // not set again.
            if (this.DataContext == null || !this.DataContext.Equals(this.groupConversationViewModel))
            {
                this.DataContext = this.groupConversationViewModel;
            }

            // The page starts with the topic/add/leave bar; UpdateSendButton switches to the send
            // bar when a keyboard appears.
            this.CreateApplicationBar();

            DispatcherHelper.BeginInvoke(() =>
            {
                this.InitializeChatControl();
                this.BeginListenForSIPChanged();
            });
        }

        private void InitializeChatControl()
        {
            // These handlers are added on every call and removed in DeinitializeChatControl, which
            // OnNavigatedFrom runs, so each visit adds one set and removes one.
            this.ChatView.MessageTextBoxGotFocus += this.ChatControl_MessageTextBoxGotFocus;
            this.ChatView.MessageTextBoxLostFocus += this.ChatControl_MessageTextBoxLostFocus;
            this.ChatView.CanSendMessageChanged += this.EnableOrDisableSendButton;

            // The one-time chat setup is skipped when the control reports it is already
            // initialized.
            if (!this.ChatView.IsChatControlInitialized)
            {
                this.ChatView.InitializeChatControl();

                this.groupConversationViewModel.MessagesViewModel.IsChatBoxVisible = true;

                var chatViewModel = this.ChatView.DataContext as ChatViewModelBase;
                if (chatViewModel != null)
                {
                    chatViewModel.IsLandscape = PageLayoutUtils.IsLandscapeMode(this);
                }
            }

            // Messages are marked read and the subscription started on every call; OnNavigatedFrom
            // stops the subscription.
            if (this.groupConversationViewModel != null)
            {
                this.groupConversationViewModel.MessagesViewModel.ShouldSetMessagesToRead = true;
                this.groupConversationViewModel.MessagesViewModel.StartSubscribingToMessages();
            }
        }

        private void DeinitializeChatControl()
        {
            this.ChatView.MessageTextBoxGotFocus -= this.ChatControl_MessageTextBoxGotFocus;
            this.ChatView.MessageTextBoxLostFocus -= this.ChatControl_MessageTextBoxLostFocus;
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

        private void SetSIPVisibility(object sender, bool isVisibile)
        {
            // Only a ChatControl sender changes state; while the emoticon picker is open the flag
            // is updated but the application bar is left as it is.
            var chatControl = sender as ChatControl;
            if (chatControl != null)
            {
                this.isSipOn = isVisibile;
                chatControl.IsSIPVisible = isVisibile;
                if (!chatControl.IsEmoteiconPickerOn)
                {
                    this.UpdateSendButton();
                }
            }
        }

        private void EnableOrDisableSendButton(object sender, EventArgs e)
        {
            // The send button stays null until CreateChatApplicationBar first creates it.
            if (this.SendMessageButton == null)
            {
                return;
            }

            this.SendMessageButton.IsEnabled = this.ChatView.CanSendMessage;
        }

        private void ShowParticipants()
        {
            // Participants are loaded only when their pivot item loads (see OnLoadedPivotItem),
            // not during Initialize.
            var groupConversationViewModel = (GroupConversationViewModel)this.DataContext;

            this.ParticipantPivotItem.DataContext = groupConversationViewModel.ParticipantsViewModel;
            this.ParticipantListBox.ItemsSource = groupConversationViewModel.ParticipantsViewModel.Participants;
            groupConversationViewModel.ParticipantsViewModel.LoadParticipants();
        }

        private void OnLeaveConversationClick(object sender, EventArgs e)
        {
            ((GroupConversationViewModel)this.DataContext).Leave();
            // Leaves the conversation through the view model, then returns to the previous page.
            this.NavigationService.GoBack();
        }

        private void OnAddParticipantsClick(object sender, EventArgs e)
        {
            var query = new Dictionary<string, string>();

            IList<string> ids = this.groupConversationViewModel.ParticipantsViewModel.GetParticipantsIds();
            // Current participant ids are joined with commas for the contact selection page; for
            // example, ["1","2"] becomes "1,2".
            query.Add(Cyvotra.Resources.LocationStrings.PARAMETER_SELECTED_CONTACT_IDS, string.Join(",", ids));
            query.Add(Cyvotra.Resources.LocationStrings.PARAMETER_ADD_TO_EXISTING_CONVERSATION_ID, this.groupConversationViewModel.ConversationOid.ToString());

            NavigationHelper.Navigate(Cyvotra.Resources.LocationStrings.VIEW_CONTACTSELECTION, query);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.UInt32.ToString", Justification = "Internal string")]
        private void SetTopicButton_Clicked(object sender, EventArgs e)
        {
            NavigationHelper.Navigate(Cyvotra.Resources.LocationStrings.VIEW_SET_TOPIC, Cyvotra.Resources.LocationStrings.PARAMETER_ID, ((GroupConversationViewModel)this.DataContext).ConversationOid.ToString());
        }

        private void OnLoadedPivotItem(object sender, PivotItemEventArgs e)
        {
            if (e.Item == this.ParticipantPivotItem)
            {
                this.ShowParticipants();
            }
        }

        private void ParticipantListItem_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var listBoxItem = sender as FrameworkElement;
            // Only participants that are authorized, or that CanAddParticipant allows, open a
            // one-to-one conversation on tap.
            var participantViewModel = (ParticipantViewModel)listBoxItem.DataContext;
            if (participantViewModel != null)
            {
                if (participantViewModel.IsAuthorized || participantViewModel.CanAddParticipant)
                {
                    NavigationHelper.Navigate(LocationStrings.VIEW_CONVERSATION, LocationStrings.PARAMETER_ID, participantViewModel.ParticipantId);
                }
            }
        }

        private void CreateChatApplicationBar()
        {
            // The send button is created once and reused; the menu items are cleared, so the leave
            // item is hidden while a keyboard is up.
            this.ApplicationBar.Buttons.Clear();

            if (this.SendMessageButton == null)
            {
                this.SendMessageButton = ApplicationBarHelper.CreateIconButton("/Images/btn_send_im.png", Cyvotra.Resources.LocalizedStrings.ApplicationBarButton_SendMessage);
                this.SendMessageButton.Click += (sender, e) => { this.ChatView.SendMessage(); };
            }

            this.ApplicationBar.Buttons.Add(this.SendMessageButton);
            // The button's enabled state is copied only once the chat control is set up; after
            // that, CanSendMessageChanged keeps it current through EnableOrDisableSendButton.
            if (this.ChatView.IsChatControlInitialized)
            {
                this.SendMessageButton.IsEnabled = this.ChatView.CanSendMessage;
            }

            this.ApplicationBar.MenuItems.Clear();
        }

        private void CreateApplicationBar()
        {
            this.ApplicationBar.Buttons.Clear();
            // The set-topic button is created once and reused, but the add button and the leave
            // menu item are new objects with new handlers on every rebuild.
            if (this.SetTopicButton == null)
            {
                this.SetTopicButton = ApplicationBarHelper.CreateIconButton("/Images/btn_edit.png", LocalizedStrings.ApplicationBarButton_SetTopic);
                this.SetTopicButton.Click += this.SetTopicButton_Clicked;
            }

            this.ApplicationBar.Buttons.Add(this.SetTopicButton);

            var addParticipantsAction = new ApplicationBarIconButton()
            {
                IconUri = new Uri("/Images/btn_add.png", UriKind.Relative),
                Text = LocalizedStrings.ApplicationBarButton_AddPeople
            };

            addParticipantsAction.Click += this.OnAddParticipantsClick;

            this.ApplicationBar.Buttons.Add(addParticipantsAction);
            this.ApplicationBar.MenuItems.Clear();
            this.LeaveButton = new Cyvotra.Controls.ElroTolicationBarMenuItem()
            {
                Text = LocalizedStrings.ApplicationBarMenuItem_LeaveConversation
            };

            this.LeaveButton.Click += this.OnLeaveConversationClick;

            this.ApplicationBar.MenuItems.Add(this.LeaveButton);
        }

        private void OnPivotSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.groupConversationViewModel == null)
            {
                return;
            }

            // Incoming messages are marked read only while the first pivot item (index 0) is
            // selected.
            this.groupConversationViewModel.MessagesViewModel.ShouldSetMessagesToRead = this.ConversationPivot.SelectedIndex == 0;
        }

        private void PhoneApplicationPage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            this.UpdateOrientationStates();
            this.UpdatePageLayout();
        }

        private void OnApplicationBarStateChanged(object sender, ApplicationBarStateChangedEventArgs e)
        {
            ApplicationBar applicationBar = sender as ApplicationBar;

            // While the keyboard counts as shown, opacity is forced to the full value whatever the
            // menu state.
            if (this.isSipOn)
            {
                this.UpdateApplicationBarOpacity();
                return;
            }

            PageLayoutUtils.SetApplicationBarOpacity(applicationBar, e.IsMenuVisible);
        }

        private void UpdateApplicationBarOpacity()
        {
            if (this.ApplicationBar == null)
            {
                return;
            }

            // Full opacity with the keyboard shown, three-quarters otherwise.
            this.ApplicationBar.Opacity = this.isSipOn ? GlobalStrings.FullOpacityForApplicationBar : GlobalStrings.ThreeFourthsOpacityForApplicationBar;
        }

        private void UpdateOrientationStates()
        {
            // Landscape hides the system tray and enters LandscapeState, then a side-specific
            // state for LandscapeLeft or LandscapeRight; plain Landscape gets no side state.
            if (this.Orientation == PageOrientation.Landscape ||
                this.Orientation == PageOrientation.LandscapeLeft ||
                this.Orientation == PageOrientation.LandscapeRight)
            {
                SystemTray.IsVisible = false;
                VisualStateManager.GoToState(this, this.LandscapeState.Name, true);

                if (this.Orientation == PageOrientation.LandscapeRight)
                {
                    VisualStateManager.GoToState(this, this.LandscapeRight.Name, true);
                }
                else if (this.Orientation == PageOrientation.LandscapeLeft)
                {
                    VisualStateManager.GoToState(this, this.LandscapeLeft.Name, true);
                }
            }
            else
            {
                // Every other orientation shows the tray and enters both PortraitState and
                // NoLandscape.
                SystemTray.IsVisible = true;
                VisualStateManager.GoToState(this, this.PortraitState.Name, true);
                VisualStateManager.GoToState(this, this.NoLandscape.Name, true);
            }
        }
    }
}
