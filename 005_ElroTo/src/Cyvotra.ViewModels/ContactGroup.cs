namespace Cyvotra.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using Cyvotra.Common;

    /// <summary>
    /// The contacts whose names start with one letter (the group's key), in a list of contacts.
    /// </summary>
    /// <typeparam name="TItemViewModel">The type of the contact items.</typeparam>
    public sealed class ContactGroup<TItemViewModel> : ObservableCollection<TItemViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContactGroup{TItemViewModel}"/> class.
        /// </summary>
        /// <param name="key">The group's key, a letter.</param>
        public ContactGroup(string key)
        {
            VerifyArgument.IsNotNull(key, "key");
            this.Key = key;
        }

        /// <summary>
        /// Gets the group's key.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the group has contacts.
        /// </summary>
        public bool HasItems
        {
            get { return this.Count > 0; }
        }

        /// <summary>
        /// Raises CollectionChanged, and the change of HasItems.
        /// </summary>
        /// <param name="e">The change.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HasItems"));
        }
    }
}
