using System.Collections.Generic;
using System.Linq;

namespace Cyvotra.Common.RichText
{
    /// <summary>
    /// A message's text as pieces of plain text and links.
    /// </summary>
    public sealed class RichTextMessage
    {
        /// <summary>
        /// Length above which a message is long: it is shown in several text blocks of at most this length.
        /// </summary>
        public const int LongMessageLength = 1000;

        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextMessage"/> class.
        /// </summary>
        /// <param name="blocks">The pieces of the message.</param>
        public RichTextMessage(IEnumerable<RichTextBlock> blocks)
        {
            // The pieces are copied into a new list, and null gives a message with no pieces.
            // IsLongMessage stays false until CalculateIsLongMessage is called.
            this.Blocks = blocks == null ? new List<RichTextBlock>() : blocks.ToList();
        }

        /// <summary>
        /// Gets the pieces of the message, in order.
        /// </summary>
        public List<RichTextBlock> Blocks { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the message is long (see <see cref="CalculateIsLongMessage"/>).
        /// </summary>
        public bool IsLongMessage { get; private set; }

        /// <summary>
        /// Gets the whole text of the message.
        /// </summary>
        public string Text
        {
            get { return string.Concat(this.Blocks.Select(block => block.Content)); }
        }

        /// <summary>
        /// Works out whether the message is longer than <see cref="LongMessageLength"/>; if it is,
        /// splits its text pieces so that none is longer than that.
        /// </summary>
        public void CalculateIsLongMessage()
        {
            // Links count toward the total but are never split, so a link longer than the limit
            // stays whole.
            this.IsLongMessage = this.Blocks.Sum(block => block.ContentLength) > LongMessageLength;
            if (!this.IsLongMessage)
            {
                return;
            }

            var split = new List<RichTextBlock>();
            foreach (var block in this.Blocks)
            {
                if (block.ContentType != RichTextBlock.BlockType.Text || block.ContentLength <= LongMessageLength)
                {
                    split.Add(block);
                    continue;
                }

                // Text is cut at fixed offsets: 2500 characters give pieces of 1000, 1000 and 500,
                // and these stay separate text blocks. A second call finds nothing to cut and
                // leaves the pieces as they are.
                for (int start = 0; start < block.ContentLength; start += LongMessageLength)
                {
                    int length = System.Math.Min(LongMessageLength, block.ContentLength - start);
                    split.Add(new RichTextBlock(block.Content.Substring(start, length), RichTextBlock.BlockType.Text));
                }
            }

            this.Blocks = split;
        }
    }
}
