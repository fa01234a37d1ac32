// Stand-in for Silverlight's System.Windows.Controls.Control, ContentControl, ContentPresenter and UserControl:
// the look properties (inert), focus, content (with a content template built per content), and a control's default
// template (its default style's Template in themes/generic.xaml of the assembly that defines its DefaultStyleKey).
namespace System.Windows.Controls
{
    using System.Collections.Generic;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>A control: enabled state, look properties, focus, template parts.</summary>
    public class Control : FrameworkElement
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register("IsEnabled", typeof(bool), typeof(Control), new PropertyMetadata(true));

        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(Brush), typeof(Control), new PropertyMetadata((object)null));

        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(Control), new PropertyMetadata((object)null));

        public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.Register("FontSize", typeof(double), typeof(Control), new PropertyMetadata(20.0));

        private static Control focused;

        private UIElement templateRoot;

        public event DependencyPropertyChangedEventHandler IsEnabledChanged;

        public bool IsEnabled
        {
            get { return (bool)this.GetValue(IsEnabledProperty); }
            set { this.SetValue(IsEnabledProperty, value); }
        }

        public Brush Foreground
        {
            get { return (Brush)this.GetValue(ForegroundProperty); }
            set { this.SetValue(ForegroundProperty, value); }
        }

        public Brush Background
        {
            get { return (Brush)this.GetValue(BackgroundProperty); }
            set { this.SetValue(BackgroundProperty, value); }
        }

        public double FontSize
        {
            get { return (double)this.GetValue(FontSizeProperty); }
            set { this.SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Silverlight registers FontFamily, FontWeight, FontStyle, BorderBrush, BorderThickness,
        /// Padding and IsTabStop as dependency properties. Here they are plain auto-properties, so
        /// styles and bindings that go through SetValue don't reach them and changing them notifies
        /// nothing.
        /// </summary>
        public FontFamily FontFamily { get; set; }

        public FontWeight FontWeight { get; set; }

        public FontStyle FontStyle { get; set; }

        public Brush BorderBrush { get; set; }

        public Thickness BorderThickness { get; set; }

        public Thickness Padding { get; set; }

        public bool IsTabStop { get; set; } = true;

        /// <summary>Gets the focused control, or null.</summary>
        internal static Control Focused => focused;

        /// <summary>Gets the root of the control's look, where its visual state groups are.</summary>
        internal virtual UIElement TemplateRoot => this.templateRoot;

        internal override IEnumerable<object> TreeChildren
        {
            get
            {
                if (this.templateRoot != null)
                {
                    yield return this.templateRoot;
                }
            }
        }

        protected object DefaultStyleKey { get; set; }

        public bool Focus()
        {
            // Silverlight's Focus also refuses a control whose IsTabStop is false or which isn't
            // in the visual tree. This stub checks only IsEnabled, so any enabled control takes
            // the focus.
            if (!this.IsEnabled)
            {
                return false;
            }

            if (focused != this)
            {
                var old = focused;
                focused = this;
                if (old != null)
                {
                    old.OnLostFocus(new RoutedEventArgs { OriginalSource = old });
                    old.RaiseLostFocus();
                }

                this.OnGotFocus(new RoutedEventArgs { OriginalSource = this });
                this.RaiseGotFocus();
            }

            return true;
        }

        /// <summary>
        /// Builds the template of the control's default style once, as the platform does before the control first shows:
        /// the template's tree becomes the control's look, then OnApplyTemplate.
        /// </summary>
        internal void ApplyDefaultTemplate()
        {
            var key = this.DefaultStyleKey as Type;
            if (this.templateRoot != null || key == null)
            {
                return;
            }

            // Only the default style's Template setter is looked at. Silverlight also applies a
            // Template property or one set by an explicit Style, but this stub has neither, so
            // such templates are never built.
            var style = XamlLoader.DefaultStyles(key.Assembly)[key] as Style;
            var template = style?.Setters.Find(setter => Equals(setter.Property, "Template"))?.Value as ControlTemplate;
            this.templateRoot = template?.Build() as UIElement;
            if (this.templateRoot != null)
            {
                Attach(this, this.templateRoot);
                this.OnApplyTemplate();
            }
        }

        /// <summary>Takes the focus away (the host taps elsewhere).</summary>
        internal static void Unfocus()
        {
            var old = focused;
            focused = null;
            if (old != null)
            {
                old.OnLostFocus(new RoutedEventArgs { OriginalSource = old });
                old.RaiseLostFocus();
            }
        }

        protected DependencyObject GetTemplateChild(string childName)
        {
            // Silverlight looks the name up only in the applied template's name scope. This stub
            // calls FindName on the control itself, so a name outside the template can also be
            // found.
            return this.FindName(childName) as DependencyObject;
        }

        protected virtual void OnGotFocus(RoutedEventArgs e)
        {
        }

        protected virtual void OnLostFocus(RoutedEventArgs e)
        {
        }

        protected virtual void OnManipulationStarted(Input.ManipulationStartedEventArgs e)
        {
        }

        protected virtual void OnManipulationCompleted(Input.ManipulationCompletedEventArgs e)
        {
        }

        protected virtual void OnMouseLeftButtonUp(Input.MouseButtonEventArgs e)
        {
        }

        protected virtual void OnTap(Input.GestureEventArgs e)
        {
        }

        internal override void OnPropertyChangedInternal(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChangedInternal(dp, oldValue, newValue);
            if (dp == IsEnabledProperty)
            {
                this.IsEnabledChanged?.Invoke(this, new DependencyPropertyChangedEventArgs(dp, oldValue, newValue));
            }
        }

        /// <summary>Lets the control's own overrides see the touches the host makes.</summary>
        internal void RaiseControlTouch(string what, EventArgs e)
        {
            switch (what)
            {
                case "ManipulationStarted":
                    this.OnManipulationStarted((Input.ManipulationStartedEventArgs)e);
                    break;
                case "ManipulationCompleted":
                    this.OnManipulationCompleted((Input.ManipulationCompletedEventArgs)e);
                    break;
                case "MouseLeftButtonUp":
                    this.OnMouseLeftButtonUp((Input.MouseButtonEventArgs)e);
                    break;
                case "Tap":
                    this.OnTap((Input.GestureEventArgs)e);
                    break;
            }
        }
    }

    /// <summary>A control that shows one piece of content.</summary>
    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(ContentControl), new PropertyMetadata((object)null));

        public static readonly DependencyProperty ContentTemplateProperty =
            DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(ContentControl), new PropertyMetadata((object)null));

        private UIElement shown;

        public object Content
        {
            get { return this.GetValue(ContentProperty); }
            set { this.SetValue(ContentProperty, value); }
        }

        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)this.GetValue(ContentTemplateProperty); }
            set { this.SetValue(ContentTemplateProperty, value); }
        }

        internal override UIElement TemplateRoot => this.shown;

        internal override IEnumerable<object> TreeChildren
        {
            get
            {
                if (this.shown != null)
                {
                    yield return this.shown;
                }
                else if (this.Content != null)
                {
                    yield return this.Content;
                }
            }
        }

        protected virtual void OnContentChanged(object oldContent, object newContent)
        {
        }

        internal override void OnPropertyChangedInternal(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChangedInternal(dp, oldValue, newValue);
            if (dp == ContentProperty || dp == ContentTemplateProperty)
            {
                this.Show();
                if (dp == ContentProperty)
                {
                    this.OnContentChanged(oldValue, newValue);
                }
            }
        }

        /// <summary>Shows the content: itself when it is an element, else the content template's tree for it.</summary>
        private void Show()
        {
            var old = this.shown;
            var content = this.Content;
            UIElement next = content as UIElement;
            // When there is no ContentTemplate, content that isn't an element builds no element
            // here. Silverlight would show its ToString text in a TextBlock; here it stays only as
            // a raw tree child.
            if (next == null && content != null && this.ContentTemplate != null)
            {
                var built = this.ContentTemplate.LoadContent() as FrameworkElement;
                if (built != null)
                {
                    built.DataContext = content;
                    next = built;
                }
            }

            if (old == next)
            {
                return;
            }

            this.shown = next;
            if (old != null)
            {
                Detach(this, old);
            }

            if (next != null)
            {
                Attach(this, next);
            }
        }
    }

    /// <summary>Shows content in a template (used as the container of items).</summary>
    public class ContentPresenter : FrameworkElement
    {
        private readonly ContentControl inner = new ContentControl();

        public ContentPresenter()
        {
            Attach(this, this.inner);
        }

        public object Content
        {
            get { return this.inner.Content; }
            set { this.inner.Content = value; }
        }

        public DataTemplate ContentTemplate
        {
            get { return this.inner.ContentTemplate; }
            set { this.inner.ContentTemplate = value; }
        }

        internal override IEnumerable<object> TreeChildren => this.inner.TreeChildren;
    }

    /// <summary>A control made of other elements (its XAML).</summary>
    [ContentProperty("Content")]
    public class UserControl : Control
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(UIElement), typeof(UserControl), new PropertyMetadata((object)null));

        public UIElement Content
        {
            get { return (UIElement)this.GetValue(ContentProperty); }
            set { this.SetValue(ContentProperty, value); }
        }

        internal override UIElement TemplateRoot => this.Content;

        internal override IEnumerable<object> TreeChildren
        {
            get
            {
                if (this.Content != null)
                {
                    yield return this.Content;
                }
            }
        }

        internal override void OnPropertyChangedInternal(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChangedInternal(dp, oldValue, newValue);
            if (dp == ContentProperty)
            {
                Detach(this, oldValue);
                Attach(this, newValue);
            }
        }
    }
}
