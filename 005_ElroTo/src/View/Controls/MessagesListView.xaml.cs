using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Cyvotra.Common;
using Cyvotra.Resources;
using System;
using System.Globalization;
using System.Windows.Data;
using Cyvotra.ViewModels;

namespace Cyvotra.Controls
{
    public partial class MessagesListView
    {
        /// <summary>
        /// Identifies the ListVerticalOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty ListVerticalOffsetProperty =
            DependencyProperty.Register("ListVerticalOffset", typeof(double), typeof(MessagesListView),
            new PropertyMetadata(OnListVerticalOffsetChanged));

        /// <summary>
        /// Assigned once, on the first ScrollViewer Loaded; the binding that raises the offset
        /// callback is only set after this.
        /// </summary>
        private ScrollViewer viewer;

        private bool isScrollViewerLoaded;

        public double ListVerticalOffset
        {
            get { return (double)this.GetValue(ListVerticalOffsetProperty); }
            set { this.SetValue(ListVerticalOffsetProperty, value); }
        }

        public MessagesListView()
        {
            this.InitializeComponent();
            this.Loaded += this.MessagesListView_Loaded;
        }

        void MessagesListView_Loaded(object sender, RoutedEventArgs e)
        {
            // Items are shown only after a delayed UI-thread dispatch once the control has loaded,
            // taking the conversations from the current DataContext.
            DispatcherHelper.RunDelayedOnUIThread(
                () =>
                this.MessagesListBox.ItemsSource = (this.DataContext as MessagesListViewModel).Conversations);
        }

        private static void OnListVerticalOffsetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var view = obj as MessagesListView;
            if (view == null)
            {
                return;
            }

            // Runs on every change of the bound VerticalOffset, so each scroll step that reaches
            // the bottom asks for more conversations.
            if (IsAtEndOfScrollViever(view.viewer))
            {
                view.TryLoadMoreConversations();
            }
        }

        private void MessagesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // a patch is added because the method is for some reason called when the UI is already loaded
            // but the selected item is still null
            if(this.MessagesListBox.SelectedItem == null)
            {
                return;
            }

            // The direct cast requires every item to be a MessagesListItemViewModel. Setting
            // SelectedItem to null at the end re-enters this handler, which the null check ends.
            MessagesListItemViewModel conversation = (MessagesListItemViewModel)this.MessagesListBox.SelectedItem;

            if (conversation.Dialog)
            {
                // A dialog with no participants navigates nowhere, but the selection is still
                // cleared.
                if (conversation.Participants.Count != 0)
                {
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters.Add(LocationStrings.PARAMETER_ID, conversation.Participants.First());
                    // Invariant culture keeps the flag text the same on every device locale.
                    parameters.Add(LocationStrings.PARAMETER_NATIVE_CONTACT, conversation.IsFirstParticipantNativeContact().ToString(CultureInfo.InvariantCulture));
                    NavigationHelper.Navigate(LocationStrings.VIEW_CONVERSATION, parameters);
                }
            }
            else
            {
                NavigationHelper.Navigate(LocationStrings.VIEW_GROUP_CONVERSATION, LocationStrings.PARAMETER_ID, conversation.ConversationId.ToString());
            }

            // "clears" the selection in listbox
            this.MessagesListBox.SelectedItem = null;
        }

        /// <summary>
        /// The purpose of this method is to be able to create a binding on the vertical scroll offset. 
        /// I'm not happy about the ways I have to take to achieve this but unfortunately, I haven't found better approach.
        /// </summary>
        /// <param name="sender">The source of the event; this is a <see cref="T:System.Windows.Controls.ScrollViewer"/> object.</param>
        /// <param name="e">Event arguments for the routed event that occurred.</param>
        private void ScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // After the ItemTemplate has been successfully set, we grab a reference
            // to our ScrollViewer object, if it's available; we also attach an event
            // handler to the ScrollViewer ManipulationCompleted event, so we can
            // interact with it once the user stops scrolling vertically.
            if (!this.isScrollViewerLoaded)
            {
                // Loaded can fire more than once; the flag keeps the binding and handlers from
                // being attached twice.
                this.isScrollViewerLoaded = true;
                this.viewer = sender as ScrollViewer;
                VerifyArgument.IsNotNull(this.viewer, "viewer");
                Action loadedAction = () =>
                {
                    //Create a binding between our ListVerticalOffsetProperty DependencyProperty
                    //and the ScrollViewer's VerticalOffset.
                    Binding verticalBinding = new Binding { Source = this.viewer, Path = new PropertyPath("VerticalOffset"), Mode = BindingMode.OneWay };
                    this.SetBinding(ListVerticalOffsetProperty, verticalBinding);

                    //Attach an event handler for when the user completes scrolling.
                    if (this.viewer != null)
                    {
                        this.viewer.ManipulationCompleted += this.OnViewerOnManipulationCompleted;
                    }

                    if(this.MessagesListBox != null)
                    {
                        this.MessagesListBox.SelectionChanged += this.MessagesListBox_SelectionChanged;
                    }
                };

                // Deferred to a later UI-thread pass, so selection handling and end-of-list checks
                // only start once this action has run.
                DispatcherHelper.RunDelayedOnUIThread(loadedAction);
            }
        }
        
        /// <summary>
        /// Check if the user has hit the bottom of the list box. If so, load more conversations
        /// </summary>
        /// <param name="o">The object that triggered the event</param>
        /// <param name="args">The arguments for this event</param>
        private void OnViewerOnManipulationCompleted(object o, System.Windows.Input.ManipulationCompletedEventArgs args)
        {
            // At the bottom, pulling further does not change VerticalOffset, so the offset
            // callback stays silent. This check lets that gesture still load more.
            if (IsAtEndOfScrollViever(this.viewer))
            {
                this.TryLoadMoreConversations();
            }
        }

        /// <summary>
        /// Check if the user has hit the bottom of the list box.
        /// </summary>
        /// <param name="viewer">The viewer on which we will check if we are at the end.</param>
        /// <returns><value>true</value> if the user has reached the end of the list otherwise <value>false</value>.</returns>
        private static bool IsAtEndOfScrollViever(ScrollViewer viewer)
        {
            // Uses >= because at the bottom the offset equals ScrollableHeight. When the content
            // fits, both are 0, so this counts as the end.
            return viewer.VerticalOffset >= viewer.ScrollableHeight;
        }

        private void TryLoadMoreConversations()
        {
            var messagesListViewModel = this.DataContext as MessagesListViewModel;
            // Does nothing when the DataContext is not a MessagesListViewModel.
            if (messagesListViewModel != null)
            {
                messagesListViewModel.LoadMoreConversations();
            }
        }
    }
}
