/*
 * Presents a native transfer object. Each read-only property fetches one value from the base class
 * by PROPKEY on every access, and four actions forward to ITransfer and return its bool. Integer
 * values are cast to TYPE, STATUS and FAILUREREASON without checks. The file size and the
 * transferred byte count come back as strings rather than numbers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SkyLibInterop;

namespace ComSkyLib
{
    public class Transfer : ObjectInterface
    {
        internal SkyLibInterop.ITransfer NativeTransfer
        {
            get
            {
                return (this.m_NativeTransfer);
            }
        }

        /// <summary>
        /// Starts at 1, so a raw 0 reads as an unnamed TYPE value.
        /// </summary>
        public enum TYPE
        {
            INCOMING = 1,
            OUTGOING = 2
        }

        /// <summary>
        /// The hex literals continue the decimal sequence: 0xa is 10 and 0xc is 12.
        /// </summary>
        public enum STATUS
        {
            NEW = 0,
            CONNECTING = 1,
            WAITING_FOR_ACCEPT = 2,
            TRANSFERRING = 3,
            TRANSFERRING_OVER_RELAY = 4,
            PAUSED = 5,
            REMOTELY_PAUSED = 6,
            CANCELLED = 7,
            COMPLETED = 8,
            FAILED = 9,
            PLACEHOLDER = 0xa,
            OFFER_FROM_OTHER_INSTANCE = 0xb,
            CANCELLED_BY_REMOTE = 0xc
        }

        /// <summary>
        /// Only the first member has an explicit value and the rest count up by one, so
        /// REMOTELY_CANCELLED is 2 and PLACEHOLDER_TIMEOUT is 10.
        /// </summary>
        public enum FAILUREREASON
        {
            SENDER_NOT_AUTHORISED = 1,
            REMOTELY_CANCELLED,
            FAILED_READ,
            FAILED_REMOTE_READ,
            FAILED_WRITE,
            FAILED_REMOTE_WRITE,
            REMOTE_DOES_NOT_SUPPORT_FT,
            REMOTE_OFFLINE_FOR_TOO_LONG,
            TOO_MANY_PARALLEL,
            PLACEHOLDER_TIMEOUT
        }


        internal SkyLibInterop.ITransfer m_NativeTransfer;
        /// <summary>
        /// These private overloads take the interop key type and convert it to the PROPKEY the base
        /// accessors expect, so the properties below can pass SkyLibInterop.PROPKEY values
        /// directly.
        /// </summary>
        private uint GetIntProperty(SkyLibInterop.PROPKEY propKey) { return base.GetIntProperty((PROPKEY)propKey); }
        private string GetStrProperty(SkyLibInterop.PROPKEY propKey) { return base.GetStrProperty((PROPKEY)propKey); }
        private byte[] GetBinProperty(SkyLibInterop.PROPKEY propKey) { return base.GetBinProperty((PROPKEY)propKey); }
        /// <summary>
        /// Each Transfer built here gets a new native object from the factory, and the ITransfer
        /// view used by the four actions is taken from it.
        /// </summary>
        public Transfer() :
            base(Utility.cyvotraFactory.Transfer467())
        {
            this.m_NativeTransfer = (this.NativeObject as SkyLibInterop.ITransfer);
        }

        public TYPE Type
        {
            get
            {
                return (Transfer.TYPE)(GetIntProperty(SkyLibInterop.PROPKEY.TRANSFER_TYPE));
            }
        }

        public string PartnerHandle
        {
            get
            {
                return (GetStrProperty(SkyLibInterop.PROPKEY.TRANSFER_PARTNER_HANDLE));
            }
        }

        public string PartnerDispname
        {
            get
            {
                return (GetStrProperty(SkyLibInterop.PROPKEY.TRANSFER_PARTNER_DISPNAME));
            }
        }

        /// <summary>
        /// Not cached in this class; every access asks the base accessor again.
        /// </summary>
        public STATUS Status
        {
            get
            {
                return (Transfer.STATUS)(GetIntProperty(SkyLibInterop.PROPKEY.TRANSFER_STATUS));
            }
        }

        /// <summary>
        /// Cast without a check, so 0 or any number above 10 becomes an unnamed FAILUREREASON.
        /// </summary>
        public FAILUREREASON FailureReason
        {
            get
            {
                return (Transfer.FAILUREREASON)(GetIntProperty(SkyLibInterop.PROPKEY.TRANSFER_FAILUREREASON));
            }
        }

        public uint Starttime
        {
            get
            {
                return (GetIntProperty(SkyLibInterop.PROPKEY.TRANSFER_STARTTIME));
            }
        }

        public uint Finishtime
        {
            get
            {
                return (GetIntProperty(SkyLibInterop.PROPKEY.TRANSFER_FINISHTIME));
            }
        }

        public string Filepath
        {
            get
            {
                return (GetStrProperty(SkyLibInterop.PROPKEY.TRANSFER_FILEPATH));
            }
        }

        public string Filename
        {
            get
            {
                return (GetStrProperty(SkyLibInterop.PROPKEY.TRANSFER_FILENAME));
            }
        }

        /// <summary>
        /// Returned as a string; callers must parse it before doing arithmetic, for example
        /// comparing it with Bytestransferred to get progress.
        /// </summary>
        public string Filesize
        {
            get
            {
                return (GetStrProperty(SkyLibInterop.PROPKEY.TRANSFER_FILESIZE));
            }
        }

        public string Bytestransferred
        {
            get
            {
                return (GetStrProperty(SkyLibInterop.PROPKEY.TRANSFER_BYTESTRANSFERRED));
            }
        }

        public uint Bytespersecond
        {
            get
            {
                return (GetIntProperty(SkyLibInterop.PROPKEY.TRANSFER_BYTESPERSECOND));
            }
        }

        /// <summary>
        /// The byte array is returned as the base accessor gives it.
        /// </summary>
        public byte[] ChatmsgGuid
        {
            get
            {
                return (GetBinProperty(SkyLibInterop.PROPKEY.TRANSFER_CHATMSG_GUID));
            }
        }

        public uint ChatmsgIndex
        {
            get
            {
                return (GetIntProperty(SkyLibInterop.PROPKEY.TRANSFER_CHATMSG_INDEX));
            }
        }

        public uint ConvoId
        {
            get
            {
                return (GetIntProperty(SkyLibInterop.PROPKEY.TRANSFER_CONVO_ID));
            }
        }

        /// <summary>
        /// The file name with its path is passed on unchanged, and the bool is the native call's
        /// own result.
        /// </summary>
        public bool Accept(string filenameWithPath)
        {
            bool e = m_NativeTransfer.Accept466(filenameWithPath);
            return e;
        }
        
        /// <summary>
        /// Cancel, Pause and Resume take no arguments and each returns the native bool directly.
        /// </summary>
        public bool Cancel()
        {
            bool e = m_NativeTransfer.Cancel463();
            return e;
        }
        
        public bool Pause()
        {
            bool e = m_NativeTransfer.Pause465();
            return e;
        }
        
        public bool Resume()
        {
            bool e = m_NativeTransfer.Resume464();
            return e;
        }
    }
}
