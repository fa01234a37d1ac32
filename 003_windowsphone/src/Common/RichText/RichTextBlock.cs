namespace Cyvotra.Common.RichText
{
    /// <summary>
    /// A piece of a message's text: plain text or a link.
    /// </summary>
    public sealed class RichTextBlock
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextBlock"/> class.
        /// </summary>
        /// <param name="content">The text of the piece (for a link, its address as shown).</param>
        /// <param name="contentType">The kind of the piece.</param>
        public RichTextBlock(string content, BlockType contentType)
        {
            // Null becomes empty, so Content never gives null and ContentLength never throws.
            this.Content = content ?? string.Empty;
            this.ContentType = contentType;
        }

        /// <summary>
        /// The kinds of pieces.
        /// </summary>
        public enum BlockType
        {
            /// <summary>Plain text.</summary>
            Text,

            /// <summary>A link (web address).</summary>
            Link
        }

        /// <summary>
        /// Gets the text of the piece.
        /// </summary>
        public string Content { get; private set; }

        /// <summary>
        /// Gets the kind of the piece.
        /// </summary>
        public BlockType ContentType { get; private set; }

        /// <summary>
        /// Gets the length of the text of the piece.
        /// </summary>
        public int ContentLength
        {
            // Counts UTF-16 code units, so a character outside the BMP counts as 2.
            // RichTextMessage's length limit is measured in these units.
            get { return this.Content.Length; }
        }

        /// <summary>
        /// Returns the text of the piece.
        /// </summary>
        /// <returns>The text.</returns>
        public override string ToString()
        {
            return this.Content;
        }
    }
}
