using System;
using Cyvotra.Controls;

namespace Cyvotra.Common
{
    /// <summary>
    /// Provides helper methods to create application bar items.
    /// </summary>
    public static class ApplicationBarHelper
    {
        /// <summary>
        /// Creates an <see cref="ElroTolicationBarIconButton"/> with the specified icon and text.
        /// </summary>
        /// <param name="iconUri">The icon's URI.</param>
        /// <param name="text">The button's text.</param>
        /// <returns>The <see cref="ElroTolicationBarIconButton"/>.</returns>
        public static ElroTolicationBarIconButton CreateIconButton(string iconUri, string text)
        {
            // The string must form a relative URI; an absolute or null string makes the Uri
            // constructor throw before the checks in the other overload run.
            return CreateIconButton(new Uri(iconUri, UriKind.Relative), text);
        }

        /// <summary>
        /// Creates an <see cref="ElroTolicationBarIconButton"/> with the specified icon and text.
        /// </summary>
        /// <param name="iconUri">The icon's URI.</param>
        /// <param name="text">The button's text.</param>
        /// <returns>The <see cref="ElroTolicationBarIconButton"/>.</returns>
        public static ElroTolicationBarIconButton CreateIconButton(Uri iconUri, string text)
        {
            VerifyArgument.IsNotNull(iconUri, "iconUri");
            VerifyArgument.IsNotNull(text, "text");

            // Text is set after construction, so the button always carries exactly the given text.
            ElroTolicationBarIconButton iconButton = new ElroTolicationBarIconButton(iconUri)
            {
                Text = text
            };

            return iconButton;
        }

        /// <summary>
        /// Creates and <see cref="ElroTolicationBarMenuItem"/> with the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The <see cref="ElroTolicationBarMenuItem"/>.</returns>
        public static ElroTolicationBarMenuItem CreateMenuItem(string text)
        {
            VerifyArgument.IsNotNull(text, "text");

            // The text goes to the constructor and is assigned to Text again, so Text always ends
            // up equal to the argument.
            var menuItem = new ElroTolicationBarMenuItem(text) { Text = text };

            return menuItem;
        }
    }
}
