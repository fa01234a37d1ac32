// Stand-in for Silverlight's System.ComponentModel.DesignerProperties: the app never runs in a designer.
namespace System.ComponentModel
{
    /// <summary>
    /// Tells whether the code runs in a designer.
    /// </summary>
    public static class DesignerProperties
    {
        /// <summary>
        /// Gets a value indicating whether the code runs in a designer (never).
        /// </summary>
        public static bool IsInDesignTool
        {
            get { return false; }
        }
    }
}
