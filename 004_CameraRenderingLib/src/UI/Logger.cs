/*
 * Formats managed log messages and forwards them to a native logger attached through Initialize.
 * Until a logger is attached, every Log call returns at once without formatting. The native side
 * decides which levels are active. Active messages get a one-letter level code and a fixed prefix
 * before they are sent.
 */
namespace Cyvotra.Vpwp7.UI
{
    internal static class Logger
    {
        private const string ManagedPrefix = "V: [C#] ";

        /// <summary>
        /// Stays null until Initialize runs; while it is null, all logging is silently dropped.
        /// </summary>
        private static ComBridge.IWPLogger nativeLogger = null;

        public static void Log(ComBridge.LogLevel level, string msgFormat, params object[] parameters)
        {
            if (nativeLogger != null)
            {
                bool isActive;
                // The native logger does the level filtering, so managed code has no threshold of
                // its own.
                nativeLogger.IsLogLevelActive(level, out isActive);

                if (isActive)
                {
                    string levelString;
                    bool shouldLog = true;

                    // Levels not listed here, such as Api (used by the event-argument
                    // constructors), fall to default and are dropped even when the native side
                    // reports them active.
                    switch (level)
                    {
                        case ComBridge.LogLevel.Error:
                            levelString = "E";
                            break;
                        case ComBridge.LogLevel.Warning:
                            levelString = "W";
                            break;
                        case ComBridge.LogLevel.Fatal:
                            levelString = "F";
                            break;
                        case ComBridge.LogLevel.Locking:
                            levelString = "L";
                            break;
                        case ComBridge.LogLevel.Quality:
                            levelString = "Q";
                            break;
                        case ComBridge.LogLevel.Command:
                            levelString = "C";
                            break;
                        case ComBridge.LogLevel.Realtime:
                            levelString = "R";
                            break;
                        case ComBridge.LogLevel.Parse:
                            levelString = "P";
                            break;
                        case ComBridge.LogLevel.Test:
                            levelString = "T";
                            break;
                        default:
                            shouldLog = false;
                            levelString = string.Empty;
                            break;
                    }

                    if (shouldLog)
                    {
                        // The format string and parameters must match, or string.Format throws
                        // FormatException out of Log.
                        string formattedMessage = string.Format(msgFormat, parameters);
                        // Example: Log(Warning, "fps {0}", 30) sends "V: [C#] W fps 30".
                        string message = string.Format("{0}{1} {2}", ManagedPrefix, levelString, formattedMessage);

                        // The length passed is the count of UTF-16 characters, not bytes.
                        nativeLogger.Log(message, message.Length);
                    }
                }
            }
        }

        public static void Assert(bool condition, string msgFormat, params object[] parameters)
        {
        }

        /// <summary>
        /// A second call replaces the logger; the warning goes to the old logger before the swap
        /// and the confirmation to the new one after it.
        /// </summary>
        internal static void Initialize(ComBridge.IWPLogger nativeLogger)
        {
            if(Logger.nativeLogger == null)
            {
                Logger.nativeLogger = nativeLogger;
            }
            else
            {
                Logger.Log(ComBridge.LogLevel.Error, "LOGGER BEING REPLACED");
                Logger.nativeLogger = nativeLogger;
                Logger.Log(ComBridge.LogLevel.Error, "NEW LOGGER ATTACHED");
            }
        }
    }
}
