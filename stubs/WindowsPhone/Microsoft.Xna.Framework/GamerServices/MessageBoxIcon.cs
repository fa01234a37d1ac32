// Stand-in for Microsoft.Xna.Framework.GamerServices.MessageBoxIcon: the icon of a Guide message box.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The icon of a Guide message box.
    /// </summary>
    public enum MessageBoxIcon
    {
        /// <summary>No icon.</summary>
        None = 0,
    }
}
