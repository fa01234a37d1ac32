/*
 * Renders a text message view model as a vertical stack of text controls inside a templated
 * StackPanel. The stack is rebuilt when the template is applied and when either dependency
 * property changes. Rebuilding does nothing until OnApplyTemplate has found the stack part. Short
 * messages go into one control, while long ones are cut into groups of blocks of roughly 1000
 * content characters, each hosted by its own control. Once the control grows taller than 7000
 * units, its content is swapped for the message from MessageParser.GetDeletedMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Cyvotra.Common.RichText;
using Cyvotra.ViewModels;

namespace Cyvotra.Controls
{
    /// <summary>
    /// Represents TextBlock which can have multiple textblocks in it.
    /// </summary>
    [TemplatePart(Name = MessageBlockStackName, Type = typeof(StackPanel))]
    public class MultiplyingTextBlock : Control
    {
        /// <summary>
        /// Height in layout units above which the SizeChanged handler replaces the rendered
        /// content.
        /// </summary>
        private const double MaxHeightEligibleForShowing = 7000;
        /// <summary>
        /// Name the control template must give its StackPanel; OnApplyTemplate throws if no such
        /// part is found.
        /// </summary>
        private const string MessageBlockStackName = "MessageBlockStack";

        /// <summary>
        /// Identifies the TextMessageViewModel dependency property.
        /// </summary>
        public static readonly DependencyProperty TextMessageViewModelProperty =
            DependencyProperty.Register(
            "TextMessageViewModel",
            typeof(TextMessageViewModel),
            typeof(MultiplyingTextBlock),
            new PropertyMetadata(null, OnTextMessageViewModelChanged));

        /// <summary>
        /// Identifies the RichTextMessage dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextMessageProperty =
            DependencyProperty.Register(
            "RichTextMessage",
            typeof(RichTextMessage),
            typeof(MultiplyingTextBlock),
            new PropertyMetadata(null, OnRichTextMessageChanged));

        /// <summary>
        /// Set only in OnApplyTemplate and null until then, which BuildMessageStack treats as
        /// nothing to render.
        /// </summary>
        private System.Windows.Controls.StackPanel messageBlockStack;

        /// <summary>
        /// Initializes a new instance of the MultiplyingTextBlock class.
        /// </summary>
        public MultiplyingTextBlock()
        {
            this.DefaultStyleKey = typeof(MultiplyingTextBlock);

            // Each time the new height passes the limit, every child is removed and replaced by a
            // single block; the replacement goes through AddBlocksToStack, so it appears as a
            // plain TextBlock when that block is of text type.
            this.SizeChanged += (sender, args) =>
                {
                    if (args.NewSize.Height > MaxHeightEligibleForShowing)
                    {
                        this.messageBlockStack.Children.Clear();
                        var replacement = new List<RichTextBlock> { MessageParser.GetDeletedMessage() };
                        this.AddBlocksToStack(replacement);
                    }
                };
        }

        /// <summary>
        /// Gets or sets TextMessageViewModel.
        /// </summary>
        public TextMessageViewModel TextMessageViewModel
        {
            get { return (TextMessageViewModel)GetValue(TextMessageViewModelProperty); }
            set { SetValue(TextMessageViewModelProperty, value); }
        }

        /// <summary>
        /// Gets or sets RichTextMessage.
        /// </summary>
        public RichTextMessage RichTextMessage
        {
            get { return (RichTextMessage)GetValue(RichTextMessageProperty); }
            set { SetValue(RichTextMessageProperty, value); }
        }

        /// <summary>
        /// Overrides base OnApplyTemplate method and instantiates its
        /// templated children.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.messageBlockStack = this.GetTemplateChild(MessageBlockStackName) as StackPanel;
            // A template without a StackPanel named MessageBlockStack stops here with an exception
            // rather than rendering nothing.
            if (this.messageBlockStack == null)
            {
                throw new ArgumentNullException("Could not find template part " + MessageBlockStackName);
            }

            // Builds now because property values set before the template was applied were skipped
            // by the early return in BuildMessageStack.
            this.BuildMessageStack();
        }

        private static void OnTextMessageViewModelChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var multiplyingTextBlock = sender as MultiplyingTextBlock;
            if (multiplyingTextBlock == null)
            {
                return;
            }

            // Since VisibilityConverter requires a string, we are putting empty string
            // to avoid converter returning false (Collapsed)
            var viewModel = e.NewValue as TextMessageViewModel;
            if (viewModel != null && viewModel.Identities.Count == 0)
            {
                // The empty entry is added to the view model's own collection, so it stays there
                // after this control lets go of the view model.
                viewModel.Identities.Add(string.Empty);
            }            
            
            multiplyingTextBlock.BuildMessageStack();
        }

        private static void OnRichTextMessageChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var multiplyingTextBlock = sender as MultiplyingTextBlock;
            if (multiplyingTextBlock != null)
            {
                // Rebuilds from TextMessageViewModel.RichText; the new RichTextMessage value
                // itself is not read by BuildMessageStack.
                multiplyingTextBlock.BuildMessageStack();
            }
        }

        /// <summary>
        /// Creates a fresh rich text host on each call, copying the control's current font settings
        /// and foreground so chunks look like the plain TextBlock path.
        /// </summary>
        private BindableRichTextBox GetRichTextBlock()
        {
            return new BindableRichTextBox
            {
                TextWrapping = TextWrapping.Wrap,
                FontSize = this.FontSize,
                FontFamily = this.FontFamily,
                FontWeight = this.FontWeight,
                Foreground = this.Foreground
            };
        }

        /// <summary>
        /// Appends exactly one child per call: a plain TextBlock when the list holds one block of
        /// text type, otherwise a BindableRichTextBox given all the blocks and the current view
        /// model.
        /// </summary>
        private void AddBlocksToStack(List<RichTextBlock> blocks)
        {
            // it is one block and its markup=""
            if (blocks.Count() == 1 && blocks.First().ContentType == RichTextBlock.BlockType.Text)
            {
                // No need to host richtextblock.
                var blk = new TextBlock
                   {
                       Text = blocks.First().Content,
                       TextWrapping = TextWrapping.Wrap,
                       FontSize = this.FontSize,
                       FontFamily = this.FontFamily,
                       FontWeight = this.FontWeight,
                       Foreground = this.Foreground,
                       Margin = new Thickness(13, 0, 0, 0)
                   };
                this.messageBlockStack.Children.Add(blk);
            }
            else
            {
                var blk = this.GetRichTextBlock();
                blk.SetRenderedBlocks(blocks);
                // The rich box receives the whole view model alongside the blocks it renders.
                blk.Message = this.TextMessageViewModel;
                this.messageBlockStack.Children.Add(blk);
            }
        }

        private void BuildMessageStack()
        {
            if (this.messageBlockStack == null)
            {
                return;
            }

            // Clears first so each rebuild starts from an empty stack, including when the view
            // model has just been set to null.
            this.messageBlockStack.Children.Clear();
            if (this.TextMessageViewModel == null)
            {
                return;
            }

            if (!this.TextMessageViewModel.RichText.IsLongMessage)
            {
                this.AddBlocksToStack(this.TextMessageViewModel.RichText.Blocks);
            }
            else
            {
                // Groups consecutive blocks until their running ContentLength passes 1000. For
                // lengths 600, 500, 300: 600 is held; 1100 exceeds 1000, so [600] is flushed and
                // the count restarts at 500; 800 stays under the limit, and the final check
                // flushes [500, 300].
                var tempLength = 0;
                var testMessage = new List<RichTextBlock>();
                foreach (var block in this.TextMessageViewModel.RichText.Blocks)
                {
                    tempLength += block.ContentLength;
                    if (tempLength > 1000)
                    {
                        this.AddBlocksToStack(testMessage);
                        testMessage.Clear();
                        // Restarts the count with the block that caused the overflow, since that
                        // block opens the new group below.
                        tempLength = block.ContentLength;
                    }

                    testMessage.Add(block);
                }

                // Emits the last group, which the loop itself never flushes.
                if (testMessage.Count != 0)
                {
                    this.AddBlocksToStack(testMessage);
                }
            }
        }
    }
}
