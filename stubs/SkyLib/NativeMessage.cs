// Stand-in for the native engine's message object (SkyLibInterop.IMessage).
namespace SkyLibInterop
{
    /// <summary>A message object of an engine; its properties are the message's author, time, type, body and states.</summary>
    public sealed class NativeMessage : NativeObject, IMessage
    {
        /// <summary>
        /// Empty even for a message that carries contacts, unlike the engine, which lists them.
        /// </summary>
        public bool GetContacts167(out uint[] contactObjectIDList)
        {
            contactObjectIDList = new uint[0];
            return this.Record != null;
        }

        public bool GetTransfers166(out uint[] transferObjectIDList)
        {
            transferObjectIDList = new uint[0];
            return this.Record != null;
        }

        public uint GetPermissions171() => 0; // PERM_NONE
    }
}
