/*
 * Holds one chat message: its text, author, conversation and message ids, timing and edit state,
 * plus flags for inline messages. Changes to Text and IsPending raise TextChanged and
 * StatusChanged, but only when the new value differs from the old one. RichText is parsed from
 * Text and IsInlineMessage the first time it is read. It is then kept until ParseMessage runs
 * again.
 */
using System;
using System.Collections.Generic;
using Cyvotra.Common.RichText;
using Cyvotra.Services;
using Cyvotra.Services.Events;

namespace Cyvotra.Model
{
    public class TextMessage
    {
        private RichTextMessage richText;
        private InlineMessageType inlineMessageType;

        public TextMessage()
        {
            // The text field already holds string.Empty, so this assignment matches it and raises
            // no TextChanged.
            this.Text = string.Empty;
            this.Identities = new List<string>();
        }

        public bool IsInlineMessage { get; set; }

        public DateTime Timestamp { get; set; }

        public uint MessageOid { get; set; }

        public string Author { get; set; }

        public string AuthorDisplayName { get; set; }

        public uint ConversationOid { get; set; }

        public InlineMessageType InlineMessageType
        {
            get
            {
                return this.inlineMessageType;
            }

            set
            {
                this.inlineMessageType = value;
                if (value != InlineMessageType.None)
                {
                    // The icon path is built from the enum member's name, so a member named X maps
                    // to /Images/inlineicons/X.png. Setting None leaves any earlier image in
                    // place.
                    this.InlineMessageImage = new Uri(string.Format("/Images/inlineicons/{0}.png", value.ToString()), UriKind.RelativeOrAbsolute);
                }
            }
        }

        public Uri InlineMessageImage { get; private set; }

        public List<string> Identities { get; private set; }

        public uint Parameter { get; set; }

        public string AuthorFullName { get; set; }

        public TimeSpan Duration { get; set; }

        public bool IsEdited { get; set; }

        /// <summary>
        /// Starts true from the field initializer. StatusChanged fires only on a real change, so
        /// setting false twice raises one event.
        /// </summary>
        public bool IsPending
        {
            get
            {
                return this.isPending;
            }

            set
            {
                if (value != this.isPending)
                {
                    this.isPending = value;
                    this.StatusChanged(this, new SendingStatusChangedEventArgs(value));
                }
            }
        }

        /// <summary>
        /// An edit that emptied the text counts as a deletion. An unedited message with empty text
        /// is not deleted.
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                return this.IsEdited && string.IsNullOrEmpty(this.Text);
            }
        }

        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                if (text != value)
                {
                    this.text = value;
                    this.TextChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Parsed on first read and then cached. Later changes to Text or IsInlineMessage do not
        /// reset the cache, so ParseMessage must be called to refresh it.
        /// </summary>
        public RichTextMessage RichText
        {
            get
            {
                if (this.richText == null)
                {
                    this.ParseMessage();
                }

                return this.richText;
            }

            private set
            {
                this.richText = value;
            }
        }

        public void ParseMessage()
        {
            this.RichText = MessageParser.ParseMessage(this.Text, this.IsInlineMessage);
            this.RichText.CalculateIsLongMessage();
        }

        /// <summary>
        /// The empty delegates let the setters invoke these events without a null check when nobody
        /// has subscribed.
        /// </summary>
        public event EventHandler TextChanged = delegate { };
        public event EventHandler<SendingStatusChangedEventArgs> StatusChanged = delegate { };

        private string text = string.Empty;
        private bool isPending = true;
    }
}
