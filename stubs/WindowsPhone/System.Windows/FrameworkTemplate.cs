// Stand-in for Silverlight's templates (DataTemplate, ControlTemplate, ItemsPanelTemplate): LoadContent builds
// the template's XAML anew each time.
namespace System.Windows
{
    /// <summary>The base of templates: a factory of element trees.</summary>
    public abstract class FrameworkTemplate : DependencyObject
    {
        /// <summary>Gets or sets what builds one copy of the template's tree (set by the XAML loader).</summary>
        internal Func<DependencyObject> Factory { get; set; }

        internal DependencyObject Build()
        {
            return this.Factory?.Invoke();
        }
    }

    /// <summary>The look of a control (the Template of its style).</summary>
    public class ControlTemplate : FrameworkTemplate
    {
        public Type TargetType { get; set; }
    }

    /// <summary>The tree that shows one data item.</summary>
    public class DataTemplate : FrameworkTemplate
    {
        public DependencyObject LoadContent()
        {
            return this.Build();
        }
    }
}
