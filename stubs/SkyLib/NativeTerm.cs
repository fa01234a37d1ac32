// Stand-in for the native engine's search term (SkyLibInterop.ITerm): a metatag with a condition.
namespace SkyLibInterop
{
    /// <summary>A search term.</summary>
    public sealed class NativeTerm : NativeMetatag, ITerm
    {
        /// <summary>Gets or sets the condition (Term.CONDITION).</summary>
        internal uint Condition { get; set; }
    }
}
