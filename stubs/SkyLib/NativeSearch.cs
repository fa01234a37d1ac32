// Stand-in for the native engine's object search (SkyLibInterop.ISearch); no job runs one, so it finds nothing.
namespace SkyLibInterop
{
    /// <summary>An object search that finds nothing.</summary>
    public sealed class NativeSearch : NativeObject, ISearch
    {
        public bool IsValid221() => true;

        public void GetResults225(out uint[] objectIDList, uint from, uint count) => objectIDList = new uint[0];
    }
}
