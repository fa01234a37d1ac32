/*
 * Wraps a native object through IListener and republishes its single change callback as
 * ChangeEvent. The constructor casts the object, creates a ListenerListenerProxy that holds the
 * wrapper only weakly, and registers it, so callbacks may arrive at once. The proxy replaces a
 * null key with an empty string and invokes the delegate kept by the lock-free add/remove
 * accessors.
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
    public class Listener
    {
        /// <summary>
        /// Strong reference that keeps the registered proxy reachable from this wrapper.
        /// </summary>
        internal ListenerListenerProxy m_ListenerListener;
        internal object m_NativeObject;
        internal object NativeObject
        {
            get
            {
                return (this.m_NativeObject);
            }
        }

        internal SkyLibInterop.IListener NativeListener
        {
            get
            {
                return m_NativeListener;
            }
        }

        /// <summary>
        /// Backing delegate for ChangeEvent; it is null until a handler is added, and callbacks
        /// that arrive then are dropped.
        /// </summary>
        private OnChangeEvent ListenerOnChangeEvent;
        public class OnChangeEventArgs : EventArgs
        {
            public string key { get; set; }
        }

        public delegate void OnChangeEvent(Listener sender, OnChangeEventArgs e);

        internal SkyLibInterop.IListener m_NativeListener;
        /// <summary>
        /// The typed view is set first because registration goes through NativeListener; if the
        /// cast failed, that call throws NullReferenceException.
        /// </summary>
        internal Listener(object obj)
        {
            m_NativeObject = obj;

            this.m_NativeListener = (this.m_NativeObject as SkyLibInterop.IListener);
            m_ListenerListener = new ListenerListenerProxy(this);
            NativeListener.SetListener(m_ListenerListener);
        }

        #region native_callback ChangeEvent
        /// <summary>
        /// Weakly holds its Listener, so the native registration alone does not keep the wrapper
        /// alive.
        /// </summary>
        internal class ListenerListenerProxy : SkyLibInterop.IListenerListener
        {
            private WeakReference m_WeakRef;
            public ListenerListenerProxy(Listener owner)
            {
                m_WeakRef = new WeakReference(owner);
            }

            #region SkyLibInterop.IListenerListener implementation
            /// <summary>
            /// Dispatches only while the owner is still reachable and has handlers. A null key
            /// arrives as an empty string, so handlers cannot tell the two apart, and all handlers
            /// run synchronously on the calling thread.
            /// </summary>
            void SkyLibInterop.IListenerListener.OnChange(string key)
            {
                if (m_WeakRef.IsAlive) {
                    Listener owner = m_WeakRef.Target as Listener;

                    if (owner.ListenerOnChangeEvent != null)
                    {
                        Listener.OnChangeEventArgs args = new Listener.OnChangeEventArgs();
                        args.key = key != null ? key : string.Empty;

                        owner.ListenerOnChangeEvent(owner, args);
                    }
                }
            }

            #endregion
        };

        /// <summary>
        /// Retries CompareExchange until no concurrent add or remove has changed the field between
        /// the read and the write. Remove drops the last matching handler and leaves the field null
        /// once none remain.
        /// </summary>
        public event OnChangeEvent ChangeEvent
        {
            add {
                OnChangeEvent currentHandler = ListenerOnChangeEvent;
                OnChangeEvent publishedHandler;
                do {
                    publishedHandler = currentHandler;
                    OnChangeEvent newHandler = (OnChangeEvent)System.Delegate.Combine(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnChangeEvent>(ref ListenerOnChangeEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);
            }
            remove {
                OnChangeEvent currentHandler = ListenerOnChangeEvent;
                OnChangeEvent publishedHandler;
                do {
                    publishedHandler = currentHandler;
                    OnChangeEvent newHandler = (OnChangeEvent)System.Delegate.Remove(publishedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<OnChangeEvent>(ref ListenerOnChangeEvent, newHandler, publishedHandler);
                } while (currentHandler != publishedHandler);
            }
        }
        #endregion


    }
}
