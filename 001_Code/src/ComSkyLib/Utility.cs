/*
 * Bridges managed phone code to a native COM library. Initialize registers the bridge DLL, checks
 * its version against this assembly, and gives it the app data path, a callback object and the
 * device id; the other calls that touch the native factory need this done first. Log files live in
 * isolated storage and are tracked by an index file with one name per line, which the register,
 * list and delete helpers read and rewrite. Each log uploads asynchronously: a HEAD request
 * authenticates, a multipart POST sends the file over the same cookie jar, and LogUploadComplete
 * reports the outcome. Native debug text and call-state changes come back through listener objects
 * and are raised as static events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using System.Net;
using System.Reflection;
using Microsoft.Phone.InteropServices;
using Microsoft.Phone.Info;
using SkyLibInterop;

namespace ComSkyLib {
    public static class Utility {
        /// <summary>
        /// Class id registered together with the bridge DLL in Initialize, before the factory
        /// object is created.
        /// </summary>
        private static readonly Guid CoCyvotraFactoryClassGuid = new Guid("094886E1-42F5-4F48-89F5-1BF6442EE9DC");
        /// <summary>
        /// Shared native factory, null until Initialize creates it; the wrappers here and in
        /// ProximityPowerManagement call through it.
        /// </summary>
        internal static ICyvotraFactory cyvotraFactory;
        /// <summary>
        /// Set only at the end of Initialize, after every step has succeeded; GetVideoBinding and
        /// the debug event check it.
        /// </summary>
        internal static bool initialized = false;
        /// <summary>
        /// Name of the isolated storage index file that lists log names, one per line in UTF-8.
        /// </summary>
        private static readonly string logIndexName = "SkyLibLogs";
        /// <summary>
        /// Store path given to Initialize; GetFullLogPath puts it in front of each new log name.
        /// </summary>
        private static string m_isolatedStorePath;
        /// <summary>
        /// The steps run in order because the version check needs the factory and the factory setup
        /// needs the check to pass. Once initialized, later calls do nothing; if any step throws,
        /// initialized stays false and a later call repeats every step.
        /// </summary>
        public static void Initialize( string isolatedStorePath ) {
            if ( !initialized ) {
                m_isolatedStorePath = isolatedStorePath;
                Devices.Initialize();

                UInt32 hresult = ComBridge.RegisterComDll( "CyvotraCOMBridge.dll",
                  Utility.CoCyvotraFactoryClassGuid );

                // An HRESULT with its top bit set is a failure code, so any value above 0x7FFFFFFF
                // means the DLL could not be registered.
                if ( hresult > 0x7FFFFFFF ) {
                    throw new NotSupportedException( "Unable to load CyvotraCOMBridge.dll" );
                }
                
                cyvotraFactory = new CCyvotraFactoryClass();
                string comBridgeVersion = cyvotraFactory.GetVersion();
                string assemblyVersion = GetAssemblyVersion();
                // Ordinal comparison: the native bridge must report exactly the same string as
                // this assembly's file version, or initialization stops here.
                if ( string.CompareOrdinal( comBridgeVersion, assemblyVersion ) != 0 ) {
                    throw new NotSupportedException( "DLL version mismatch: comBridgeVersion " + comBridgeVersion + " assemblyVersion" + assemblyVersion );
                }
                cyvotraFactory.SetAppDataDir( isolatedStorePath );
                cyvotraFactory.SetInternalCallbacksInterface( new InternalCallbacks() );

                object uid = null;
                uid = Microsoft.Phone.Info.DeviceExtendedProperties.GetValue( "DeviceUniqueId" );
                byte[] byteuid = uid as byte[];
                // The device id must be exactly 20 bytes; any other length aborts initialization
                // before the id reaches the native side.
                if ( byteuid.Length != 20 ) {
                    throw new PlatformNotSupportedException( "Unexpected length of DeviceUniqueId!" );
                }
                cyvotraFactory.SetDeviceUniqueId( byteuid );

                initialized = true;
            }
        }

        /// <summary>
        /// Asks the native factory for its video binding; any exception from the native call is
        /// swallowed and turns into null.
        /// </summary>
        public static object GetVideoBinding() {
            if ( !initialized ) {
                return false;
            }

            object videoBinding = null;
            try {
                cyvotraFactory.GetVideoBinding( out videoBinding );
            } catch {
                return null;
            }
            return videoBinding;
        }

        public static string GetSkyLibVersion() {
            return GetAssemblyVersion();
        }

        /// <summary>
        /// Reads the first AssemblyFileVersionAttribute of this assembly; both the version check in
        /// Initialize and GetSkyLibVersion use it.
        /// </summary>
        private static string GetAssemblyVersion() {
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            var attributes = currentAssembly.GetCustomAttributes( typeof( AssemblyFileVersionAttribute ), true );
            var attribute = ( AssemblyFileVersionAttribute ) attributes[ 0 ];
            return attribute.Version;
        }

        /// <summary>
        /// Builds a name from the local time down to the minute, so two calls within the same
        /// minute produce the same name.
        /// </summary>
        private static string GetNewLogName()
        {
            return "SkyLib." + System.DateTime.Now.ToString("yyyyMMdd-HHmm") + ".log";
        }

        /// <summary>
        /// Appends the name plus a newline to the index and creates the index file on first use; it
        /// does not check whether the name is already listed.
        /// </summary>
        public static void RegisterLogName( string name )
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
            IsolatedStorageFileStream indexStream = null;
            if ( !isoStore.FileExists( logIndexName ) )
            {
                indexStream = isoStore.CreateFile( logIndexName );
            }
            else
            {
                indexStream = isoStore.OpenFile( logIndexName, FileMode.Append );
            }
            string entry = name + '\n';
            byte[] buffer = Encoding.UTF8.GetBytes( entry );
            indexStream.Write( buffer, 0, buffer.Length );
            indexStream.Close();
        }

        /// <summary>
        /// Registers a fresh name in the index and returns the store path joined to it with a
        /// backslash; the log file itself is not created here.
        /// </summary>
        public static string GetFullLogPath()
        {
            string name = GetNewLogName();
            RegisterLogName(name);
            return m_isolatedStorePath + "\\" + name ;
        }

        /// <summary>
        /// Returns null when no index exists, which callers treat differently from an empty list;
        /// each line is trimmed and blank lines are skipped.
        /// </summary>
        public static List<string> GetLogNames()
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
            if ( !isoStore.FileExists( logIndexName ) )
            {
                return null;
            }
            List<string> logList = new List<string>();
            using ( IsolatedStorageFileStream indexStream = isoStore.OpenFile( logIndexName, FileMode.Open, FileAccess.Read ) )
            {
                 StreamReader textReader = new StreamReader( indexStream );
                 while ( textReader.Peek() >= 0 )
                 {
                     string logName = textReader.ReadLine().Trim();
                     if ( logName.Length > 0 )
                     {
                         logList.Add( logName );
                     }

                 }
                 textReader.Close();
            }
            return logList;
        }

        /// <summary>
        /// Starts one independent uploader per name. Each call returns once its first request has
        /// begun, so results arrive later through LogUploadComplete.
        /// </summary>
        public static void UploadLogs( string username, string password, List<string> logs )
        {
            foreach ( string log in logs)
            {
                 LogUploader logUploader = new LogUploader();
                 logUploader.HttpUploadLog( username, password, log );
            }
        }

        /// <summary>
        /// The returned count is the number of uploads started, not the number that succeeded; 0
        /// also covers a missing index.
        /// </summary>
        public static int UploadAllLogs( string username, string password )
        {
           List<string> logList = GetLogNames();
           if ( logList == null )
           {
               return 0;
           }
           UploadLogs( username, password, logList );
           return logList.Count;
        }

        /// <summary>
        /// Deletes the given files and rewrites the index with the names left over. If the index is
        /// missing or empty, nothing is deleted. A file that fails to delete keeps its entry, and
        /// List.Remove drops only the first match, so a name listed twice keeps one entry.
        /// </summary>
        public static void DeleteLogs( List<string> logs )
        {
             List<string> logList = GetLogNames();
             if ( logList == null || logList.Count == 0)
             {
                 return;
             }
             IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
             foreach ( string logName in logs )
             {
                 try
                 {
                     isoStore.DeleteFile( logName );
                     logList.Remove(logName);
                 }
                 catch ( Exception )
                 {
                 }
             }
             // The index is rebuilt from scratch, and the remaining entries keep their order.
             WriteLogNameIndex( logList );
        }

        /// <summary>
        /// Raised once per upload outcome, usually from an async web callback. WebResponse is null
        /// when writing the request body failed, and it can be null for a WebException that carries
        /// no response.
        /// </summary>
        public static event OnLogUploadComplete LogUploadComplete;

        public class OnLogUploadCompleteArgs : EventArgs
        {
            public string LogName { get; set; }
            public HttpWebResponse WebResponse { get; set; }
        }

        public delegate void OnLogUploadComplete( object sender, OnLogUploadCompleteArgs e);

        /// <summary>
        /// One instance carries one upload through three callbacks: the HEAD response, the request
        /// stream and the POST response. Status tells OnGetResponse which of the two responses it
        /// is handling.
        /// </summary>
        internal class LogUploader
        {
            private readonly string UserAgent = "WP7 Cyvotra Log Uploader";
            /// <summary>
            /// The SKYLIB_LOG_SERVER environment variable overrides the built-in base address; it
            /// must end with a slash, because upload paths are appended to it directly.
            /// </summary>
            private static string Server { get { return Environment.GetEnvironmentVariable( "SKYLIB_LOG_SERVER" ) ?? "https://devlogs.example/"; } }
            private string LogName { get; set; }
            private HttpWebRequest Request { get; set; }
            private string Boundary { get; set; }
            private byte[] BoundaryBytes { get; set; }
            private CookieContainer CookieJar { get; set; }
            private ICredentials Credentials { get; set; }

            private enum EStatus
            {
                AUTHENTICATION, 
                UPLOAD
            };

            private EStatus Status { get; set; }

            private void FireUploadCompleteEvent( HttpWebResponse response )
            {
                if ( LogUploadComplete != null )
                {
                    OnLogUploadCompleteArgs e = new OnLogUploadCompleteArgs();
                    e.LogName = LogName;
                    e.WebResponse = response;
                    LogUploadComplete( this, e );
                }
            }

            /// <summary>
            /// Any WebException ends the upload and reports the error response carried by the
            /// exception, which may be null.
            /// </summary>
            private void OnGetResponse( IAsyncResult ar )
            {
                HttpWebResponse webResponse = null;

                try
                {
                    webResponse = ( HttpWebResponse ) Request.EndGetResponse( ar );
                }
                catch ( WebException we100)
                {
                    webResponse = ( HttpWebResponse ) we100.Response;
                    FireUploadCompleteEvent( webResponse );
                    return;
                }


                switch ( Status )
                {
                // The HEAD succeeded, so a POST to the upload form is built with the same
                // credentials and cookie jar, and any session cookies from the HEAD go with it.
                case EStatus.AUTHENTICATION:
                     {
                     HttpWebRequest uploadRequest = ( HttpWebRequest ) WebRequest.Create( Server + "logmanager/uploads/upload_form/" );
                     uploadRequest.Credentials = Credentials;
                     uploadRequest.Method = "POST";
                     uploadRequest.UserAgent = UserAgent;
                     uploadRequest.ContentType = "multipart/form-data; boundary=" + Boundary;
                     uploadRequest.CookieContainer = CookieJar;
                     // Request and Status must be updated before BeginGetRequestStream, because
                     // OnGetRequestStream and the next OnGetResponse read them.
                     Request = uploadRequest;
                     Status = EStatus.UPLOAD;
                     uploadRequest.BeginGetRequestStream( new AsyncCallback( OnGetRequestStream ), this );
                     }
                     break;
                 // The POST response ends the upload.
                 case EStatus.UPLOAD:
                         FireUploadCompleteEvent(webResponse);
                         break;
                 default:
                         break;
                }
            }

            /// <summary>
            /// Writes the multipart body: the note and submit fields, then the file part named
            /// file_1, then the closing boundary. Each BoundaryBytes starts with CRLF, so it also
            /// ends the part before it.
            /// </summary>
            private void OnGetRequestStream( IAsyncResult ar )
            {
                Stream stream = Request.EndGetRequestStream( ar );
                try
                {
                Dictionary<string, string> values = new Dictionary<string, string>();
                values.Add("note","");
                values.Add( "submit", "Upload" );
                string template = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";

                // Write the fields.
                foreach ( string key in values.Keys )
                {
                    stream.Write( BoundaryBytes, 0, BoundaryBytes.Length );
                    string item = string.Format( template, key, values[ key ] );
                    byte[] itemBytes = System.Text.Encoding.UTF8.GetBytes( item );
                    stream.Write( itemBytes, 0, itemBytes.Length );
                }
                // This boundary opens the file part.
                stream.Write( BoundaryBytes, 0, BoundaryBytes.Length );
                string headerTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n";
                string header = string.Format( headerTemplate, "file_1", LogName, "application/octet-stream" );
                byte[] headerBytes = System.Text.Encoding.UTF8.GetBytes( header );
                stream.Write( headerBytes, 0, headerBytes.Length );

                // Write the file.
                IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
                // The log name is used directly as the isolated storage path, and the file is
                // copied in 4 KB chunks.
                using ( IsolatedStorageFileStream fileStream = isoStore.OpenFile( LogName, FileMode.Open, FileAccess.Read ) )
                {
                    byte[] buffer = new byte[ 4096 ];
                    int bytesRead = 0;
                    while ( ( bytesRead = fileStream.Read( buffer, 0, buffer.Length ) ) != 0 )
                    {
                        stream.Write( buffer, 0, bytesRead );
                    }
                }


                // Write the trailer.
                byte[] trailer = System.Text.Encoding.UTF8.GetBytes("\r\n--" + Boundary + "--\r\n");
                // The trailing double dash after the boundary marks the end of the multipart body.
                stream.Write( trailer, 0, trailer.Length );

                // Dump the posted data. Debug. (Only where the request stream can be read back, as Silverlight's could.)
                if ( stream.CanSeek ) {
                stream.Seek( 0, SeekOrigin.Begin );
                StreamReader reader = new StreamReader( stream );
                reader.ReadToEnd();
                }
                }
                catch ( Exception )
                {
                    // Any failure while building the body closes the stream and reports a null
                    // response; no POST response is requested.
                    stream.Close();
                    FireUploadCompleteEvent( null );
                    return;
                }
                stream.Close();

                // The response is requested only after the body stream is closed; its callback
                // runs in the UPLOAD state.
                Request.BeginGetResponse( new AsyncCallback( OnGetResponse ), this );
            }

            /// <summary>
            /// Stores the upload state and sends a HEAD to the server root; the rest of the upload
            /// continues in the callbacks. A WebException raised here is reported through the
            /// event, while any other exception is swallowed with no event.
            /// </summary>
            public void HttpUploadLog( string username, string password, string logName )
            {
                try
                {

                    // The boundary ends with the current tick count in hex, so it is unlikely to
                    // appear inside the log contents.
                    string boundary = "---------------------------" + System.DateTime.Now.Ticks.ToString( "x" );
                    byte[] boundaryBytes = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");

                    ICredentials myCredentials = new NetworkCredential( username, password );
                    CookieContainer myCookies = new CookieContainer();

                    HttpWebRequest hbytesr = ( HttpWebRequest ) WebRequest.Create( Server );
                    hbytesr.Credentials = myCredentials;
                    hbytesr.Method = "HEAD";
                    hbytesr.UserAgent = UserAgent;
                    hbytesr.CookieContainer = myCookies;
                    LogName = logName;
                    Request = hbytesr;
                    Boundary = boundary;
                    BoundaryBytes = boundaryBytes;
                    CookieJar = myCookies;
                    Status = EStatus.AUTHENTICATION;
                    Credentials = myCredentials;
                    hbytesr.BeginGetResponse( new AsyncCallback( OnGetResponse ), this );
                    return;
                }
                catch ( WebException webException )
                {
                    FireUploadCompleteEvent( ( HttpWebResponse ) webException.Response );
                }
                catch ( Exception )
                {
                }
                return;
            }
        }

        /// <summary>
        /// Subscribing before Initialize throws. The native side has a listener only while there is
        /// at least one subscriber.
        /// </summary>
        public static event OnDebugMessageReceived DebugMessageReceived
        {
            // Lazily create the debug listener the first time a subscriber is added.
            add
            {
                if ( !initialized )
                {
                    throw new NotSupportedException( "You must initialize first!" );
                }
                if ( m_debugListener == null )
                {
                    m_debugListener = new DebugListener();
                    cyvotraFactory.SetDebugListener( m_debugListener );
                }
                m_debugMessageReceived += value;
            }
            // If the last delegate is removed, release the debug listener.
            remove
            {
                m_debugMessageReceived -= value;
                if ( m_debugMessageReceived == null )
                {
                    if ( m_debugListener != null )
                    {
                        cyvotraFactory.SetDebugListener( null );
                    }
                    m_debugListener = null;
                }
            }
        }
        /// <summary>
        /// Non-null while a listener is registered with the native factory.
        /// </summary>
        internal static DebugListener m_debugListener = null;
        private static OnDebugMessageReceived m_debugMessageReceived = null;
        public delegate void OnDebugMessageReceived( OnDebugMessageReceivedArgs args );
        public class OnDebugMessageReceivedArgs : EventArgs
        {
            public string Message { get; set; }
        }

        /// <summary>
        /// Called by native code. The delegate is copied to a local first, so an unsubscribe
        /// between the null check and the call cannot leave it null.
        /// </summary>
        internal class DebugListener : IDebugListener
        {
            void IDebugListener.OnDebugPrint( string message )
            {
                 OnDebugMessageReceivedArgs args = new OnDebugMessageReceivedArgs();
                 args.Message = message;
                 OnDebugMessageReceived handler = m_debugMessageReceived;
                 if ( handler != null )
                 {
                     handler( args );
                 }
            }
        }

        /// <summary>
        /// FileMode.Create truncates the old index. An empty list leaves an empty index file, which
        /// GetLogNames then reports as an empty list rather than null.
        /// </summary>
        private static void WriteLogNameIndex( List<string> logNames )
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
            using ( IsolatedStorageFileStream indexStream = isoStore.OpenFile( logIndexName, FileMode.Create, FileAccess.Write ) )
            {
                foreach ( string logName in logNames)
                {
                   string entry = logName + '\n';
                   byte[] buffer = Encoding.UTF8.GetBytes(entry);
                   indexStream.Write( buffer, 0, buffer.Length );
                }
            }
        }

        public static void DeleteAllLogs()
        {
            // With no index, GetLogNames returns null, and DeleteLogs returns before it would
            // iterate the list.
            DeleteLogs( GetLogNames() );
        }

        /// <summary>
        /// Must run after Initialize. Drops the native listener and, if one was registered,
        /// registers a new instance; subscribers stay attached because they are stored in
        /// m_debugMessageReceived.
        /// </summary>
        public static void ResetDebugListener()
        {
            cyvotraFactory.SetDebugListener(null);
            if ( m_debugListener != null)
            {
                m_debugListener = new DebugListener();
                cyvotraFactory.SetDebugListener( m_debugListener );
            }
        }

        public delegate void OnCallNotification( CallState state );

        public static event OnCallNotification CallNotification;

        /// <summary>
        /// Native states map by position: 0 is UNKNOWN and 5 is ON_HOLD.
        /// </summary>
        public enum CallState
        {
            UNKNOWN,
            NEW_OUTGOING,
            NEW_INCOMING,
            CONNECTED,
            DISCONNECTED, 
            ON_HOLD
        };


        /// <summary>
        /// Registered with the native factory in Initialize; only call notifications are forwarded,
        /// and the other callbacks do nothing.
        /// </summary>
        private class InternalCallbacks : IInternalCallbacks
        {                

            void IInternalCallbacks.OnThreadCreated()
            {
            }

            void IInternalCallbacks.OnNativeException( string message )
            {
            }

            void IInternalCallbacks.OnCallNotification( uint state )
            {
                 if ( Utility.CallNotification != null )
                 {
                     // The native uint is cast directly, so 3 becomes CONNECTED; a value above 5
                     // becomes an unnamed CallState.
                     Utility.CallNotification( (CallState) state );
                 }
            }
        }
    }
}
