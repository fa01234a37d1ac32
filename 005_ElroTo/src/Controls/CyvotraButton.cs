/*
 * A Button subclass that adds no behavior of its own.
 */
namespace Cyvotra.Controls
{
    using System.Windows.Controls;

    public class CyvotraButton : Button
    {
        public CyvotraButton()
        {
        }
    }
}
