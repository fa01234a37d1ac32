namespace Cyvotra.Common
{
    /// <summary>
    /// The direction in which the user swiped, which picks the way the secondary texts slide.
    /// </summary>
    public enum SwipeDirection
    {
        /// <summary>
        /// Swiped towards the left.
        /// </summary>
        Left,

        /// <summary>
        /// Swiped towards the right.
        /// </summary>
        Right
    }
}
