/*
 * Log levels shared with the native logger; each value is a distinct power of two, so every level
 * occupies its own bit from 1 up to 32768.
 */
namespace Cyvotra.Vpwp7.ComBridge
{
    /// <summary>
    /// Log levels understood by the logger
    /// </summary>
    public enum LogLevel
    {
        Error = 1,
        Warning = 2,
        Info = 4,
        Api = 8,
        Fatal = 16,
        Locking = 32,
        Memory = 64,
        Quality = 128,
        Command = 256,
        Lifetime = 512,
        Realtime = 1024,
        Media = 2048,
        Parse = 4096,
        Test = 8192,
        Reserved4 = 16384,
        Reserved8 = 32768
    }
}
