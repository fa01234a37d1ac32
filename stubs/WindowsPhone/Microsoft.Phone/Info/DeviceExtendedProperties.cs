// Stand-in for Microsoft.Phone.Info.DeviceExtendedProperties (Windows Phone): the device's extended properties.
namespace Microsoft.Phone.Info
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    /// <summary>The device's extended properties: DeviceUniqueId, a 20-byte id kept per installation, and the device's name and maker.</summary>
    public static class DeviceExtendedProperties
    {
        private static readonly object Gate = new object();
        private static byte[] deviceUniqueId;

        /// <summary>Gets a property: "DeviceUniqueId" gives the 20-byte id (made once and kept in a file under the user's home), "DeviceName" and "DeviceManufacturer" the stand-in's; other names give null.</summary>
        public static object GetValue(string propertyName)
        {
            switch (propertyName)
            {
                case "DeviceName":
                    return "PhoneHost";
                case "DeviceManufacturer":
                    return "Stand-in";
                case "DeviceUniqueId":
                    break;
                default:
                    return null;
            }

            lock (Gate)
            {
                return (byte[])(deviceUniqueId ??= LoadOrCreate()).Clone();
            }
        }

        private static byte[] LoadOrCreate()
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile, Environment.SpecialFolderOption.Create), ".cyvotra");
            var file = Path.Combine(folder, "DeviceUniqueId");
            try
            {
                if (File.Exists(file))
                {
                    var kept = File.ReadAllBytes(file);
                    if (kept.Length == 20)
                    {
                        return kept;
                    }
                }

                var id = RandomNumberGenerator.GetBytes(20);
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(file, id);
                return id;
            }
            catch (IOException)
            {
                return RandomNumberGenerator.GetBytes(20);
            }
            catch (UnauthorizedAccessException)
            {
                return RandomNumberGenerator.GetBytes(20);
            }
        }
    }
}
