// Stand-in for Silverlight's System.Windows.Documents: the blocks and inlines of rich text (Paragraph, Run, Hyperlink, LineBreak).
namespace System.Windows.Documents
{
    using System.Collections.ObjectModel;
    using System.Text;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>A piece of rich text.</summary>
    public abstract class TextElement : DependencyObject
    {
        public Brush Foreground { get; set; }

        public double FontSize { get; set; }

        public FontFamily FontFamily { get; set; }

        public FontWeight FontWeight { get; set; }
    }

    /// <summary>A block of rich text.</summary>
    public abstract class Block : TextElement
    {
    }

    /// <summary>A run of rich text inside a block.</summary>
    public abstract class Inline : TextElement
    {
        internal virtual string PlainText => string.Empty;
    }

    /// <summary>The blocks of a RichTextBox.</summary>
    public sealed class BlockCollection : Collection<Block>
    {
    }

    /// <summary>The inlines of a paragraph, span or text block.</summary>
    public sealed class InlineCollection : Collection<Inline>
    {
        internal string PlainText
        {
            get
            {
                var text = new StringBuilder();
                foreach (var inline in this)
                {
                    text.Append(inline.PlainText);
                }

                return text.ToString();
            }
        }
    }

    /// <summary>A paragraph.</summary>
    [ContentProperty("Inlines")]
    public sealed class Paragraph : Block
    {
        public InlineCollection Inlines { get; } = new InlineCollection();

        internal string PlainText => this.Inlines.PlainText;
    }

    /// <summary>Plain text.</summary>
    [ContentProperty("Text")]
    public sealed class Run : Inline
    {
        public string Text { get; set; }

        internal override string PlainText => this.Text ?? string.Empty;
    }

    /// <summary>A link in rich text.</summary>
    [ContentProperty("Inlines")]
    public sealed class Hyperlink : Inline
    {
        public InlineCollection Inlines { get; } = new InlineCollection();

        internal override string PlainText => this.Inlines.PlainText;

        public event RoutedEventHandler Click;

        public Uri NavigateUri { get; set; }

        public string TargetName { get; set; }

        internal void RaiseClick()
        {
            this.Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }
    }
}
