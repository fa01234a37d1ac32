// Stand-in for the native engine's metatag (SkyLibInterop.IMetatag): a key and an integer, string or binary value.
namespace SkyLibInterop
{
    /// <summary>A metatag: a property key with its value.</summary>
    public class NativeMetatag : IMetatag
    {
        /// <summary>Gets or sets the key.</summary>
        internal uint Key { get; set; }

        /// <summary>Gets or sets the value: uint, string, byte[] or null.</summary>
        internal object Value { get; set; }

        public uint GetKey179() => this.Key;

        public uint GetIntValue178() => this.Value is uint u ? u : 0;

        public string GetStrValue177() => this.Value as string;

        public byte[] GetBinValue183() => this.Value as byte[];

        public uint GetMetatagType180() => this.Value is string ? 1u : this.Value is byte[] ? 2u : 0u;

        public bool IsNull182() => this.Value == null;

        public uint GetAllocedSize181() => this.Value is string s ? (uint)s.Length : this.Value is byte[] b ? (uint)b.Length : 4u;
    }
}
