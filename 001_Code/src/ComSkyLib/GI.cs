/*
 * Wraps a native object through the IGI interface and turns its callbacks into .NET events. The
 * constructor casts the object it receives, creates a GIListenerProxy and registers it with the
 * native object, so callbacks can arrive as soon as construction finishes. Each callback reaches
 * its GI only through a weak reference, wraps the raw uint or byte array in an EventArgs subclass,
 * and invokes the matching private delegate field. Those fields change only through lock-free
 * add/remove accessors. The public methods forward to the native interface, casting uint results
 * to enums and replacing null strings with empty ones.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SkyLibInterop;

namespace ComSkyLib
{
    /// <summary>
    /// Outside this assembly no instance can be made, because the only constructor is internal and
    /// takes the native object to wrap.
    /// </summary>
    public class GI
    {
        /// <summary>
        /// Typed view of the wrapped object; it is null when that object does not implement IGI,
        /// and the constructor's SetListener call through this property then throws
        /// NullReferenceException.
        /// </summary>
        internal SkyLibInterop.IGI NativeGI
        {
            get
            {
                return (this.m_NativeGI);
            }
        }

        /// <summary>
        /// The object exactly as passed to the constructor, kept next to its typed IGI view.
        /// </summary>
        internal object NativeObject
        {
            get
            {
                return (this.m_NativeObject);
            }
        }

        /// <summary>
        /// GetLibStatus and OnLibStatusChange cast native uints to this type without validation, so
        /// an unlisted number becomes an unnamed LIBSTATUS value rather than an error.
        /// </summary>
        public enum LIBSTATUS
        {
            CONSTRUCTED = 0,
            STARTING = 1,
            RUNNING = 2,
            STOPPING = 3,
            STOPPED = 4,
            FATAL_ERROR = 5
        }

        /// <summary>
        /// Filled by unchecked casts in GetConnStatus and OnConnStatusChange; for example a raw 3
        /// reads as ONLINE.
        /// </summary>
        public enum CONNSTATUS
        {
            OFFLINE = 0,
            CONNECTING = 1,
            PAUSING = 2,
            ONLINE = 3
        }

        /// <summary>
        /// Zero is the named no-error value; both GetLastFileError and the OnFileError callback
        /// cast native numbers to this type.
        /// </summary>
        public enum FILEERROR
        {
            NO_FILEERROR = 0,
            DISK_FULL = 1,
            CREATE_ERROR = 2,
            OPEN_ERROR = 3,
            READ_ERROR = 4,
            WRITE_ERROR = 5
        }

        /// <summary>
        /// Only two values are named; any other number from OnProxyAuthenticationFailure passes
        /// through as an unnamed PROXYTYPE.
        /// </summary>
        public enum PROXYTYPE
        {
            HTTPS_PROXY = 0,
            SOCKS_PROXY = 1
        }


        /// <summary>
        /// Set once in the constructor and used by every instance method, so all of them throw
        /// NullReferenceException if the cast failed.
        /// </summary>
        internal SkyLibInterop.IGI m_NativeGI;
        /// <summary>
        /// Keeps the registered proxy reachable from this wrapper for as long as the wrapper itself
        /// lives.
        /// </summary>
        internal GIListenerProxy m_GIListener;
        internal object m_NativeObject;
        /// <summary>
        /// Backing delegate for ConnStatusChangeEvent; it is null while no handler is attached, and
        /// the proxy checks that before building any event args.
        /// </summary>
        private OnConnStatusChangeEvent GIOnConnStatusChangeEvent;
        public class OnConnStatusChangeEventArgs : EventArgs
        {
            public CONNSTATUS connStatus { get; set; }
        }

        /// <summary>
        /// Handlers receive the GI itself as the typed sender rather than a plain object.
        /// </summary>
        public delegate void OnConnStatusChangeEvent(GI sender, OnConnStatusChangeEventArgs e);
        private OnFileErrorEvent GIOnFileErrorEvent;
        public class OnFileErrorEventArgs : EventArgs
        {
            public FILEERROR error { get; set; }
        }

        public delegate void OnFileErrorEvent(GI sender, OnFileErrorEventArgs e);
        private OnLibStatusChangeEvent GIOnLibStatusChangeEvent;
        public class OnLibStatusChangeEventArgs : EventArgs
        {
            public LIBSTATUS newStatus { get; set; }
        }

        public delegate void OnLibStatusChangeEvent(GI sender, OnLibStatusChangeEventArgs e);
        /// <summary>
        /// Backing delegate for NodeinfoChangeEvent; like the other four fields here it is written
        /// only by the event accessors below.
        /// </summary>
        private OnNodeinfoChangeEvent GIOnNodeinfoChangeEvent;
        public class OnNodeinfoChangeEventArgs : EventArgs
        {
            public byte[] nodeinfo { get; set; }
        }

        public delegate void OnNodeinfoChangeEvent(GI sender, OnNodeinfoChangeEventArgs e);
        private OnProxyAuthenticationFailureEvent GIOnProxyAuthenticationFailureEvent;
        public class OnProxyAuthenticationFailureEventArgs : EventArgs
        {
            public PROXYTYPE proxyType { get; set; }
        }

        public delegate void OnProxyAuthenticationFailureEvent(GI sender, OnProxyAuthenticationFailureEventArgs e);
        /// <summary>
        /// Order matters: the typed view must be set before the proxy is registered, because
        /// SetListener is reached through NativeGI. Once registered, the proxy may receive
        /// callbacks before any handler is attached; those are dropped, because the delegate fields
        /// are still null.
        /// </summary>
        internal GI(object obj)
        {
            m_NativeObject = obj;

            this.m_NativeGI = (this.m_NativeObject as SkyLibInterop.IGI);
            m_GIListener = new GIListenerProxy(this);
            NativeGI.SetListener(m_GIListener);
        }

        #region native_callback GIListenerProxy
        /// <summary>
        /// Implements the native listener on behalf of a GI but holds it only weakly, so the
        /// proxy's registration alone does not keep the GI reachable.
        /// </summary>
        internal class GIListenerProxy : SkyLibInterop.IGIListener
        {
            private WeakReference m_WeakRef;
            public GIListenerProxy(GI owner)
            {
                m_WeakRef = new WeakReference(owner);
            }

            #region SkyLibInterop.IGIListener implementation
            /// <summary>
            /// The raw value is cast to CONNSTATUS, so 1 arrives as CONNECTING and 3 as ONLINE. All
            /// attached handlers then run synchronously on the thread that made the callback.
            /// </summary>
            void SkyLibInterop.IGIListener.OnConnStatusChange(uint connStatus)
            {
                // Once the owner has been collected nobody can observe the event, so the callback
                // does nothing.
                if (m_WeakRef.IsAlive) {
                    GI owner = m_WeakRef.Target as GI;

                    // With no handlers attached the args object is never built and the callback
                    // simply returns.
                    if (owner.GIOnConnStatusChangeEvent != null)
                    {
                        GI.OnConnStatusChangeEventArgs args = new GI.OnConnStatusChangeEventArgs();
                        args.connStatus = (GI.CONNSTATUS)connStatus; 

                        owner.GIOnConnStatusChangeEvent(owner, args);
                    }
                }
            }

            #endregion

            #region SkyLibInterop.IGIListener implementation
            /// <summary>
            /// Same dispatch pattern as OnConnStatusChange; for example an error value of 1 reaches
            /// handlers as DISK_FULL. The args carry only the enum, not a low-level code or a file
            /// name.
            /// </summary>
            void SkyLibInterop.IGIListener.OnFileError(uint error)
            {
                if (m_WeakRef.IsAlive) {
                    GI owner = m_WeakRef.Target as GI;

                    if (owner.GIOnFileErrorEvent != null)
                    {
                        GI.OnFileErrorEventArgs args = new GI.OnFileErrorEventArgs();
                        args.error = (GI.FILEERROR)error; 

                        owner.GIOnFileErrorEvent(owner, args);
                    }
                }
            }

            #endregion

            #region SkyLibInterop.IGIListener implementation
            /// <summary>
            /// Same pattern; for example 2 becomes RUNNING and 5 becomes FATAL_ERROR.
            /// </summary>
            void SkyLibInterop.IGIListener.OnLibStatusChange(uint newStatus)
            {
                if (m_WeakRef.IsAlive) {
                    GI owner = m_WeakRef.Target as GI;

                    if (owner.GIOnLibStatusChangeEvent != null)
                    {
                        GI.OnLibStatusChangeEventArgs args = new GI.OnLibStatusChangeEventArgs();
                        args.newStatus = (GI.LIBSTATUS)newStatus; 

                        owner.GIOnLibStatusChangeEvent(owner, args);
                    }
                }
            }

            #endregion

            #region SkyLibInterop.IGIListener implementation
            /// <summary>
            /// Unlike the other callbacks there is no conversion: the array goes to handlers as
            /// received, and a null array stays null rather than being replaced.
            /// </summary>
            void SkyLibInterop.IGIListener.OnNodeinfoChange(byte[] nodeinfo)
            {
                if (m_WeakRef.IsAlive) {
                    GI owner = m_WeakRef.Target as GI;

                    if (owner.GIOnNodeinfoChangeEvent != null)
                    {
                        GI.OnNodeinfoChangeEventArgs args = new GI.OnNodeinfoChangeEventArgs();
                        args.nodeinfo = nodeinfo; 

                        owner.GIOnNodeinfoChangeEvent(owner, args);
                    }
                }
            }

            #endregion

            #region SkyLibInterop.IGIListener implementation
            /// <summary>
            /// A proxyType of 0 maps to HTTPS_PROXY and 1 to SOCKS_PROXY; any other number passes
            /// through unnamed.
            /// </summary>
            void SkyLibInterop.IGIListener.OnProxyAuthenticationFailure(uint proxyType)
            {
                if (m_WeakRef.IsAlive) {
                    GI owner = m_WeakRef.Target as GI;

                    if (owner.GIOnProxyAuthenticationFailureEvent != null)
                    {
                        GI.OnProxyAuthenticationFailureEventArgs args = new GI.OnProxyAuthenticationFailureEventArgs();
                        args.proxyType = (GI.PROXYTYPE)proxyType; 

                        owner.GIOnProxyAuthenticationFailureEvent(owner, args);
                    }
                }
            }
                        #endregion

        };
        #endregion


        #region native_callback ConnStatusChangeEvent
        /// <summary>
        /// Adds and removes handlers without a lock. Each pass combines the last seen delegate with
        /// the handler, and CompareExchange stores the result only if the field still holds that
        /// delegate. If another thread changed the field in between, CompareExchange returns the
        /// newer delegate and the loop retries from it, so a concurrent subscription is not lost.
        /// Delegates are immutable, so a callback already invoking an older value is unaffected.
        /// </summary>
        public event OnConnStatusChangeEvent ConnStatusChangeEvent
        {
            add {
                OnConnStatusChangeEvent currentHandler = GIOnConnStatusChangeEvent;
                OnConnStatusChangeEvent publishedHandler;
                // Example: threads A and B both read null, and B stores its handler first. A's
                // exchange then returns B's delegate, which differs from A's null snapshot, so A
                // retries and stores B+A.
                do {
                    publishedHandler = currentHandler;
                    OnConnStatusChangeEvent newHandler = (OnConnStatusChangeEvent)System.Delegate.Combine(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnConnStatusChangeEvent>(ref GIOnConnStatusChangeEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);
            }
            // Delegate.Remove drops the last matching entry of the invocation list. Removing a
            // handler that was never added leaves the field unchanged and exits after one pass,
            // and removing the only handler sets the field back to null.
            remove {
                OnConnStatusChangeEvent currentHandler = GIOnConnStatusChangeEvent;
                OnConnStatusChangeEvent publishedHandler;
                do {
                    publishedHandler = currentHandler;
                    OnConnStatusChangeEvent newHandler = (OnConnStatusChangeEvent)System.Delegate.Remove(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnConnStatusChangeEvent>(ref GIOnConnStatusChangeEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);
            }
        }
        #endregion


        #region native_callback FileErrorEvent
        /// <summary>
        /// Same lock-free retry loop as ConnStatusChangeEvent, applied to GIOnFileErrorEvent.
        /// </summary>
        public event OnFileErrorEvent FileErrorEvent
        {
            add {
                OnFileErrorEvent currentHandler = GIOnFileErrorEvent;
                OnFileErrorEvent publishedHandler;
                do {
                    publishedHandler = currentHandler;
                    OnFileErrorEvent newHandler = (OnFileErrorEvent)System.Delegate.Combine(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnFileErrorEvent>(ref GIOnFileErrorEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);
            }
            remove {
                OnFileErrorEvent currentHandler = GIOnFileErrorEvent;
                OnFileErrorEvent publishedHandler;
                do {
                    publishedHandler = currentHandler;
                    OnFileErrorEvent newHandler = (OnFileErrorEvent)System.Delegate.Remove(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnFileErrorEvent>(ref GIOnFileErrorEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);
            }
        }
        #endregion


        #region native_callback LibStatusChangeEvent
        /// <summary>
        /// Same lock-free retry loop, applied to GIOnLibStatusChangeEvent.
        /// </summary>
        public event OnLibStatusChangeEvent LibStatusChangeEvent
        {
            add {
                OnLibStatusChangeEvent currentHandler = GIOnLibStatusChangeEvent;
                OnLibStatusChangeEvent publishedHandler;
                do {
                    publishedHandler = currentHandler;
                    OnLibStatusChangeEvent newHandler = (OnLibStatusChangeEvent)System.Delegate.Combine(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnLibStatusChangeEvent>(ref GIOnLibStatusChangeEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);
            }
            remove {
                OnLibStatusChangeEvent currentHandler = GIOnLibStatusChangeEvent;
                OnLibStatusChangeEvent publishedHandler;
                do {
                    publishedHandler = currentHandler;
                    OnLibStatusChangeEvent newHandler = (OnLibStatusChangeEvent)System.Delegate.Remove(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnLibStatusChangeEvent>(ref GIOnLibStatusChangeEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);
            }
        }
        #endregion


        #region native_callback NodeinfoChangeEvent
        /// <summary>
        /// Same lock-free retry loop, applied to GIOnNodeinfoChangeEvent.
        /// </summary>
        public event OnNodeinfoChangeEvent NodeinfoChangeEvent
        {
            add {
                OnNodeinfoChangeEvent currentHandler = GIOnNodeinfoChangeEvent;
                OnNodeinfoChangeEvent publishedHandler;
                do {
                    publishedHandler = currentHandler;
                    OnNodeinfoChangeEvent newHandler = (OnNodeinfoChangeEvent)System.Delegate.Combine(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnNodeinfoChangeEvent>(ref GIOnNodeinfoChangeEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);
            }
            remove {
                OnNodeinfoChangeEvent currentHandler = GIOnNodeinfoChangeEvent;
                OnNodeinfoChangeEvent publishedHandler;
                do {
                    publishedHandler = currentHandler;
                    OnNodeinfoChangeEvent newHandler = (OnNodeinfoChangeEvent)System.Delegate.Remove(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnNodeinfoChangeEvent>(ref GIOnNodeinfoChangeEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);
            }
        }
        #endregion


        #region native_callback ProxyAuthenticationFailureEvent
        /// <summary>
        /// Same lock-free retry loop, applied to GIOnProxyAuthenticationFailureEvent.
        /// </summary>
        public event OnProxyAuthenticationFailureEvent ProxyAuthenticationFailureEvent
        {
            add {
                OnProxyAuthenticationFailureEvent currentHandler = GIOnProxyAuthenticationFailureEvent;
                OnProxyAuthenticationFailureEvent publishedHandler;
                do {
                    publishedHandler = currentHandler;
                    OnProxyAuthenticationFailureEvent newHandler = (OnProxyAuthenticationFailureEvent)System.Delegate.Combine(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnProxyAuthenticationFailureEvent>(ref GIOnProxyAuthenticationFailureEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);
            }
            remove {
                OnProxyAuthenticationFailureEvent currentHandler = GIOnProxyAuthenticationFailureEvent;
                OnProxyAuthenticationFailureEvent publishedHandler;
                do {
                    publishedHandler = currentHandler;
                    OnProxyAuthenticationFailureEvent newHandler = (OnProxyAuthenticationFailureEvent)System.Delegate.Remove(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnProxyAuthenticationFailureEvent>(ref GIOnProxyAuthenticationFailureEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);
            }
        }
        #endregion


        /// <summary>
        /// Forwards to the native object; nothing is returned.
        /// </summary>
        public void Connect()
        {
            m_NativeGI.Connect157();
        }
        
        public void Disconnect()
        {
            m_NativeGI.Disconnect152();
        }
        
        /// <summary>
        /// The same unchecked cast as the callback, so the polled value and the event value share
        /// one mapping.
        /// </summary>
        public CONNSTATUS GetConnStatus()
        {
            CONNSTATUS e = (CONNSTATUS)m_NativeGI.GetConnStatus153();
            return e;
        }
        
        /// <summary>
        /// A null native string becomes empty, so callers never receive null from this method.
        /// </summary>
        public string GetDebugInfo()
        {
            string e = m_NativeGI.GetDebugInfo165() ?? string.Empty;
            return e;
        }
        
        /// <summary>
        /// Same null-to-empty rule as GetDebugInfo.
        /// </summary>
        public string GetFatalErrorMessage()
        {
            string e = m_NativeGI.GetFatalErrorMessage161() ?? string.Empty;
            return e;
        }
        
        /// <summary>
        /// Only filename is normalised to empty when null; lowlevelCode is whatever the native call
        /// wrote, and the return value is cast to FILEERROR without a check.
        /// </summary>
        public FILEERROR GetLastFileError(out uint lowlevelCode, out string filename)
        {
            FILEERROR e = (FILEERROR)m_NativeGI.GetLastFileError158(out lowlevelCode, out filename);
            filename = filename ?? string.Empty;
            return e;
        }
        
        public LIBSTATUS GetLibStatus()
        {
            LIBSTATUS e = (LIBSTATUS)m_NativeGI.GetLibStatus164();
            return e;
        }
        
        /// <summary>
        /// Each call wraps the returned native object in a new Setup, so two calls give two
        /// wrappers with separate event fields and separate Listen registrations.
        /// </summary>
        public Setup GetSetup()
        {
            Setup e = new Setup(m_NativeGI.GetSetup150());
            return e;
        }
        
        public uint GetUsedPort()
        {
            uint e = m_NativeGI.GetUsedPort155();
            return e;
        }
        
        /// <summary>
        /// Static and routed through the shared factory in Utility, so it needs no GI instance to
        /// exist.
        /// </summary>
        public static void InitPlatform(string logFileNameUTF8, bool encryptLog, bool logThreadID)
        {
            Utility.cyvotraFactory.InitPlatform149(logFileNameUTF8, encryptLog, logThreadID);
        }
        
        /// <summary>
        /// Defaults are an empty log file name, with encryptLog and logThreadID both true.
        /// </summary>
        public static void InitPlatform()
        {
            InitPlatform("", true, true);
        }
        
        /// <summary>
        /// Both flags that are left out default to true.
        /// </summary>
        public static void InitPlatform(string logFileNameUTF8)
        {
            InitPlatform(logFileNameUTF8, true, true);
        }
        
        /// <summary>
        /// Only logThreadID is left out, and it defaults to true.
        /// </summary>
        public static void InitPlatform(string logFileNameUTF8, bool encryptLog)
        {
            InitPlatform(logFileNameUTF8, encryptLog, true);
        }
        
        /// <summary>
        /// The second argument is passed on unchanged; this method accepts no formatting arguments.
        /// </summary>
        public static void Log(string subsystem, string format)
        {
            Utility.cyvotraFactory.Log151(subsystem, format);
        }
        
        public void PollEvents(uint waitMs)
        {
            m_NativeGI.PollEvents156(waitMs);
        }
        
        /// <summary>
        /// Passes a wait of 0 ms to the native poll.
        /// </summary>
        public void PollEvents()
        {
            PollEvents(0);
        }
        
        public void SetDefaultPeers(string addrList)
        {
            m_NativeGI.SetDefaultPeers160(addrList);
        }
        
        public void SetSystemID(ulong id)
        {
            m_NativeGI.SetSystemID159(id);
        }
    }
}
