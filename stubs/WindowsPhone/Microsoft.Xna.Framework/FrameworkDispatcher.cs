// Stand-in for Microsoft.Xna.Framework.FrameworkDispatcher: inert (the stand-in's XNA has nothing to pump).
namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Pumps the XNA framework's messages.
    /// </summary>
    public static class FrameworkDispatcher
    {
        /// <summary>
        /// Pumps the messages (nothing to do).
        /// </summary>
        public static void Update()
        {
        }
    }
}
