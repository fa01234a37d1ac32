/*
 * Hosts a conversation's chat and profile pages, plus an optional call page, in a collapsible
 * pivot. The constructor creates all three views and pivot items once and adds chat, then profile.
 * The call item stays out of Items until AddCallPivot adds it. A view becomes its item's content
 * only when OnLoadedPivotItem sees that item load, and the chat control is initialized only once
 * the chat item is selected. The profile header and chat view bind by path to ProfileViewModel and
 * MessagesViewModel on the data context, which OneToOneConversationViewModel exposes.
 */
namespace Cyvotra.View
{
    using System;
    using System.ComponentModel;

    using Microsoft.Phone.Controls;

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using Cyvotra.Resources;
    using Cyvotra.ViewModels;
    using Cyvotra.Controls;

    public sealed class ConversationCollapsiblePivot : CollapsiblePivot
    {
        #region Static Fields

        /// <summary>
        /// Shared by every instance: the pivot and the chat and profile items use this one brush
        /// for their foreground, while the call item keeps its default foreground.
        /// </summary>
        static Brush cyvotraPivotHeaderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0xAF, 0xF0));
        static Thickness profilePivotMargin = new Thickness(0, 2, 12, 0);
        static Thickness chatPivotPortraitMargin = new Thickness(0, 12, 0, 72);
        static Thickness chatPivotLandscapeMargin = new Thickness(0, 12, 0, 0);

        #endregion

        #region Fields

        PivotItem profilePivotItem;

        PivotItem chatPivotItem;

        /// <summary>
        /// Created with the pivot but only in Items between AddCallPivot and RemoveCallPivot, so it
        /// and callView survive removal and are reused on the next add.
        /// </summary>
        PivotItem callPivotItem;

        ChatView chatView;

        ProfileView profileView;

        CallView callView;

        #endregion

        #region Constructors and Destructors

        public ConversationCollapsiblePivot()
        {
            this.Foreground = cyvotraPivotHeaderBrush;

            this.profileView = new ProfileView();
            this.chatView = new ChatView();
            this.callView = new CallView();

            this.profilePivotItem = new PivotItem { Foreground = cyvotraPivotHeaderBrush, Margin = profilePivotMargin };
            // Resolved against the pivot's data context, so the header follows
            // ProfileViewModel.Header of whatever view model is assigned.
            this.profilePivotItem.SetBinding(PivotItem.HeaderProperty, new Binding("ProfileViewModel.Header"));

            this.chatPivotItem = new PivotItem { Foreground = cyvotraPivotHeaderBrush, Header = LocalizedStrings.ChatMessages, Margin = chatPivotPortraitMargin };
            this.callPivotItem = new PivotItem { Header = LocalizedStrings.ConversationPageLivePivotHeader };

            // Add order fixes the indexes: chat at 0, profile at 1. The checks below throw if any
            // item sits ahead of them.
            this.Items.Add(this.chatPivotItem);
            this.Items.Add(this.profilePivotItem);

            if (this.Items[0] != this.chatPivotItem)
            {
                throw new InvalidOperationException(
                    "ChatPivotItem should ALWAYS be added first, to match the ConversationPivotKind enumeration");
            }

            if (this.Items[1] != this.profilePivotItem)
            {
                throw new InvalidOperationException(
                    "ProfilePivotItem should ALWAYS be added secondly, to match the ConversationPivotKind enumeration");
            }
        }

        #endregion

        #region Properties

        public bool HasCallPivot
        {
            get
            {
                return this.Items.Contains(this.callPivotItem);
            }
        }

        internal PivotItem ChatPivotItem
        {
            get { return this.chatPivotItem; }
        }
        internal PivotItem ProfilePivotItem
        {
            get { return this.profilePivotItem; }
        }
        internal PivotItem CallPivotItem
        {
            get { return this.callPivotItem; }
        }

        internal ChatView ChatView
        {
            get { return this.chatView; }
        }

        internal ProfileView ProfileView
        {
            get { return this.profileView; }
        }
        internal CallView CallView
        {
            get { return this.callView; }
        }
        #endregion

        public void UpdateOrientationState(PageOrientation orientation)
        {
            // Masked test, so LandscapeLeft and LandscapeRight, which both carry the Landscape
            // bit, get the landscape margin; every other value gets the portrait one.
            if ((orientation & PageOrientation.Landscape) == PageOrientation.Landscape)
            {
                this.ChatPivotItem.Margin = chatPivotLandscapeMargin;
            }
            else
            {              
                this.ChatPivotItem.Margin = chatPivotPortraitMargin;
            }
        }

        public void AddCallPivot()
        {
            if (!this.Items.Contains(this.callPivotItem))
            {
                this.Items.Add(this.callPivotItem);
            }
        }

        /// <summary>
        /// Runs completed once the call item has loaded when it is newly added, or at once when it
        /// is already present.
        /// </summary>
        public void AddCallPivot(Action completed)
        {
            if (!this.Items.Contains(this.callPivotItem))
            {
                RoutedEventHandler handler = null;
                // The handler detaches itself before calling completed, so a later Loaded of the
                // same item does not run it again.
                handler = (sender, e) =>
                {
                    this.callPivotItem.Loaded -= handler;
                    completed();
                };

                // Subscribed before Add so the Loaded raised by adding the item cannot be missed.
                this.callPivotItem.Loaded += handler;

                this.Items.Add(this.callPivotItem);
            }
            else
            {
                completed();
            }
        }
        /// <summary>
        /// completed runs synchronously in both branches, right after any removal.
        /// </summary>
        public void RemoveCallPivot(Action completed)
        {
            if (this.Items.Contains(this.callPivotItem))
            {
                this.Items.Remove(this.callPivotItem);
                completed();
            }
            else
            {
                completed();
            }
        }

        /// <summary>
        /// Once ChatView reports its control initialized, later calls do nothing.
        /// </summary>
        public void InitializeChatControl()
        {
            if (!this.chatView.IsChatControlInitialized)
            {
                // A binding on DataContext itself is resolved against the inherited data context,
                // so the chat view gets that view model's MessagesViewModel.
                this.chatView.SetBinding(DataContextProperty, new Binding("MessagesViewModel"));
                this.chatView.InitializeChatControl();
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // In the designer the method returns before both chat initialization and the base
            // call.
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }

            //// In order to improve the performance, we init the chat control manually, after it is showed to user.
            if (this.SelectedItem == this.chatPivotItem)
            {
                this.InitializeChatControl();
            }

            base.OnSelectionChanged(e);
        }

        /// <summary>
        /// Attaches each view to its item on first load, so a page's view enters the tree only when
        /// that page loads; the base call runs after content is set.
        /// </summary>
        protected override void OnLoadedPivotItem(PivotItem item)
        {
            if (DesignerProperties.IsInDesignTool)
            {
                base.OnLoadedPivotItem(item);
                return;
            }

            if (item == this.profilePivotItem)
            {
                if (this.profilePivotItem.Content == null)
                {
                    this.profilePivotItem.Content = this.profileView;
                }
            }
            else if (item == this.chatPivotItem)
            {
                // Chat content is also reassigned while the chat control is still uninitialized,
                // even if content is already set.
                if (this.chatPivotItem.Content == null || (!this.chatView.IsChatControlInitialized))
                {
                    this.chatPivotItem.Content = this.chatView;
                }
            }

            else if (item == this.callPivotItem)
            {
                if (this.callPivotItem.Content == null)
                {
                    this.callPivotItem.Content = this.callView;
                }
            }
            base.OnLoadedPivotItem(item);
        }
    }
}
