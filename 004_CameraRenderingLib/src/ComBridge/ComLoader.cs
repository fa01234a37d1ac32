/*
 * Loads one COM class per generic type argument through a lazily shared singleton. A caller gets
 * the object from Instance and calls Initialize with a DLL name and a class GUID string.
 * Initialize registers the DLL with the phone's ComBridge and, if that succeeds, constructs
 * CoClass, which ComClass then returns. Until Initialize succeeds, ComClass yields the default
 * value, and a second call on an initialized instance throws.
 */
using System;
using Microsoft.Phone.InteropServices;

namespace Cyvotra.Vpwp7.ComBridge
{
    public class ComLoader<CoClass> where CoClass : new ()
    {
        /// <summary>
        /// Each closed generic type, such as ComLoader&lt;A&gt; and ComLoader&lt;B&gt;, gets its
        /// own separate instance and state.
        /// </summary>
        private static readonly ComLoader<CoClass> instance = new ComLoader<CoClass>();
        private Guid comClassGuid;
        private string dllName;
        private CoClass core;

        // Explicit static constructor to tell C# compiler
        // not to mark type as beforefieldinit
        static ComLoader()
        {
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain an object.
        /// </summary>
        private ComLoader()
        {
        }

        public static ComLoader<CoClass> Instance
        {
            get
            {
                return instance;
            }
        }

        public CoClass ComClass
        {
            get
            {
                return this.core;
            }
        }

        /// <summary>
        /// guidString must parse as a Guid, or the Guid constructor throws before the DLL name is
        /// even checked.
        /// </summary>
        public void Initialize(string dllNameIn, string guidString)
        {
            if (this.core != null)
            {
                throw new InvalidOperationException("Initialize can only be called once");
            }

            this.comClassGuid = new Guid(guidString);
            if (string.IsNullOrEmpty(dllNameIn))
            {
                throw new ArgumentException("DLL name is null or empty.", "dllNameIn");
            }

            if (this.dllName == null)
            {
                // The upper-cased name is both registered and stored.
                dllNameIn = dllNameIn.ToUpper();

                //  Register the component for COM interop
                uint hr = Microsoft.Phone.InteropServices.ComBridge.RegisterComDll(
                    dllNameIn,
                    this.comClassGuid);

                // Any value above 0x7FFFFFFF has the high bit set, which marks a failing HRESULT;
                // for example 0x80004005 throws, while 0 passes.
                if (hr > uint.MaxValue >> 1)
                {
                    throw new NotSupportedException("Unable to load the library");
                }

                // The object is created only after registration succeeds, and the name is recorded
                // only after creation does not throw.
                this.core = new CoClass();
                this.dllName = dllNameIn;
            }
            else
            {
                if (string.Compare(dllNameIn, this.dllName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    throw new ArgumentException("Already initialized with a different DLL name");
                }
            }
        }
    }
}
