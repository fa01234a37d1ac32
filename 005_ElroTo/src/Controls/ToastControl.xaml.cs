/*
 * Shows queued text messages one at a time as animated toasts. HandleNewMessage queues a message
 * and starts the cycle if it is idle. Each timer tick plays AnimateOff, and when that finishes,
 * the next message is popped and AnimateOn plays. When the queue is empty, the timer stops. A tap
 * hides the toast, clears the queue and runs the optional ToastTap command.
 */
namespace Cyvotra.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Common;
    using ViewModels;

    public partial class ToastControl
    {
        public static readonly DependencyProperty ToastTapProperty = DependencyProperty.Register(
          "ToastTap",
          typeof(ICommand),
          typeof(ToastControl),
          new PropertyMetadata(null));

        private readonly DispatcherTimer toastPresentationTimer;

        private readonly ToastControlViewModel toastViewModel;

        public ToastControl()
        {
            InitializeComponent();

            // In the design tool, the view model, timer and handlers are left unset.
            if (!DesignerProperties.IsInDesignTool)
            {
                this.toastViewModel = App.ViewModelLocator.ToastControlViewModel;
                // Drops any messages left in the view model taken from the locator, so the control
                // starts with an empty queue.
                this.toastViewModel.ClearMessages();
                this.toastPresentationTimer = new DispatcherTimer();
                this.toastPresentationTimer.Interval = TimeSpan.FromSeconds(Constants.ToastNotificationDurationInSeconds);
                this.toastPresentationTimer.Tick += this.OnHideToastTick;
                this.AnimateOff.Completed += this.OnAnimateOffCompleted;
                this.MouseLeftButtonUp += this.OnMouseLeftButtonUp;
            }
        }

        public ICommand ToastTap
        {
            get { return (ICommand)this.GetValue(ToastTapProperty); }
            set { this.SetValue(ToastTapProperty, value); }
        }

        public void HandleNewMessage(TextMessageViewModel newMessage)
        {
            this.toastViewModel.PushMessage(newMessage);
            this.StartShowingToastMessages();
        }

        public void ClearNotifications()
        {
            this.toastPresentationTimer.Stop();
            this.toastViewModel.ClearMessages();
            this.AnimateOff.Begin();
        }

        private void StartShowingToastMessages()
        {
            // A running timer means the cycle is already active; the new message waits in the
            // queue until a later AnimateOff completes.
            if (this.toastPresentationTimer.IsEnabled)
            {
                return;
            }

            // An empty queue leaves the timer stopped, so the next HandleNewMessage can start the
            // cycle again.
            if (this.toastViewModel.Count > 0)
            {
                this.ShowNextToastMessage();
                this.toastPresentationTimer.Start();
            }
        }

        private void ShowNextToastMessage()
        {
            if (this.toastViewModel.Count > 0)
            {
                this.ToastTextBox.TextMessageViewModel = this.toastViewModel.PopMessage();
                this.AnimateOn.Begin();
            }
            else
            {
                // Stopping the timer here ends the cycle. This is what lets
                // StartShowingToastMessages begin a new one later.
                this.toastPresentationTimer.Stop();
            }
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // ClearNotifications leaves the queue empty, so when its AnimateOff completes,
            // ShowNextToastMessage only stops the timer.
            this.LayoutRoot.Visibility = Visibility.Collapsed;
            this.ClearNotifications();

            if (this.ToastTap != null)
            {
                this.ToastTap.Execute(null);
            }
        }

        private void OnHideToastTick(object sender, EventArgs e)
        {
            // Each tick hides the current toast; the next one is shown only once the hide
            // animation completes.
            this.AnimateOff.Begin();
        }

        private void OnAnimateOffCompleted(object sender, EventArgs e)
        {
            // Chains the hide animation to showing the next queued message, or to stopping the
            // timer if there is none.
            this.ShowNextToastMessage();
        }
    }
}
