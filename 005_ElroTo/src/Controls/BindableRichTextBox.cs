namespace Cyvotra.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Cyvotra.Common;
    using Cyvotra.Common.RichText;
    using Cyvotra.ViewModels;

    /// <summary>
    /// A read-only rich text box that shows a message's text with its links; tapping a link raises
    /// <see cref="HyperlinkClicked"/> for the page to open it.
    /// </summary>
    public class BindableRichTextBox : RichTextBox
    {
        /// <summary>
        /// Identifies the RichText dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextProperty =
            DependencyProperty.Register("RichText", typeof(RichTextMessage), typeof(BindableRichTextBox), new PropertyMetadata(null, OnRichTextChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="BindableRichTextBox"/> class.
        /// </summary>
        public BindableRichTextBox()
        {
            this.IsReadOnly = true;
        }

        /// <summary>
        /// Raised when the user taps a link in any message.
        /// </summary>
        public static event EventHandler<HyperlinkEventArgs> HyperlinkClicked;

        /// <summary>
        /// Gets or sets the message the text belongs to.
        /// </summary>
        public TextMessageViewModel Message { get; set; }

        /// <summary>
        /// Gets or sets the parsed text to show.
        /// </summary>
        public RichTextMessage RichText
        {
            get { return (RichTextMessage)this.GetValue(RichTextProperty); }
            set { this.SetValue(RichTextProperty, value); }
        }

        /// <summary>
        /// Shows the blocks: text as runs, links as hyperlinks.
        /// </summary>
        /// <param name="blocks">The blocks of the message.</param>
        public void SetRenderedBlocks(List<RichTextBlock> blocks)
        {
            // Cleared first so each new message replaces the previous content. A null list leaves
            // the box empty.
            this.Blocks.Clear();
            if (blocks == null)
            {
                return;
            }

            // All blocks go into one paragraph, in order, so text and links flow together.
            var paragraph = new Paragraph();
            foreach (var block in blocks)
            {
                if (block.ContentType == RichTextBlock.BlockType.Link)
                {
                    // The shown text is the block's own content. Only the link target is
                    // normalised by ToUri.
                    var hyperlink = new Hyperlink { NavigateUri = ToUri(block.Content) };
                    hyperlink.Inlines.Add(new Run { Text = block.Content });
                    hyperlink.Click += OnHyperlinkClick;
                    paragraph.Inlines.Add(hyperlink);
                }
                else
                {
                    paragraph.Inlines.Add(new Run { Text = block.Content });
                }
            }

            this.Blocks.Add(paragraph);
        }

        private static void OnRichTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // A null value, or one that is not a RichTextMessage, clears the box.
            var richText = e.NewValue as RichTextMessage;
            ((BindableRichTextBox)sender).SetRenderedBlocks(richText == null ? null : richText.Blocks);
        }

        private static Uri ToUri(string address)
        {
            Uri uri;
            if (!Uri.TryCreate(address, UriKind.Absolute, out uri))
            {
                Uri.TryCreate("http://" + address, UriKind.Absolute, out uri);
            }

            return uri;
        }

        private static void OnHyperlinkClick(object sender, RoutedEventArgs e)
        {
            var hyperlink = sender as Hyperlink;
            // The event is static, so every box raises it and handlers stay referenced until
            // removed. The sender is the Hyperlink, not the box.
            var handler = HyperlinkClicked;
            if (hyperlink != null && hyperlink.NavigateUri != null && handler != null)
            {
                handler(sender, new HyperlinkEventArgs(hyperlink.NavigateUri));
            }
        }
    }
}
