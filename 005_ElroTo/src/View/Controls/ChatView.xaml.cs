/*
 * Hosts a chat input control that is created on demand, placed as this view's content, and wired
 * to the data context by string-path bindings. InitializeChatControl creates the control, binds
 * its properties, forwards its three events through this view's own events, and subscribes to
 * navigation-away notifications. DeinitializeChatControl undoes these steps and drops the control.
 * Both the navigation notice and a ringing call state close the control's emoticon picker. Members
 * that touch the control check for null, so they do nothing while it is absent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;
using Cyvotra.Common;
using Cyvotra.Common.Events;
using Cyvotra.Controls;
using Cyvotra.Resources;

namespace Cyvotra.View
{
    public partial class ChatView : UserControl
    {
        /// <summary>
        /// Initialized with empty handlers so the forwarding methods can raise these events without
        /// a null check, even when nothing has subscribed.
        /// </summary>
        public event EventHandler<EventArgs> CanSendMessageChanged = (a, b) => { };
        public event RoutedEventHandler MessageTextBoxGotFocus = (a, b) => { };
        public event RoutedEventHandler MessageTextBoxLostFocus = (a, b) => { };

        public ChatView()
        {
            InitializeComponent();
        }

        public bool CanSendMessage
        {
            get
            {
                // False while the control is absent, otherwise whatever the control reports.
                return ChatControl != null && ChatControl.CanSendMessage;
            }
        }
        
        public bool IsChatControlInitialized
        {
            get
            {
                return ChatControl != null;
            }
        }

        internal ChatControl ChatControl { get; private set; }

        public void InitializeChatControl()
        {
            // Guards against building a second control and subscribing the same handlers twice on
            // repeated calls.
            if (ChatControl == null)
            {
                ChatControl = new ChatControl { Hint = LocalizedStrings.ContactsPageIMTextBoxWatermark };
                Content = ChatControl;
                CreateChatControlBindings();
                SubscribeToChatControlEvents();
                // The subscription is keyed to this view and is removed again in
                // DeinitializeChatControl.
                EventAggregator.Subscribe<NavigatedFromEvent, NavigationEventArgs>(this, this.NavigatingFromEventAction);
            }
        }

        public void DeinitializeChatControl()
        {
            // Unsubscribing and clearing bindings must run before ChatControl is set to null,
            // because both helpers return early once it is null.
            this.EventAggregator.Unsubscribe<NavigatedFromEvent, NavigationEventArgs>(this.NavigatingFromEventAction);
            UnsubscribeToChatControlEvents();
            RemoveChatControlBindings();
            ChatControl = null;
            Content = null;
        }

        public void SendMessage()
        {
            if (ChatControl != null)
            {
                ChatControl.SendMessage();
            }
        }

        public void RefreshDataContext()
        {
            // Acts only when the control has no data context: it copies this view's context and
            // reapplies the bindings, whose paths such as IsChatBoxVisible and BoundMessages
            // resolve against that context.
            if (ChatControl != null && ChatControl.DataContext == null)
            {
                ChatControl.DataContext = this.DataContext;
                CreateChatControlBindings();
            }
        }

        private void NavigatingFromEventAction(NavigationEventArgs navigationEventArgs)
        {
            CloseEmoteiconPicker();
        }

        private void CloseEmoteiconPicker()
        {
            if (ChatControl != null)
            {
                ChatControl.CloseEmoteiconPicker();
            }
        }

        private IEventAggregator EventAggregator
        {
            // Resolved through the app-wide locator on every access.
            get { return App.ViewModelLocator.EventAggregator; }
        }

        public void CallVisualStateChanged(ViewModels.CallVisualState callVisualState)
        {
            if (callVisualState == ViewModels.CallVisualState.RingingAudio ||
                callVisualState == ViewModels.CallVisualState.RingingVideo)
            {
                // Only the two ringing states close the picker, and the close is queued through
                // DispatcherHelper rather than run inline; every other state is ignored.
                DispatcherHelper.BeginInvoke(this.CloseEmoteiconPicker);
            }
        }

        #region Event Handler delegation methods...

        private void ChatControlOnCanSendMessageChanged(object sender, EventArgs eventArgs)
        {
            // Re-raises with the original sender, so handlers see the ChatControl rather than this
            // view.
            this.CanSendMessageChanged(sender, eventArgs);
        }

        private void ChatControlOnMessageTextBoxGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            this.MessageTextBoxGotFocus(sender, routedEventArgs);
        }

        private void ChatControlOnMessageTextBoxLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            this.MessageTextBoxLostFocus(sender, routedEventArgs);
        }

        #endregion

        private void SubscribeToChatControlEvents()
        {
            if (ChatControl != null)
            {
                ChatControl.CanSendMessageChanged += this.ChatControlOnCanSendMessageChanged;
                ChatControl.MessageTextBoxGotFocus += this.ChatControlOnMessageTextBoxGotFocus;
                ChatControl.MessageTextBoxLostFocus += this.ChatControlOnMessageTextBoxLostFocus;
            }
        }

        private void UnsubscribeToChatControlEvents()
        {
            if (ChatControl != null)
            {
                ChatControl.CanSendMessageChanged -= this.ChatControlOnCanSendMessageChanged;
                ChatControl.MessageTextBoxGotFocus -= this.ChatControlOnMessageTextBoxGotFocus;
                ChatControl.MessageTextBoxLostFocus -= this.ChatControlOnMessageTextBoxLostFocus;
            }
        }

        /// <summary>
        /// The bindings name no source, so they resolve against the control's DataContext, which is
        /// inherited from this view or set by RefreshDataContext.
        /// </summary>
        private void CreateChatControlBindings()
        {
            if (ChatControl != null)
            {
                ChatControl.MessageItemTemplate = this.Resources["ChatMessageTemplate"] as DataTemplate;
                ChatControl.SetBinding(ChatControl.IsTextBoxVisibleProperty, new Binding("IsChatBoxVisible"));
                ChatControl.SetBinding(ChatControl.ItemsSourceProperty, new Binding("BoundMessages"));
                ChatControl.SetBinding(ChatControl.LoadMoreCommandProperty, new Binding("LoadMoreMessagesCommand"));
                ChatControl.SetBinding(ChatControl.SendCommandProperty, new Binding("SendNewMessageCommand"));
                ChatControl.SetBinding(ChatControl.IsSIPVisibleProperty, new Binding("IsSIPVisible"));
                ChatControl.SetBinding(ChatControl.IsLandscapeProperty, new Binding("IsLandscape"));
            }
        }

        /// <summary>
        /// Clears the same six properties that CreateChatControlBindings binds; MessageItemTemplate
        /// is left as it is.
        /// </summary>
        private void RemoveChatControlBindings()
        {
            if (ChatControl != null)
            {
                ChatControl.ClearValue(ChatControl.IsTextBoxVisibleProperty);
                ChatControl.ClearValue(ChatControl.ItemsSourceProperty);
                ChatControl.ClearValue(ChatControl.LoadMoreCommandProperty);
                ChatControl.ClearValue(ChatControl.SendCommandProperty);
                ChatControl.ClearValue(ChatControl.IsSIPVisibleProperty);
                ChatControl.ClearValue(ChatControl.IsLandscapeProperty);
            }
        }
    }
}
