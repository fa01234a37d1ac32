// Stand-in for Microsoft.Xna.Framework.Graphics.GraphicsDevice: inert (the stand-in draws nothing).
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// The phone's graphics device.
    /// </summary>
    public class GraphicsDevice
    {
        /// <summary>
        /// Shares the device with Silverlight's rendering, or gives it back (nothing changes).
        /// </summary>
        /// <param name="enabled">Whether the device is shared.</param>
        public void SetSharingMode(bool enabled)
        {
        }

        /// <summary>
        /// Clears the screen to a colour (nothing is drawn).
        /// </summary>
        /// <param name="color">The colour.</param>
        public void Clear(Color color)
        {
        }
    }
}
