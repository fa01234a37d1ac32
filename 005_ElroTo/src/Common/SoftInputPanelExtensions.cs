namespace Cyvotra.Common
{
    using System.Reflection;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
    using Microsoft.Phone.Controls;

    /// <summary>
    /// Lets a page follow the soft input panel (SIP): when the keyboard opens the phone shifts the root frame up.
    /// </summary>
    public static class SoftInputPanelExtensions
    {
        private const string RootFrameTransformPropertyName = "RootFrameTransformProperty";

        /// <summary>
        /// Binds the page's RootFrameTransform dependency property to the vertical shift of the root frame,
        /// so that the page's change callback runs each time the keyboard opens or closes.
        /// </summary>
        /// <param name="page">The page; it declares a static RootFrameTransformProperty.</param>
        public static void BeginListenForSIPChanged(this PhoneApplicationPage page)
        {
            VerifyArgument.IsNotNull(page, "page");

            // FlattenHierarchy lets the static field sit on a base class of the page. Only a
            // public static field is found.
            FieldInfo field = page.GetType().GetField(RootFrameTransformPropertyName, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            DependencyProperty property = field == null ? null : field.GetValue(null) as DependencyProperty;
            PhoneApplicationFrame frame = Application.Current == null ? null : Application.Current.RootVisual as PhoneApplicationFrame;
            // Without the property or a phone frame, the page simply does not listen and no error
            // is raised.
            if (property == null || frame == null)
            {
                return;
            }

            TranslateTransform shift = frame.RenderTransform as TranslateTransform;
            TransformGroup group = frame.RenderTransform as TransformGroup;
            // Only the direct children of a TransformGroup are searched, and the first
            // TranslateTransform wins.
            if (shift == null && group != null)
            {
                foreach (Transform transform in group.Children)
                {
                    shift = transform as TranslateTransform;
                    if (shift != null)
                    {
                        break;
                    }
                }
            }

            if (shift != null)
            {
                // The binding follows the transform's Y, so every shift of the frame reaches the
                // page's property and its change callback.
                page.SetBinding(property, new Binding("Y") { Source = shift });
            }
        }
    }
}
