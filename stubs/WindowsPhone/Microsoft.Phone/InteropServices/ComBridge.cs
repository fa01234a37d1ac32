// Stand-in for Microsoft.Phone.InteropServices.ComBridge (Windows Phone): registering a native COM DLL always succeeds.
namespace Microsoft.Phone.InteropServices
{
    using System;

    /// <summary>The bridge to native COM components.</summary>
    public static class ComBridge
    {
        /// <summary>Registers a native COM DLL for a class id; answers S_OK (0).</summary>
        public static uint RegisterComDll(string componentDll, Guid clsid) => 0;
    }
}
