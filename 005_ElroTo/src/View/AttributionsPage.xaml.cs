/*
 * Builds the attributions page at load time by splitting the attributions text into several
 * wrapping text blocks stacked in a panel. The Loaded handler reads the text line by line and
 * appends each line to the current block. Once the per-block line limit is reached, it starts a
 * fresh block from GetNewTextBlock, which applies the shared default text style.
 */
namespace Cyvotra.View
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Phone.Controls;
    using Cyvotra.Common;
    using Cyvotra.Resources;

    public partial class AttributionsPage : PhoneApplicationPage
    {
        public AttributionsPage()
        {
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            var stringReader = new StringReader(GlobalStrings.Attributions);
            string textLine;
            int linesCount = 0;

            TextBlock currentTextBlock = GetNewTextBlock();
            stackPanel.Children.Add(currentTextBlock);
            
            while ((textLine = stringReader.ReadLine()) != null)
            {
                currentTextBlock.Text = currentTextBlock.Text + textLine + Environment.NewLine;
                linesCount++;

                // Example: with a limit of 3 and 7 lines, the blocks get 3, 3 and 1 lines. With
                // exactly 6 lines, a third block is still added and stays empty.
                if (linesCount >= Constants.MaxNumberOfLinesPerTextBlock)
                {
                    currentTextBlock = GetNewTextBlock();
                    stackPanel.Children.Add(currentTextBlock);

                    linesCount = 0;
                }
            }
        }

        private TextBlock GetNewTextBlock()
        {
            return new TextBlock()
            {
                Style = Application.Current.Resources["DefaultTextStyle"] as Style,
                TextWrapping = TextWrapping.Wrap
            };
        }
    }
}
