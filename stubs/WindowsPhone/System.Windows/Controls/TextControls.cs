// Stand-in for Silverlight's text and image elements: TextBlock, TextBox, PasswordBox, Image, RichTextBox and
// the text-changed events. The host types into TextBox and PasswordBox; their two-way bindings follow.
namespace System.Windows.Controls
{
    using System.Collections.Generic;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>A piece of text.</summary>
    [ContentProperty("Text")]
    public sealed class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(TextBlock), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(Brush), typeof(TextBlock), new PropertyMetadata((object)null));

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        public Brush Foreground
        {
            get { return (Brush)this.GetValue(ForegroundProperty); }
            set { this.SetValue(ForegroundProperty, value); }
        }

        public double FontSize { get; set; } = 20.0;

        public FontFamily FontFamily { get; set; }

        public FontWeight FontWeight { get; set; }

        public FontStyle FontStyle { get; set; }

        public TextWrapping TextWrapping { get; set; } = TextWrapping.NoWrap;

        public TextTrimming TextTrimming { get; set; }

        public TextAlignment TextAlignment { get; set; }

        public Thickness Padding { get; set; }

        /// <summary>
        /// Inlines and Text are kept apart here. In Silverlight setting Text replaces the inlines
        /// and Text reflects their runs.
        /// </summary>
        public InlineCollection Inlines { get; } = new InlineCollection();
    }

    /// <summary>A box the user types text into.</summary>
    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(TextBox), new PropertyMetadata(string.Empty));

        public event TextChangedEventHandler TextChanged;

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        public int MaxLength { get; set; }

        public bool AcceptsReturn { get; set; }

        public bool IsReadOnly { get; set; }

        public TextWrapping TextWrapping { get; set; } = TextWrapping.NoWrap;

        public TextAlignment TextAlignment { get; set; }

        public InputScope InputScope { get; set; }

        public int SelectionStart { get; set; }

        public int SelectionLength { get; set; }

        public string SelectedText
        {
            get
            {
                var text = this.Text ?? string.Empty;
                int start = Math.Min(this.SelectionStart, text.Length);
                return text.Substring(start, Math.Min(this.SelectionLength, text.Length - start));
            }
        }

        public void Select(int start, int length)
        {
            this.SelectionStart = start;
            this.SelectionLength = length;
        }

        public void SelectAll()
        {
            this.Select(0, (this.Text ?? string.Empty).Length);
        }

        internal override void OnPropertyChangedInternal(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChangedInternal(dp, oldValue, newValue);
            if (dp == TextProperty)
            {
                this.TextChanged?.Invoke(this, new TextChangedEventArgs { OriginalSource = this });
            }
        }
    }

    /// <summary>A box the user types a password into.</summary>
    public sealed class PasswordBox : Control
    {
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(PasswordBox), new PropertyMetadata(string.Empty));

        public event RoutedEventHandler PasswordChanged;

        public string Password
        {
            get { return (string)this.GetValue(PasswordProperty); }
            set { this.SetValue(PasswordProperty, value); }
        }

        public int MaxLength { get; set; }

        /// <summary>
        /// Empty body: nothing is selected here, while Silverlight selects the whole password.
        /// </summary>
        public void SelectAll()
        {
        }

        internal override void OnPropertyChangedInternal(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChangedInternal(dp, oldValue, newValue);
            if (dp == PasswordProperty)
            {
                this.PasswordChanged?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
            }
        }
    }

    /// <summary>The delegate of TextBox.TextChanged.</summary>
    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    /// <summary>The arguments of TextBox.TextChanged.</summary>
    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    /// <summary>An image.</summary>
    public sealed class Image : FrameworkElement
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(Image), new PropertyMetadata((object)null));

        public ImageSource Source
        {
            get { return (ImageSource)this.GetValue(SourceProperty); }
            set { this.SetValue(SourceProperty, value); }
        }

        public Stretch Stretch { get; set; } = Stretch.Uniform;
    }

    /// <summary>Rich text (paragraphs of runs and links).</summary>
    [ContentProperty("Blocks")]
    public class RichTextBox : Control
    {
        public BlockCollection Blocks { get; } = new BlockCollection();

        public bool IsReadOnly { get; set; }

        public TextWrapping TextWrapping { get; set; } = TextWrapping.Wrap;

        public TextAlignment TextAlignment { get; set; }

        /// <summary>Gets the plain text of the blocks (for the host's screen).</summary>
        internal string PlainText
        {
            get
            {
                var lines = new List<string>();
                foreach (var block in this.Blocks)
                {
                    lines.Add((block as Paragraph)?.PlainText ?? string.Empty);
                }

                return string.Join("\n", lines);
            }
        }
    }
}
