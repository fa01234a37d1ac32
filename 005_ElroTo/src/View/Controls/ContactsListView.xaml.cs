/*
 * Shows whichever contacts list view model is bound as SelectedContacts, and keeps the empty
 * message and the letter-jump group view in step with it. When the bound value changes, the view
 * unhooks the old list's collection events, closes the group view, hooks the new list and
 * refreshes the empty message. Each later change to the list's items refreshes that message again.
 * Tapping a contact opens its conversation; tapping a letter closes the group view and scrolls to
 * that letter's first contact.
 */
namespace Cyvotra.Controls
{
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Cyvotra.Model;
    using Cyvotra.ViewModels;
    using Cyvotra.ViewModels.Factories;

    /// <summary>
    /// The contacts pivot of the home page: the filter, the contacts of the selected filter, the "no contacts"
    /// message, and the group view that jumps to a letter. Its DataContext is the ContactsViewModel.
    /// </summary>
    public partial class ContactsListView : UserControl
    {
        /// <summary>
        /// Identifies the SelectedContacts dependency property, bound to the view model's SelectedContacts.
        /// </summary>
        public static readonly DependencyProperty SelectedContactsProperty =
            DependencyProperty.Register("SelectedContacts", typeof(object), typeof(ContactsListView), new PropertyMetadata(null, OnSelectedContactsChanged));

        /// <summary>
        /// The list now shown, or null until a value arrives or when the bound value is not this
        /// list type; it also marks which Items collection holds this view's CollectionChanged
        /// handler.
        /// </summary>
        private ContactsListViewModel<ContactsListItemViewModel, ContactsListItemViewModelFactory> contacts;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactsListView"/> class.
        /// </summary>
        public ContactsListView()
        {
            this.InitializeComponent();
            // The binding resolves against the DataContext, so SelectedContacts follows the view
            // model's property of that name and every new value passes through
            // OnSelectedContactsChanged.
            this.SetBinding(SelectedContactsProperty, new Binding("SelectedContacts"));
        }

        /// <summary>
        /// Closes the group view if it is open.
        /// </summary>
        public void CloseGroupView()
        {
            this.GroupViewListBox.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Opens the group view: the letters that have contacts.
        /// </summary>
        private void OpenGroupView()
        {
            if (this.contacts != null)
            {
                // Only letters with at least one contact are offered; ToList fixes the set at
                // opening, so the open group view does not follow later contact changes.
                this.GroupViewListBox.ItemsSource = this.contacts.Groups.Where(group => group.HasItems).ToList();
                this.GroupViewListBox.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// A value that is not this list type arrives as null, which empties the list box and hides
        /// the empty message.
        /// </summary>
        private static void OnSelectedContactsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((ContactsListView)sender).ShowSelectedContacts(e.NewValue as ContactsListViewModel<ContactsListItemViewModel, ContactsListItemViewModelFactory>);
        }

        private void ShowSelectedContacts(ContactsListViewModel<ContactsListItemViewModel, ContactsListItemViewModelFactory> selectedContacts)
        {
            if (this.contacts != null)
            {
                // Unhooks before replacing, so changes to a list no longer shown stop updating
                // this view's message.
                this.contacts.Items.CollectionChanged -= this.OnContactsChanged;
            }

            this.contacts = selectedContacts;
            this.CloseGroupView();

            if (this.contacts != null)
            {
                this.contacts.Items.CollectionChanged += this.OnContactsChanged;
                this.ContactsListBox.ItemsSource = this.contacts.Items;
            }
            else
            {
                this.ContactsListBox.ItemsSource = null;
            }

            this.UpdateEmptyMessage();
        }

        private void OnContactsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.UpdateEmptyMessage();
        }

        private void UpdateEmptyMessage()
        {
            // A null list hides the message; it shows only for an empty list that also asks for it
            // through ShowContactsEmptyMessage.
            bool isEmpty = this.contacts != null && this.contacts.Count == 0 && this.contacts.ShowContactsEmptyMessage;
            this.EmptyMessageTextBlock.Visibility = isEmpty ? Visibility.Visible : Visibility.Collapsed;
        }

        private void FilterButton_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as ContactsViewModel;
            if (viewModel != null)
            {
                viewModel.IsFilterSelectorVisible = !viewModel.IsFilterSelectorVisible;
            }
        }

        private void GroupViewButton_Click(object sender, RoutedEventArgs e)
        {
            this.OpenGroupView();
        }

        private void ContactsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = this.ContactsListBox.SelectedItem as ContactsListItemViewModel;
            if (item == null)
            {
                return;
            }

            // Clearing the selection fires SelectionChanged again with no item, which the null
            // check returns on; it also lets the same contact be tapped twice in a row.
            this.ContactsListBox.SelectedItem = null;
            item.OpenConversation();
        }

        private void GroupViewListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var group = this.GroupViewListBox.SelectedItem as ContactGroup<ContactsListItemViewModel>;
            if (group == null)
            {
                return;
            }

            this.GroupViewListBox.SelectedItem = null;
            this.CloseGroupView();
            // The group may have emptied since the group view opened, and an empty group has no
            // first contact to scroll to.
            if (group.Count > 0)
            {
                this.ContactsListBox.ScrollIntoView(group[0]);
            }
        }
    }
}
