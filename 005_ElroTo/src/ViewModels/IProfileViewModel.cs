using Cyvotra.Common;
using System;
using System.Windows;

namespace Cyvotra.ViewModels
{
    public interface IProfileViewModel
    {
        /// <summary>
        /// The publisher holds a reference to each subscriber until it unsubscribes.
        /// </summary>
        event EventHandler<VisualStateEventArgs> VisualStateChanged;
        /// <summary>
        /// Gets the contact's CyvotraName.
        /// </summary>
        string CyvotraName { get; }

        /// <summary>
        /// Gets the contact's RealName.
        /// </summary>
        string RealName { get; }

        /// <summary>
        /// Pstn and native are separate flags, so neither is the negation of the other.
        /// </summary>
        bool IsPstnContact { get; }

        bool IsNativeContact { get; }

        /// <summary>
        /// Only needed in chat screen for avatar sync with sip call.
        /// </summary>
        Visibility ProfileImageCollapsedState { get; set; }

        /// <summary>
        /// Gets or sets whether the contact is requesting authorization or not.
        /// </summary>
        bool IsIncomingContactRequest { get; set; }
    }
}
