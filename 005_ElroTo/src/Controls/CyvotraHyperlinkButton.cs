/*
 * A HyperlinkButton subclass that adds no behavior of its own.
 */
namespace Cyvotra.Controls
{
    using System.Windows.Controls;

    public class CyvotraHyperlinkButton : HyperlinkButton
    {
        public CyvotraHyperlinkButton()
        {
        }
    }
}
