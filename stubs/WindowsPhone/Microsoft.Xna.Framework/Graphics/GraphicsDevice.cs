// Stand-in for Microsoft.Xna.Framework.Graphics.GraphicsDevice: inert (the stand-in draws nothing).
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// The phone's graphics device.
    /// </summary>
    public class GraphicsDevice
    {
    }
}
