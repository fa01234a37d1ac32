namespace Cyvotra.ViewModels
{
    /// <summary>
    /// Orientation and pivot header values give commands to the view rather than describe its
    /// current state.
    /// </summary>
    public enum ConversationState
    {
        Default,            

        /// <summary>
        /// Used to force set Portrait orientation.
        /// </summary>
        OrientationPortrait,

        /// <summary>
        /// Used to force set LandscapeLeft orientation.
        /// </summary>
        OrientationLandscapeLeft,

        /// <summary>
        /// Used to force set LandscapeRight orientation.
        /// </summary>
        OrientationLandscapeRight,

        PivotHeaderVisible,

        PivotHeaderHidden,

        /// <summary>
        /// Navigation events are also delivered as states.
        /// </summary>
        NavigatedTo,

        NavigatedFrom
    }
}
