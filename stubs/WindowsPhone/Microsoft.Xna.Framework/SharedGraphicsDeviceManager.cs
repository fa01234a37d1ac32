// Stand-in for Microsoft.Xna.Framework.SharedGraphicsDeviceManager: the application's one (inert) graphics device.
namespace Microsoft.Xna.Framework
{
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Gives the graphics device that XNA drawing shares with Silverlight.
    /// </summary>
    public class SharedGraphicsDeviceManager
    {
        private static readonly SharedGraphicsDeviceManager current = new SharedGraphicsDeviceManager();

        /// <summary>
        /// Gets the application's manager.
        /// </summary>
        public static SharedGraphicsDeviceManager Current => current;

        /// <summary>
        /// Gets the graphics device.
        /// </summary>
        public GraphicsDevice GraphicsDevice { get; } = new GraphicsDevice();
    }
}
