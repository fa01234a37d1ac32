using System.Text;

namespace Cyvotra.Common
{
    /// <summary>
    /// Makes text from the network safe to show.
    /// </summary>
    public static class UnicodeHelper
    {
        private const char ReplacementCharacter = '\uFFFD';

        /// <summary>
        /// Replaces the characters that cannot be shown (unpaired surrogates, control characters other than
        /// tab and line breaks, non-characters) with the replacement character U+FFFD.
        /// </summary>
        /// <param name="text">The text; may be null.</param>
        /// <returns>The safe text (null stays null).</returns>
        public static string ReplaceUnsafeCharacters(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // The builder is created only at the first unsafe character. Text without one is
            // returned as the same instance.
            StringBuilder builder = null;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                bool safe;
                if (char.IsHighSurrogate(c))
                {
                    // A high surrogate is kept only together with the low surrogate that follows
                    // it. Both are copied, and i skips the pair.
                    safe = i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]);
                    if (safe)
                    {
                        if (builder != null)
                        {
                            builder.Append(c).Append(text[i + 1]);
                        }

                        i++;
                        continue;
                    }
                }
                else if (char.IsLowSurrogate(c))
                {
                    // A low surrogate reached here has no high surrogate before it.
                    safe = false;
                }
                else
                {
                    // Only U+FFFE and U+FFFF are treated as non-characters here.
                    safe = !(char.IsControl(c) && c != '\t' && c != '\r' && c != '\n') && c != '\uFFFE' && c != '\uFFFF';
                }

                if (!safe && builder == null)
                {
                    builder = new StringBuilder(text.Length);
                    // Copies the safe prefix text[0, i) before the first replacement is added.
                    builder.Append(text, 0, i);
                }

                if (builder != null)
                {
                    builder.Append(safe ? c : ReplacementCharacter);
                }
            }

            return builder == null ? text : builder.ToString();
        }
    }
}
