/*
 * Exposes a native key/value store through ISetup, with typed getters and setters for strings,
 * ints, 64-bit ints and byte arrays, plus profile activation and key-change notification. Unlike
 * the other wrappers here, no listener is registered at construction. The first Listen call
 * creates a SetupListener and registers it once, and later calls only pass further keys. The
 * listener holds its Setup strongly and raises SetupKeyChangeEvent, whose handlers are kept by
 * lock-free accessors. String getters turn a native null into an empty string, while byte arrays
 * and the profile list are passed through unchanged.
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
    public class Setup
    {
        internal SkyLibInterop.ISetup m_NativeSetup;
        internal object NativeObject
        {
            get
            {
                return (this.m_NativeObject);
            }
        }

        internal SkyLibInterop.ISetup NativeSetup
        {
            get
            {
                return (this.m_NativeSetup);
            }
        }


        /// <summary>
        /// Doubles as the registered-once flag for Listen; it is null until the first Listen call.
        /// </summary>
        internal SetupListener m_SetupListener;
        /// <summary>
        /// Implements the same IListenerListener interface as Listener's proxy but holds its owner
        /// strongly, so no liveness check comes before dispatch.
        /// </summary>
        internal class SetupListener : SkyLibInterop.IListenerListener
        {
            Setup owner;
            public SetupListener(Setup owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// A null key becomes empty, and handlers run synchronously on the thread that
            /// delivered the callback; with no handler attached, the change is dropped.
            /// </summary>
            void SkyLibInterop.IListenerListener.OnChange(string key)
            {
                if (owner.SetupSetupKeyChangeEvent != null)
                {
                    OnSetupKeyChangeEventArgs args = new OnSetupKeyChangeEventArgs();

                    args.key = key != null ? key : string.Empty;

                    owner.SetupSetupKeyChangeEvent(owner, args);
                }
            }
        };

        internal object m_NativeObject;
        /// <summary>
        /// Backing delegate for SetupKeyChangeEvent, written only by its add and remove accessors.
        /// </summary>
        private OnSetupKeyChangeEvent SetupSetupKeyChangeEvent;
        public class OnSetupKeyChangeEventArgs : EventArgs
        {
            public string key { get; set; }
        }

        public delegate void OnSetupKeyChangeEvent(Setup sender, OnSetupKeyChangeEventArgs e);


        /// <summary>
        /// Only casts the object; no callback reaches this wrapper until Listen is called.
        /// </summary>
        internal Setup(object obj)
        {
            m_NativeObject = obj;

            this.m_NativeSetup = (this.m_NativeObject as SkyLibInterop.ISetup);

        }

        public bool ActivateProfile(string profile, bool saveProfileData)
        {
            bool e = m_NativeSetup.ActivateProfile229(profile, saveProfileData);
            return e;
        }

        /// <summary>
        /// saveProfileData defaults to true.
        /// </summary>
        public bool ActivateProfile(string profile)
        {
            return ActivateProfile(profile, true);
        }
        
        public void Delete(string key)
        {
            m_NativeSetup.Delete242(key);
        }
        
        /// <summary>
        /// Returned as the native call gives it, with no null replacement, unlike the string
        /// getters.
        /// </summary>
        public byte[] GetBin(string key)
        {
            byte[] e = m_NativeSetup.GetBin228(key);
            return e;
        }
        
        public byte[] GetBin(string key, byte[] defaultValue)
        {
            byte[] e = m_NativeSetup.GetBin227(key, defaultValue);
            return e;
        }
        
        public void GetExistingProfiles(out string[] list)
        {
            m_NativeSetup.GetExistingProfiles232(out list);
        }
        
        public long GetInt64(string key, long defaultValue)
        {
            long e = m_NativeSetup.GetInt64233(key, defaultValue);
            return e;
        }
        
        /// <summary>
        /// A missing default becomes 0, as it also does in GetInt(key).
        /// </summary>
        public long GetInt64(string key)
        {
            return GetInt64(key, 0);
        }
        
        public int GetInt(string key, int defaultValue)
        {
            int e = m_NativeSetup.GetInt236(key, defaultValue);
            return e;
        }
        
        public int GetInt(string key)
        {
            return GetInt(key, 0);
        }
        
        /// <summary>
        /// A null result becomes empty, so presence of a key has to be checked separately with
        /// IsDefined.
        /// </summary>
        public string GetStr(string key)
        {
            string e = m_NativeSetup.GetStr231(key) ?? string.Empty;
            return e;
        }
        
        /// <summary>
        /// Even a null defaultValue cannot come back as null, because of the ?? on the result.
        /// </summary>
        public string GetStr(string key, string defaultValue)
        {
            string e = m_NativeSetup.GetStr230(key, defaultValue) ?? string.Empty;
            return e;
        }
        
        /// <summary>
        /// A null result for the given key and index becomes an empty string.
        /// </summary>
        public string GetSubKey(string key, uint index)
        {
            string e = m_NativeSetup.GetSubKey239(key, index) ?? string.Empty;
            return e;
        }
        
        public bool IsDefined(string key)
        {
            bool e = m_NativeSetup.IsDefined245(key);
            return e;
        }
        
        public void SetBin(string key, byte[] value)
        {
            m_NativeSetup.SetBin235(key, value);
        }
        
        public void SetInt64(string key, long value)
        {
            m_NativeSetup.SetInt64241(key, value);
        }
        
        public void SetInt(string key, int value)
        {
            m_NativeSetup.SetInt244(key, value);
        }
        
        public void SetStr(string key, string value)
        {
            m_NativeSetup.SetStr238(key, value);
        }

        #region native_callback SetupKeyChangeEvent
        /// <summary>
        /// Uses the same CompareExchange retry loop as the other wrappers. Attaching a handler does
        /// not start notifications; Listen does.
        /// </summary>
        public event OnSetupKeyChangeEvent SetupKeyChangeEvent
        {
            add {
                OnSetupKeyChangeEvent currentHandler = SetupSetupKeyChangeEvent;
                OnSetupKeyChangeEvent publishedHandler;
                do {
                    publishedHandler = currentHandler;
                    OnSetupKeyChangeEvent newHandler = (OnSetupKeyChangeEvent)System.Delegate.Combine(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnSetupKeyChangeEvent>(ref SetupSetupKeyChangeEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);

            }
            remove {
                OnSetupKeyChangeEvent currentHandler = SetupSetupKeyChangeEvent;
                OnSetupKeyChangeEvent publishedHandler;
                do {
                    publishedHandler = currentHandler;
                    OnSetupKeyChangeEvent newHandler = (OnSetupKeyChangeEvent)System.Delegate.Remove(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnSetupKeyChangeEvent>(ref SetupSetupKeyChangeEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);
            }
        }

        /// <summary>
        /// The listener is created and registered lazily, and only once. unListen does not clear
        /// m_SetupListener, so a later Listen skips registration and only calls Listen on the
        /// native object.
        /// </summary>
        public void Listen(string key)
        {
            if (m_SetupListener == null) {
                m_SetupListener = new SetupListener(this);
                m_NativeSetup.SetListener(m_SetupListener);
            }
            m_NativeSetup.Listen(key);
        }

        /// <summary>
        /// Takes no key argument and leaves both the listener object and the attached handlers in
        /// place.
        /// </summary>
        public void unListen()
        {
            m_NativeSetup.unListen();
        }
        #endregion
        
    }
}
