namespace Cyvotra.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Cyvotra.Services;
    using Cyvotra.ViewModels;

    /// <summary>
    /// The keypad shown during a call: each key sends its DTMF tone in the call and shows the digits sent.
    /// Its data context is the page's <see cref="ConversationViewModel"/>.
    /// </summary>
    public partial class DialPad : UserControl
    {
        private static readonly DependencyProperty CallVisualStateProperty =
            DependencyProperty.Register("CallVisualState", typeof(CallVisualState), typeof(DialPad), new PropertyMetadata(CallVisualState.None, OnCallVisualStateChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="DialPad"/> class.
        /// </summary>
        public DialPad()
        {
            this.InitializeComponent();
            this.SetBinding(CallVisualStateProperty, new Binding("Call.CallVisualState"));
        }

        private static void OnCallVisualStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The digits shown are those sent in one call: the next call's keypad starts empty.
            if ((CallVisualState)e.NewValue == CallVisualState.None)
            {
                ((DialPad)d).DialedDigitsTextBlock.Text = string.Empty;
            }
        }

        private void OnDialPadButtonClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var conversationViewModel = this.DataContext as ConversationViewModel;
            if (button == null || button.Tag == null || conversationViewModel == null)
            {
                return;
            }

            var tone = (DtmfTone)Enum.Parse(typeof(DtmfTone), button.Tag.ToString(), true);
            conversationViewModel.Call.SendDtmf.Execute(tone);
            this.DialedDigitsTextBlock.Text += button.Content;
        }
    }
}
