namespace Cyvotra.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// A grid the user taps as a whole (the profile area of the user's own profile page, which opens the editing of
    /// the mood and the picture).
    /// </summary>
    public class CyvotraGrid : Grid
    {
    }
}
