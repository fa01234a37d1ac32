/*
 * Turns a message body into a RichTextMessage of text and link pieces. ParseMessage cuts the body
 * at each anchor element found by AnchorRegex. StripMarkup removes the tags from the text between
 * anchors and decodes its entities, and AddTextWithLinks then finds bare web addresses in that
 * text. Every text piece goes through AddText, which drops empty strings and joins a piece onto a
 * preceding text piece. Inline notices skip link detection entirely.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Cyvotra.Resources;

namespace Cyvotra.Common.RichText
{
    /// <summary>
    /// Splits a message's body (text with the engine's light XML markup: emoticons, links, quotes) into
    /// pieces of plain text and links.
    /// </summary>
    public static class MessageParser
    {
        /// <summary>
        /// Group 1 is the href value and group 2 the anchor's inner text; the lazy (.*?) with
        /// Singleline stops at the first closing tag, even across line breaks.
        /// </summary>
        private static readonly Regex AnchorRegex = new Regex(
            "<a\\s[^>]*href\\s*=\\s*[\"']([^\"']*)[\"'][^>]*>(.*?)</a\\s*>",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Tags are removed before entities are decoded, so text that decodes to angle brackets
        /// stays in the shown text.
        /// </summary>
        private static readonly Regex TagRegex = new Regex("<[^>]*>", RegexOptions.Singleline);

        /// <summary>
        /// A match stops at whitespace, angle brackets and quotes; trailing punctuation is trimmed
        /// later in AddTextWithLinks.
        /// </summary>
        private static readonly Regex UrlRegex = new Regex(
            "(?:https?://|www\\.)[^\\s<>\"']+",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Parses a message's body.
        /// </summary>
        /// <param name="message">The body; markup and XML entities are allowed; may be null.</param>
        /// <param name="isInlineMessage">True for the app's own inline notices (no links are looked for).</param>
        /// <returns>The message as pieces.</returns>
        public static RichTextMessage ParseMessage(string message, bool isInlineMessage)
        {
            var blocks = new List<RichTextBlock>();
            if (string.IsNullOrEmpty(message))
            {
                return new RichTextMessage(blocks);
            }

            if (isInlineMessage)
            {
                AddText(blocks, StripMarkup(message));
                return new RichTextMessage(blocks);
            }

            int position = 0;
            foreach (Match anchor in AnchorRegex.Matches(message))
            {
                // The text between the end of the previous anchor (or the start of the body) and
                // this anchor.
                AddTextWithLinks(blocks, StripMarkup(message.Substring(position, anchor.Index - position)));

                string address = WebUtility.HtmlDecode(anchor.Groups[1].Value);
                // An anchor with an href becomes a link to its decoded address, and its inner text
                // is dropped; with an empty href only the inner text is kept, as plain text.
                if (address.Length > 0)
                {
                    blocks.Add(new RichTextBlock(address, RichTextBlock.BlockType.Link));
                }
                else
                {
                    AddText(blocks, StripMarkup(anchor.Groups[2].Value));
                }

                position = anchor.Index + anchor.Length;
            }

            AddTextWithLinks(blocks, StripMarkup(message.Substring(position)));
            return new RichTextMessage(blocks);
        }

        /// <summary>
        /// Gives the piece shown in place of a removed message.
        /// </summary>
        /// <returns>The piece.</returns>
        public static RichTextBlock GetDeletedMessage()
        {
            return new RichTextBlock(LocalizedStrings.DeletedMessageText, RichTextBlock.BlockType.Text);
        }

        private static string StripMarkup(string text)
        {
            return WebUtility.HtmlDecode(TagRegex.Replace(text, string.Empty));
        }

        private static void AddTextWithLinks(List<RichTextBlock> blocks, string text)
        {
            int position = 0;
            foreach (Match url in UrlRegex.Matches(text))
            {
                string address = url.Value.TrimEnd('.', ',', ';', ':', '!', '?', ')');
                AddText(blocks, text.Substring(position, url.Index - position));
                blocks.Add(new RichTextBlock(address, RichTextBlock.BlockType.Link));
                position = url.Index + address.Length;
            }

            AddText(blocks, text.Substring(position));
        }

        private static void AddText(List<RichTextBlock> blocks, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // Appending to a preceding text piece keeps text pieces apart only where a link lies
            // between them; the text of an empty-href anchor merges with the text around it.
            int last = blocks.Count - 1;
            if (last >= 0 && blocks[last].ContentType == RichTextBlock.BlockType.Text)
            {
                blocks[last] = new RichTextBlock(new StringBuilder(blocks[last].Content).Append(text).ToString(), RichTextBlock.BlockType.Text);
                return;
            }

            blocks.Add(new RichTextBlock(text, RichTextBlock.BlockType.Text));
        }
    }
}
