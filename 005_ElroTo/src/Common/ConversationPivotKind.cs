namespace Cyvotra.Common
{
    /// <summary>
    /// The pivots of the one-to-one conversation page; the value is the pivot's index
    /// (chat first, profile second, the live call third).
    /// </summary>
    public enum ConversationPivotKind
    {
        /// <summary>No pivot.</summary>
        None = -1,

        /// <summary>The chat pivot.</summary>
        Chats = 0,

        /// <summary>The profile pivot, with the audio call grid.</summary>
        AudioCallGrid = 1,

        /// <summary>The live call pivot.</summary>
        Call = 2,
    }
}
