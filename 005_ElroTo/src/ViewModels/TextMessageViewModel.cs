/*
 * Wraps one TextMessage model for binding in a chat view. Most properties read straight through to
 * the model. The view model also derives display values: visibility flags, brushes chosen by
 * whether the author name matches the localized sent-by-me name, and identity and author names
 * where undisclosed numbers are masked. The constructor subscribes to the model's text and status
 * events so edits and pending state show without a reload. Setters write to the model first and
 * then raise change notifications for every property derived from the changed value.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Cyvotra.Common;
using Cyvotra.Common.RichText;
using Cyvotra.Model;
using Cyvotra.Services;
using Cyvotra.Services.Events;
using Cyvotra.Services.Interfaces;

#endregion

namespace Cyvotra.ViewModels
{
    /// <summary>
    /// Represents a TextMessage domain object.
    /// </summary>
    public class TextMessageViewModel : ViewModelBase
    {
        #region Fields

        private readonly TextMessage message;
        private bool isGrouped;
        /// <summary>
        /// Cached copy of the message identities with undisclosed numbers masked; built on first
        /// read.
        /// </summary>
        private List<string> identities;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the TextMessageViewModel class.
        /// </summary>
        public TextMessageViewModel()
        {
            // Designer-only path: the model stays null, so none of the model-backed properties can
            // be read.
            Verify.IsInDesignTool();
        }

        public TextMessageViewModel(TextMessage message)
        {
            VerifyArgument.IsNotNull(message, "message");

            this.message = message;

            // Any text change marks the model edited, which can switch IsEditedVisibility on.
            this.message.TextChanged += (sender, e) =>
            {
                this.message.IsEdited = true;
                this.NotifyPropertyChanged(() => this.IsEditedVisibility);
            };

            // The model's pending flag is copied from the event; only IsPendingVisibility is
            // raised, not IsPending.
            this.message.StatusChanged += (sender, e) =>
            {
                this.message.IsPending = e.IsPending;
                this.NotifyPropertyChanged(() => this.IsPendingVisibility);
            };                       
        }
        #endregion

        #region Properties

        public bool IsInlineMessage
        {
            get
            {
                return this.message.IsInlineMessage;
            }
        }

        public Visibility IsInlineMessageVisibility
        {
            get
            {
                return this.message.IsInlineMessage ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility IsInlineMessageVisibilityInverted
        {
            get
            {
                return this.message.IsInlineMessage ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public InlineMessageType InlineMessageType
        {
            get
            {
                return this.message.InlineMessageType;
            }
        }

        public Uri InlineMessageImage
        {
            get
            {
                return this.message.InlineMessageImage;
            }
        }

        public List<string> Identities
        {
            get
            {
                // Built only once, when the model has identities; later changes to the model's
                // list are not reflected. While the model has none, null is returned and the build
                // is tried again on the next read.
                if (this.identities == null && this.message.Identities != null)
                {
                    this.identities = new List<string>();

                    this.message.Identities.ForEach(i =>
                        {
                            // The prefix is tested against the lowercased identity, so matching
                            // relies on the constant being lowercase; a match shows the localized
                            // unknown-number text instead.
                            if (!string.IsNullOrEmpty(i) && i.ToLower().StartsWith(Constants.ContactUndisclosedPstn))
                            {
                                this.identities.Add(Cyvotra.Resources.LocalizedStrings.UnknownNumber);
                            }
                            else
                            {
                                this.identities.Add(i);
                            }
                        });
                }

                return this.identities;
            }
        }

        public uint Parameter
        {
            get
            {
                return this.message.Parameter;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                return this.message.Timestamp;
            }
        }

        public string FormattedTimestamp
        {
            get
            {
                return DateTimeHelper.UTCDateTimeToTimestamp(this.message.Timestamp);
            }
        }

        public uint MessageOid
        {
            get
            {
                return this.message.MessageOid;
            }
        }

        public uint ConversationOid
        {
            get
            {
                return this.message.ConversationOid;
            }
        }

        public string Text
        {
            get
            {
                return this.message.Text;
            }

            set
            {
                if (this.message.Text != value)
                {
                    this.message.Text = value;
                    // The message is reparsed before notifying, because RichText reads the parsed
                    // result from the model.
                    this.message.ParseMessage();
                    this.NotifyPropertyChanged("Text");
                    this.NotifyPropertyChanged("RichText");
                }
            }
        }

        public RichTextMessage RichText
        {
            get
            {
                return this.message.RichText;
            }
        }

        public string Author
        {
            get
            {
                return this.message.Author;
            }
        }

        public string AuthorDisplayName
        {
            get
            {
                // Authors with an undisclosed number always show the localized unknown-number
                // text, whatever display name is stored.
                if (!string.IsNullOrEmpty(this.message.Author) && this.message.Author.ToLower().StartsWith(Constants.ContactUndisclosedPstn))
                {
                    return Cyvotra.Resources.LocalizedStrings.UnknownNumber;
                }
                else
                {
                    return this.message.AuthorDisplayName;
                }
            }

            set
            {
                // Null or empty names are rejected, since the brush and sent-by-me checks call
                // methods on this value.
                VerifyArgument.IsNotNullOrEmpty(value, "AuthorDisplayName");

                if (this.message.AuthorDisplayName != value)
                {
                    // BackgroundBrush and MessageHeaderForegroundBrush depend on this name, so
                    // both are notified with it.
                    this.message.AuthorDisplayName = value;
                    this.NotifyPropertyChanged("AuthorDisplayName");
                    this.NotifyPropertyChanged("BackgroundBrush");
                    this.NotifyPropertyChanged("MessageHeaderForegroundBrush");
                }
            }
        }

        public SolidColorBrush BackgroundBrush
        {
            get
            {
                // Messages by the current user get a fixed opaque background; all others get no
                // brush. A new brush is created on every read.
                if (this.AuthorDisplayName.Equals(Cyvotra.Resources.LocalizedStrings.MessageSentByMeDisplayName, StringComparison.OrdinalIgnoreCase))
                {
                    return new SolidColorBrush(Color.FromArgb(255, 231, 241, 245));
                }
                else
                {
                    return null;
                }
            }
        }

        public SolidColorBrush MessageHeaderForegroundBrush
        {
            get
            {
                if (this.AuthorDisplayName.Equals(Cyvotra.Resources.LocalizedStrings.MessageSentByMeDisplayName, StringComparison.OrdinalIgnoreCase))
                {
                    return new SolidColorBrush(Color.FromArgb(255, 0, 175, 240));
                }
                else
                {
                    return new SolidColorBrush(Color.FromArgb(255, 0, 175, 240));
                }
            }
        }

        public SolidColorBrush ForegroundBrush
        {
            get
            {
                // Picks between two fixed opaque colours by comparing the display name, ignoring
                // case, with the localized sent-by-me name.
                if (this.AuthorDisplayName.Equals(Cyvotra.Resources.LocalizedStrings.MessageSentByMeDisplayName, StringComparison.OrdinalIgnoreCase))
                {
                    return new SolidColorBrush(Color.FromArgb(255, 192, 232, 253));
                }
                else
                {
                    return new SolidColorBrush(Color.FromArgb(255, 70, 70, 80));
                }
            }
        }

        public double SpeechPointerOnTopDistance
        {
            get
            {
                // Compares against the literal ME rather than the localized name: 0 for that
                // author, 100 for everyone else.
                return this.AuthorDisplayName.ToUpper().Equals("ME") ? (double)0 : 100;
            }
        }

        public string AuthorFullName
        {
            get
            {
                return this.message.AuthorFullName;
            }
        }

        public bool IsPending
        {
            get
            {
                return this.message.IsPending;
            }

            set
            {
                if (this.message.IsPending != value)
                {
                    // Raises both the flag and IsPendingVisibility, which is derived from it.
                    this.message.IsPending = value;
                    this.NotifyPropertyChanged("IsPending");
                    this.NotifyPropertyChanged("IsPendingVisibility");
                }
            }
        }

        public bool IsGrouped
        {
            get
            {
                return this.isGrouped;
            }

            set
            {
                // IsFirstItem, FirstItemVisibility and IsGroupVisibility are all computed from
                // this flag, so each is notified with it.
                if (this.isGrouped != value)
                {
                    this.isGrouped = value;
                    this.NotifyPropertyChanged("IsGrouped");
                    this.NotifyPropertyChanged("IsFirstItem");
                    this.NotifyPropertyChanged("FirstItemVisibility");
                    this.NotifyPropertyChanged("IsGroupVisibility");
                }
            }
        }

        public Visibility IsGroupVisibility
        {
            get
            {
                return this.IsGrouped ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public bool IsFirstItem
        {
            get
            {
                return !this.isGrouped;
            }
        }

        public bool IsSentByMe
        {
            get
            {
                // The sent-by-me test is a case-insensitive match of the display name, so it sees
                // the masked unknown-number text for undisclosed authors.
                return this.AuthorDisplayName.Equals(Cyvotra.Resources.LocalizedStrings.MessageSentByMeDisplayName, StringComparison.OrdinalIgnoreCase);
            }
        }

        public Visibility FirstItemVisibility
        {
            get
            {
                return !this.IsGrouped ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility IsEditedVisibility
        {
            get
            {
                // Deleted messages never show the edited marker, even if their text changed.
                return this.message.IsEdited && !this.message.IsDeleted ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility IsPendingVisibility
        {
            get
            {
                // Only the current user's own messages show the pending marker.
                return this.IsSentByMe && this.message.IsPending ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        #endregion
    }
}
