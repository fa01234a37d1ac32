// Stand-in for SkyLibInterop.PROPKEY of the native engine: the property keys that ComSkyLib's Transfer.cs names.
namespace SkyLibInterop
{
    /// <summary>Property keys of the native Transfer object (the same numbers as ComSkyLib.PROPKEY).</summary>
    public enum PROPKEY : uint
    {
        TRANSFER_TYPE = 321,
        TRANSFER_PARTNER_HANDLE = 324,
        TRANSFER_PARTNER_DISPNAME = 328,
        TRANSFER_STATUS = 333,
        TRANSFER_FAILUREREASON = 337,
        TRANSFER_STARTTIME = 341,
        TRANSFER_FINISHTIME = 345,
        TRANSFER_FILEPATH = 348,
        TRANSFER_FILENAME = 352,
        TRANSFER_FILESIZE = 356,
        TRANSFER_BYTESTRANSFERRED = 360,
        TRANSFER_BYTESPERSECOND = 365,
        TRANSFER_CHATMSG_GUID = 370,
        TRANSFER_CHATMSG_INDEX = 373,
        TRANSFER_CONVO_ID = 393,
    }
}
