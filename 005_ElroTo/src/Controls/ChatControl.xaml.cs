namespace Cyvotra.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// The chat: the list of messages, the text box the user types in, and the send button; with a small
    /// emoticon picker and the "load more" button for older messages.
    /// </summary>
    public partial class ChatControl : UserControl
    {
        /// <summary>
        /// Identifies the IsTextBoxVisible dependency property.
        /// </summary>
        public static readonly DependencyProperty IsTextBoxVisibleProperty =
            DependencyProperty.Register("IsTextBoxVisible", typeof(bool), typeof(ChatControl), new PropertyMetadata(true, OnIsTextBoxVisibleChanged));

        /// <summary>
        /// Identifies the ItemsSource dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ChatControl), new PropertyMetadata(null, OnItemsSourceChanged));

        /// <summary>
        /// Identifies the LoadMoreCommand dependency property.
        /// </summary>
        public static readonly DependencyProperty LoadMoreCommandProperty =
            DependencyProperty.Register("LoadMoreCommand", typeof(ICommand), typeof(ChatControl), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the SendCommand dependency property.
        /// </summary>
        public static readonly DependencyProperty SendCommandProperty =
            DependencyProperty.Register("SendCommand", typeof(ICommand), typeof(ChatControl), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the IsSIPVisible dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSIPVisibleProperty =
            DependencyProperty.Register("IsSIPVisible", typeof(bool), typeof(ChatControl), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the IsLandscape dependency property.
        /// </summary>
        public static readonly DependencyProperty IsLandscapeProperty =
            DependencyProperty.Register("IsLandscape", typeof(bool), typeof(ChatControl), new PropertyMetadata(false, OnIsLandscapeChanged));

        private bool canSendMessage;
        private bool isMessageTextBoxFocused;
        private string hint = string.Empty;
        private DataTemplate messageItemTemplate;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChatControl"/> class.
        /// </summary>
        public ChatControl()
        {
            // UpdateHint touches the named elements, so it must run after InitializeComponent.
            this.InitializeComponent();
            this.UpdateHint();
        }

        /// <summary>
        /// Raised when <see cref="CanSendMessage"/> changes.
        /// </summary>
        public event EventHandler<EventArgs> CanSendMessageChanged = (_, __) => { };

        /// <summary>
        /// Raised, with this control as sender, when the text box gets the focus (the keyboard opens).
        /// </summary>
        public event RoutedEventHandler MessageTextBoxGotFocus = (_, __) => { };

        /// <summary>
        /// Raised, with this control as sender, when the text box loses the focus (the keyboard closes).
        /// </summary>
        public event RoutedEventHandler MessageTextBoxLostFocus = (_, __) => { };

        /// <summary>
        /// Gets or sets a value indicating whether the text box and the send button are shown.
        /// </summary>
        public bool IsTextBoxVisible
        {
            get { return (bool)this.GetValue(IsTextBoxVisibleProperty); }
            set { this.SetValue(IsTextBoxVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the messages.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that loads older messages.
        /// </summary>
        public ICommand LoadMoreCommand
        {
            get { return (ICommand)this.GetValue(LoadMoreCommandProperty); }
            set { this.SetValue(LoadMoreCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that sends the typed text (its parameter).
        /// </summary>
        public ICommand SendCommand
        {
            get { return (ICommand)this.GetValue(SendCommandProperty); }
            set { this.SetValue(SendCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the keyboard is open.
        /// </summary>
        public bool IsSIPVisible
        {
            get { return (bool)this.GetValue(IsSIPVisibleProperty); }
            set { this.SetValue(IsSIPVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the page is in landscape.
        /// </summary>
        public bool IsLandscape
        {
            get { return (bool)this.GetValue(IsLandscapeProperty); }
            set { this.SetValue(IsLandscapeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hint shown in the empty text box.
        /// </summary>
        public string Hint
        {
            get
            {
                return this.hint;
            }

            set
            {
                // Null becomes empty, so the hint text block never gets null.
                this.hint = value ?? string.Empty;
                this.UpdateHint();
            }
        }

        /// <summary>
        /// Gets or sets the template of a message.
        /// </summary>
        public DataTemplate MessageItemTemplate
        {
            get
            {
                return this.messageItemTemplate;
            }

            set
            {
                this.messageItemTemplate = value;
                // Sets the list box's template directly. This is not a dependency property, so a
                // binding cannot set it.
                this.MessagesListBox.ItemTemplate = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is text to send.
        /// </summary>
        public bool CanSendMessage
        {
            get { return this.canSendMessage; }
        }

        /// <summary>
        /// Gets a value indicating whether the emoticon picker is open.
        /// </summary>
        public bool IsEmoteiconPickerOn
        {
            get { return this.EmoteiconPicker.Visibility == Visibility.Visible; }
        }

        /// <summary>
        /// Sends the typed text and empties the text box.
        /// </summary>
        public void SendMessage()
        {
            // Stops here, before the command is asked, when the text is empty or only spaces, or
            // when the text box is hidden.
            if (!this.CanSendMessage)
            {
                return;
            }

            // The text is taken before the box is cleared. The box is cleared even when the
            // command is missing or refuses, so that text is dropped.
            string text = this.MessageTextBox.Text;
            ICommand command = this.SendCommand;
            if (command != null && command.CanExecute(text))
            {
                command.Execute(text);
            }

            this.MessageTextBox.Text = string.Empty;
            // Both are updated here so the send button and hint match the empty box when this
            // returns.
            this.UpdateCanSendMessage();
            this.UpdateHint();
        }

        /// <summary>
        /// Closes the emoticon picker.
        /// </summary>
        public void CloseEmoteiconPicker()
        {
            this.EmoteiconPicker.Visibility = Visibility.Collapsed;
        }

        private static void OnIsTextBoxVisibleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (ChatControl)sender;
            control.InputGrid.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
            // Hiding the input also closes the picker. CanSendMessage is recomputed because it
            // depends on this visibility.
            if (!(bool)e.NewValue)
            {
                control.CloseEmoteiconPicker();
            }

            control.UpdateCanSendMessage();
        }

        private static void OnItemsSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (ChatControl)sender;

            var oldCollection = e.OldValue as INotifyCollectionChanged;
            if (oldCollection != null)
            {
                // The old collection is unhooked so its later changes no longer reach this
                // control.
                oldCollection.CollectionChanged -= control.OnMessagesChanged;
            }

            var newCollection = e.NewValue as INotifyCollectionChanged;
            if (newCollection != null)
            {
                newCollection.CollectionChanged += control.OnMessagesChanged;
            }

            // Scrolls once for the new list. Only an IList can be scrolled; other sources are
            // shown but never scrolled.
            control.MessagesListBox.ItemsSource = (IEnumerable)e.NewValue;
            control.ScrollToLastMessage();
        }

        private static void OnIsLandscapeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (ChatControl)sender;
            VisualStateManager.GoToState(control, (bool)e.NewValue ? control.LandscapeState.Name : control.PortraitState.Name, false);
        }

        private void OnMessagesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var messages = sender as IList;
            // Only an add at the end scrolls. With 10 items after the add, index 9 scrolls, while
            // older messages inserted at 0 keep the current position.
            if (e.Action == NotifyCollectionChangedAction.Add && messages != null && e.NewStartingIndex == messages.Count - 1)
            {
                this.ScrollToLastMessage();
            }
        }

        private void ScrollToLastMessage()
        {
            var messages = this.ItemsSource as IList;
            if (messages != null && messages.Count > 0)
            {
                this.MessagesListBox.ScrollIntoView(messages[messages.Count - 1]);
            }
        }

        private void UpdateCanSendMessage()
        {
            string text = this.MessageTextBox.Text;
            // The IsNullOrEmpty test keeps Trim from running on null. Text of only spaces cannot
            // be sent.
            bool canSend = this.IsTextBoxVisible && !string.IsNullOrEmpty(text) && text.Trim().Length > 0;
            this.SendButton.IsEnabled = canSend;

            // The button is set every time, but the event fires only on a real change. It starts
            // with an empty handler, so no null check is needed.
            if (this.canSendMessage != canSend)
            {
                this.canSendMessage = canSend;
                this.CanSendMessageChanged(this, EventArgs.Empty);
            }
        }

        private void UpdateHint()
        {
            this.HintTextBlock.Text = this.hint;
            // The hint shows only when the box is empty and unfocused, so it disappears as soon as
            // the box gets the focus.
            this.HintTextBlock.Visibility = !this.isMessageTextBoxFocused && string.IsNullOrEmpty(this.MessageTextBox.Text)
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        private void MessageTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.UpdateCanSendMessage();
            this.UpdateHint();
        }

        private void MessageTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.isMessageTextBoxFocused = true;
            this.UpdateHint();
            // Forwarded with this control as sender, not the text box.
            this.MessageTextBoxGotFocus(this, e);
        }

        private void MessageTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            this.isMessageTextBoxFocused = false;
            this.UpdateHint();
            this.MessageTextBoxLostFocus(this, e);
        }

        private void SendButton_Click(object sender, RoutedEventArgs e)
        {
            this.SendMessage();
        }

        private void LoadMoreButton_Click(object sender, RoutedEventArgs e)
        {
            ICommand command = this.LoadMoreCommand;
            // Loading more always passes a null parameter.
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private void EmoteiconButton_Click(object sender, RoutedEventArgs e)
        {
            // The same button opens and closes the picker.
            this.EmoteiconPicker.Visibility = this.IsEmoteiconPickerOn ? Visibility.Collapsed : Visibility.Visible;
        }

        private void Emoteicon_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                // The button's content is appended as text, and the caret moves to the end so
                // typing continues after it. The picker closes after each pick.
                this.MessageTextBox.Text = this.MessageTextBox.Text + button.Content;
                this.MessageTextBox.SelectionStart = this.MessageTextBox.Text.Length;
            }

            this.CloseEmoteiconPicker();
        }
    }
}
