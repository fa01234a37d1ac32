using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Threading;


namespace ComSkyLib
{
	/// <summary>
	/// Metatag is the wrapper class of the SkyLib Metatag interface.

	/// </summary>
	public class Metatag 
	{
		internal SkyLibInterop.IMetatag m_NativeMetatag;
		internal object m_NativeObject;
		
		internal SkyLibInterop.IMetatag NativeMetatag
		{
			get{return m_NativeMetatag;}
		}

		internal object NativeObject
		{
			get{return m_NativeObject;}
		}
		
		/// <summary>
		/// Default constructor for Metatag.

		/// </summary>
		public Metatag()
		{
			m_NativeObject = Utility.cyvotraFactory.Metatag184() ;
			// The 'as' cast leaves m_NativeMetatag null if the factory object does not implement
			// IMetatag. Every getter would then throw NullReferenceException.
			m_NativeMetatag = m_NativeObject as SkyLibInterop.IMetatag;
		}

		/// <summary>
		/// Constructor that creates Metatag with an unsigned integer value

		/// </summary>
		/// <param name="key">Metatag key</param>
		/// <param name="value">Metatag value IE MOUSEBUTTONDOWN etc.</param>

		public Metatag( uint key, uint value )
		{
			m_NativeObject = Utility.cyvotraFactory.Metatag185( key, value ) ;
			m_NativeMetatag = m_NativeObject as SkyLibInterop.IMetatag;
		}

		/// <summary>
		/// Constructor that creates metatag with binary data.

		/// </summary>
		/// <param name="key">Metatag key.</param>
		/// <param name="value">Binary data.</param>
		public Metatag( uint key, byte[] value )
		{
			m_NativeObject = Utility.cyvotraFactory.Metatag186( key, value ) ;
			m_NativeMetatag = m_NativeObject as SkyLibInterop.IMetatag;
		}

		/// <summary>
		/// Constructor that creates a metatag with string value.

		/// </summary>
		/// <param name="key">Metatag key.</param>
		/// <param name="value">String data.</param>
		public Metatag( uint key, string value )
		{
			m_NativeObject = Utility.cyvotraFactory.Metatag187( key, value ) ;
			m_NativeMetatag = m_NativeObject as SkyLibInterop.IMetatag;
		}

		/// <summary>
		/// Wraps an existing native object. The caller owns the choice of object, and the same
		/// null-on-mismatch rule applies.
		/// </summary>
		internal Metatag(object obj)
		{
			m_NativeObject = obj;
			m_NativeMetatag = m_NativeObject as SkyLibInterop.IMetatag;
		}
		
		/// <summary>
		/// The size allocated for this metatag.

		/// </summary>
		public uint GetAllocedSize()
		{
			uint ret = m_NativeMetatag.GetAllocedSize181();
			return ret;
		}

		/// <summary>
		/// Get the binary value stored in this tag.

		/// </summary>
		public byte[] GetBinValue()
		{
			byte[] ret = m_NativeMetatag.GetBinValue183();
			return ret;
		}

		/// <summary>
		/// Get the integer value stored in this tag.

		/// </summary>
		public uint GetIntValue()
		{
			uint ret = m_NativeMetatag.GetIntValue178();
			return ret;
		}

		/// <summary>
		/// Get the key for this tag.

		/// </summary>
		public uint GetKey()
		{
			uint ret = m_NativeMetatag.GetKey179();
			return ret;
		}

		/// <summary>
		/// Get a textual value of this tag.

		/// </summary>
		public string GetStrValue()
		{
			string ret = m_NativeMetatag.GetStrValue177();
			// A native null becomes an empty string, so callers never see null from this getter.
			if( ret == null )
				ret = string.Empty;
			return ret;
		}

		/// <summary>
		/// Get the type of value. Can be Metatag.TYPE.INTEGER, Metatag.TYPE.STRING or Metatag.TYPE.BINARY.

		/// </summary>
		public Metatag.TYPE GetMetatagType()
		{
			// The raw integer is cast without checking. Values outside 0 to 2 come back as
			// undefined TYPE values rather than throwing.
			Metatag.TYPE ret = (Metatag.TYPE)m_NativeMetatag.GetMetatagType180();
			return ret;
		}

		/// <summary>
		/// True if this metatag is null.

		/// </summary>
		public bool IsNull()
		{
			bool ret = m_NativeMetatag.IsNull182();
			return ret;
		}

		public enum TYPE
		{
			INTEGER = 0,
			STRING = 1,
			BINARY = 2,
		}
		
	}

	/// <summary>
	/// ObjectInterface is the wrapper class of the SkyLib ObjectInterface interface.
	/// All SkyLib objects have the methods and properties defined in ObjectInterface, knows how to link themselves to the database, etc.
	/// </summary>
	public class ObjectInterface 
	{
		internal SkyLibInterop.IObjectInterface m_NativeObjectInterface;
		internal ObjectInterfaceListenerProxy m_ObjectInterfaceListener;
		internal object m_NativeObject;
		public delegate void OnPropertyChangeEvent(ObjectInterface sender, OnPropertyChangeEventArgs e);
		private OnPropertyChangeEvent _EventHandler;
		
		internal SkyLibInterop.IObjectInterface NativeObjectInterface
		{
			get{return m_NativeObjectInterface;}
		}

		internal object NativeObject
		{
			get{return m_NativeObject;}
		}


		/// <summary>
		/// Constructor for ObjectInterface.
		/// Unlike other Skylib objects, this constructor creates an interface, but not an object

		/// </summary>
		public ObjectInterface()
		{
			// The cast yields null if the factory object does not implement IObjectInterface.
			// SetListener two lines below would then throw NullReferenceException.
			m_NativeObject = Utility.cyvotraFactory.ObjectInterface204() ;
			m_NativeObjectInterface = m_NativeObject as SkyLibInterop.IObjectInterface;
			// The proxy must exist before SetListener. Every wrapper, whether built here or in the
			// internal constructor, registers its own proxy, so PropertyChangeEvent only fires
			// through a registered listener.
			m_ObjectInterfaceListener = new ObjectInterfaceListenerProxy(this);
			NativeObjectInterface.SetListener(m_ObjectInterfaceListener);
		}

		/// <summary>
		/// Used by derived classes such as AccessSession and Video. They pass in the object from
		/// their factory call, so the listener is attached before the derived constructor body
		/// runs.
		/// </summary>
		internal ObjectInterface(object obj)
		{
			m_NativeObject = obj;
			m_NativeObjectInterface = m_NativeObject as SkyLibInterop.IObjectInterface;
			m_ObjectInterfaceListener = new ObjectInterfaceListenerProxy(this);
			NativeObjectInterface.SetListener(m_ObjectInterfaceListener);
		}

		/// <summary>
		/// Called when a property is changed in the DB.
		/// NOTE_1: For e.g. for a Message object, it will fire OnPropertyChanged on an interface in which it was created, with basic information about the change - which property changed. Not the actual message that was sent. After the event is called, message info should be pulled again through GetProperty.
		/// NOTE_2: If a property is changed twice quickly, only one event will be fired.
		/// </summary>
		public event OnPropertyChangeEvent PropertyChangeEvent
		{
			// Lock-free subscribe. Delegates are immutable, so Delegate.Combine builds a new list.
			// CompareExchange stores it only if _EventHandler still holds the snapshot that list
			// was built from. If another thread added or removed a handler in between, the
			// exchange fails, the loop reads the newer value and retries, and neither change is
			// lost.
			add
			{
				OnPropertyChangeEvent propertyChangeEventHandler, propertyChangeEventHandler2 = _EventHandler;
				do
				{
					propertyChangeEventHandler = propertyChangeEventHandler2;
					OnPropertyChangeEvent value2 = (OnPropertyChangeEvent)Delegate.Combine(propertyChangeEventHandler, value);
					// CompareExchange returns whatever value was in the field. If that equals the
					// snapshot, the new list was stored and the loop ends. Otherwise the returned
					// value becomes the next snapshot.
					propertyChangeEventHandler2 = Interlocked.CompareExchange(ref this._EventHandler, value2, propertyChangeEventHandler);
				}
				while (propertyChangeEventHandler2 != propertyChangeEventHandler);
			}
			// Unsubscribe uses the same retry loop as add. Delegate.Remove drops the last matching
			// occurrence of value. If value was never added, the list comes back unchanged and the
			// exchange still succeeds.
			remove
			{
				OnPropertyChangeEvent propertyChangeEventHandler, propertyChangeEventHandler2 = _EventHandler;
				do
				{
					propertyChangeEventHandler = propertyChangeEventHandler2;
					OnPropertyChangeEvent value2 = (OnPropertyChangeEvent)Delegate.Remove(propertyChangeEventHandler, value);
					propertyChangeEventHandler2 = Interlocked.CompareExchange(ref this._EventHandler, value2, propertyChangeEventHandler);
				}
				while (propertyChangeEventHandler2 != propertyChangeEventHandler);
			}
		}


		/// <summary>
		/// Gets the automatic ID assigned to this object in the database. Valid only for basic Skylib objects: Contact, ContactGroup, Call, Alert, Chat, Chatmember, Filetransfer, Message, Conference, SMS, VoicemailTransfer, Voiceplus

		/// </summary>
		public uint GetDbID()
		{
			uint ret = m_NativeObjectInterface.GetDbID189();
			return ret;
		}

		/// <param name="propKey">IN</param>
		/// <param name="value">OUT</param>
		public bool GetFilenameProperty(PROPKEY propKey, out string value)
		{
			bool ret = m_NativeObjectInterface.GetFilenameProperty199((uint)propKey, out value);
			// A null out value is normalized to an empty string whatever the return flag says.
			if( value == null )
				value = string.Empty;
			return ret;
		}

		/// <param name="propKey">IN</param>
		public uint GetIntProperty(PROPKEY propKey)
		{
			uint ret = m_NativeObjectInterface.GetIntProperty198((uint)propKey);
			return ret;
		}

		/// <summary>
		/// Gets an integer property of the object, but if value is uninitialized, then return default value provided instead. For e.g. IM_FAILUREREASON default value is NONE (see PROPKEY).

		/// </summary>
		/// <param name="propKey">IN</param>
		/// <param name="defaultValue">IN</param>
		public uint GetIntProperty(PROPKEY propKey, uint defaultValue)
		{
			uint ret = m_NativeObjectInterface.GetIntProperty196((uint)propKey, defaultValue);
			return ret;
		}

		public uint GetObjectID()
		{
			uint ret = m_NativeObjectInterface.GetObjectID192();
			return ret;
		}

		/// <summary>
		/// Gets a property of any kind - basic property, dynamic property or extended property. If extended: Call, Message, Contact, Participant, Smseventsender, Smsmessage, Conversation, Voiceplus, Participants, Smseventsenders, Smsmessages

		/// </summary>
		/// <param name="propKey">IN</param>
		/// <param name="property">IN,OUT</param>
		public bool GetProperty(PROPKEY propKey, ref Metatag property)
		{
			// The wrapper's own interface field is passed by reference, so the native call can
			// replace the interface that property wraps. property must not be null, or this line
			// throws NullReferenceException before the native call.
			bool ret = m_NativeObjectInterface.GetProperty203((uint)propKey, ref property.m_NativeMetatag);
			return ret;
		}

		/// <summary>
		/// Gets a property of any kind - basic property, dynamic property or extended property. If extended property isn't filled in, provides default value for the corresponding type (NULL for string, 0 for int etc. Refer to header files like messaging.h for default values).

		/// </summary>
		/// <param name="propKey">IN</param>
		/// <param name="property">IN,OUT</param>
		public bool GetPropertyOrDefault(PROPKEY propKey, ref Metatag property)
		{
			// Same by-reference handling as GetProperty: property must be a non-null Metatag, and
			// its wrapped interface may be replaced.
			bool ret = m_NativeObjectInterface.GetPropertyOrDefault200((uint)propKey, ref property.m_NativeMetatag);
			return ret;
		}

		/// <param name="propKey">IN</param>
		/// <param name="defaultValue">IN</param>
		public string GetStrPropertyWithXmlStripped(PROPKEY propKey, string defaultValue)
		{
			string ret = m_NativeObjectInterface.GetStrPropertyWithXmlStripped188((uint)propKey, defaultValue);
			// Normalized to an empty string even when defaultValue is non-null. A native null
			// therefore does not fall back to defaultValue here.
			if( ret == null )
				ret = string.Empty;
			return ret;
		}

		/// <summary>
		/// Sets an property that we denote as "extended property". Currently it's allowed for Call, Message, Contact, Participant, Smseventsender, Smsmessage, Voiceplus properties.

		/// </summary>
		/// <param name="propKey">IN</param>
		/// <param name="value">IN</param>
		public bool SetExtendedProperty(PROPKEY propKey, uint value)
		{
			bool ret = m_NativeObjectInterface.SetExtendedProperty195((uint)propKey, value);
			return ret;
		}

		/// <summary>
		/// Sets a string property with "Extended property" flag.

		/// </summary>
		/// <param name="propKey">IN</param>
		/// <param name="value">IN</param>
		public bool SetExtendedProperty(PROPKEY propKey, string value)
		{
			bool ret = m_NativeObjectInterface.SetExtendedProperty193((uint)propKey, value);
			return ret;
		}

		/// <summary>
		/// Sets a property with type defined by the metatag. e.g. string, int, binary

		/// </summary>
		/// <param name="property">IN</param>
		public bool SetExtendedProperty(Metatag property)
		{
			bool ret = m_NativeObjectInterface.SetExtendedProperty197(property.m_NativeMetatag);
			return ret;
		}

		/// <summary>
		/// Call this function together with Alert OnPropertyChange on PROPERTY_________ key.

		/// </summary>
		public void Unlink()
		{
			m_NativeObjectInterface.Unlink190();
		}

		/// <summary>
		/// Gets a binary property as a byte array.
		/// </summary>
		public byte[] GetBinProperty( PROPKEY propKey )
		{
			return m_NativeObjectInterface.GetBinProperty_0((uint)propKey);
		}
		/// <summary>
		/// Gets a string property, or an empty string if it has no value.
		/// </summary>
		public string GetStrProperty( PROPKEY propKey )
		{
			// Null from the native side becomes an empty string, so callers of this overload never
			// see null.
			return m_NativeObjectInterface.GetStrProperty_0((uint)propKey) ?? string.Empty;
		}

		/// <summary>
		/// Gets a string property, or defaultValue if it has no value.
		/// </summary>
		public string GetStrProperty( PROPKEY propKey, string defaultValue )
		{
			// If the native call returns null, defaultValue is returned as given. So passing a
			// null default can still yield null, unlike the one-argument overload.
			return m_NativeObjectInterface.GetStrProperty_1((uint)propKey, defaultValue) ?? defaultValue;
		}

		/// <summary>
		/// The native side is handed this proxy, not the wrapper itself. The proxy keeps only a
		/// WeakReference to its owner, so holding the listener never keeps the ObjectInterface
		/// alive. Once the owner is collected, notifications for it are dropped silently.
		/// </summary>
		internal class ObjectInterfaceListenerProxy : SkyLibInterop.IObjectInterfaceListener
		{
			private WeakReference m_WeakRef;

			public ObjectInterfaceListenerProxy(ObjectInterface owner)
			{
				m_WeakRef = new WeakReference(owner);
			}

			void SkyLibInterop.IObjectInterfaceListener.OnPropertyChange(uint propKey)
			{
				if (m_WeakRef.IsAlive) {
					ObjectInterface owner = (ObjectInterface) m_WeakRef.Target;
					// With no subscribers, no event args object is built and nothing is raised.
					if( owner._EventHandler != null )
					{
						OnPropertyChangeEventArgs e = new OnPropertyChangeEventArgs()
						{
							propKey = (PROPKEY)propKey
						};
						owner._EventHandler(owner, e );
					}
				}
			}
		}

		public class OnPropertyChangeEventArgs : EventArgs
		{
			public PROPKEY propKey { get; set; }
		
		}
	}

	/// <summary>
	/// AccessSession is the wrapper class of the SkyLib AccessSession interface.
	/// </summary>
	public class AccessSession : ObjectInterface 
	{
		
		public enum CONNECTIONPROGRESS
		{
			STARTING = 0,
			VERIFYING = 1,
			SUBMITTING = 2,
			CHECKING = 3,
			WAITING = 4,
			COMPLETED = 5,
			MAXSTEPS = 6,
		}

		public enum FAILUREREASON
		{
			NO_FAILURE = 0,
			NO_BALANCE = 1,
			NO_SUBSCRIPTION = 2,
			NO_SUPPORT = 3,
			LOGIN_FAILURE = 4,
			LOGOUT_FAILURE = 5,
			LOGIN_ABORTED = 6,
			CONNECTION_ERROR = 7,
			ALREADY_ONLINE = 8,
			TOO_MANY_REDIRECTS = 9,
			HTTP_FAILURE = 10,
			WISPR_CONTENT_ERROR = 11,
			WISPR_LOGIN_REJECTED = 12,
			WISPR_LOGIN_ERROR = 13,
			NO_HTML_URL = 14,
			TOKEN_QUERY_FAILURE = 15,
			SSID_QUERY_FAILURE = 16,
		}

		public enum HOTSPOTTYPE
		{
			UNKNOWN = 0,
			OPEN = 1,
			WISPR = 2,
			FORM = 3,
			FIRSTPAGEREDIRECT = 4,
			NONE = 5,
			SUPPORTED = 6,
		}

		/// <summary>
		/// Bit flags that can be combined. SessionFlags returns the raw uint, so test members with
		/// a bitwise AND. For example, 65 = 1 | 64 means SA_OPEN_URL plus SA_STAR_RATING_1.
		/// </summary>
		public enum SESSIONFLAGS
		{
			SA_OPEN_URL = 1,
			SA_SHOW_PROMO_DIALOG = 2,
			SA_NO_CURRENCY_CHANGE = 4,
			SA_STAR_RATING_0 = 32,
			SA_STAR_RATING_1 = 64,
			SA_STAR_RATING_2 = 128,
			SA_PRODUCT_CREDIT = 256,
			SA_LOW_CREDIT = 65536,
		}

		public enum STATUS
		{
			UNAVAILABLE = 0,
			AVAILABLE = 1,
			LOGGING_IN = 2,
			LOGGED_IN = 3,
			LOGGED_OUT = 4,
			LOGIN_FAILED = 5,
			LOGGING_OUT = 6,
		}
		internal SkyLibInterop.IAccessSession m_NativeAccessSession;

		internal SkyLibInterop.IAccessSession NativeAccessSession
		{
			get{return m_NativeAccessSession;}
		}

		public STATUS Status
		{
			// Direct cast from the property value. A number outside the STATUS range still
			// converts, without an exception.
			get { return (STATUS)GetIntProperty(PROPKEY.ACCESS_STATUS); }
		}

		public FAILUREREASON FailureReason
		{
			get { return (FAILUREREASON)GetIntProperty(PROPKEY.ACCESS_FAILUREREASON); }
		}

		public string ApSsid
		{
			get { return GetStrProperty(PROPKEY.ACCESS_AP_SSID); }
		}

		public byte[] ApMac
		{
			get { return GetBinProperty(PROPKEY.ACCESS_AP_MAC); }
		}

		public uint PricePerMinute
		{
			get { return GetIntProperty(PROPKEY.ACCESS_PRICE_PER_MINUTE); }
		}

		public uint PricePrecision
		{
			get { return GetIntProperty(PROPKEY.ACCESS_PRICE_PRECISION); }
		}

		public string PriceCurrency
		{
			get { return GetStrProperty(PROPKEY.ACCESS_PRICE_CURRENCY); }
		}

		public uint SessionTimestamp
		{
			get { return GetIntProperty(PROPKEY.ACCESS_SESSION_TIMESTAMP); }
		}

		public uint SessionDuration
		{
			get { return GetIntProperty(PROPKEY.ACCESS_SESSION_DURATION); }
		}

		public uint MinutesRemaining
		{
			get { return GetIntProperty(PROPKEY.ACCESS_MINUTES_REMAINING); }
		}

		public uint PartnerId
		{
			get { return GetIntProperty(PROPKEY.ACCESS_PARTNER_ID); }
		}

		/// <summary>
		/// Returned as a raw uint. Cast to HOTSPOTTYPE to compare with the enum members.
		/// </summary>
		public uint HotspotType
		{
			get { return GetIntProperty(PROPKEY.ACCESS_HOTSPOT_TYPE); }
		}

		public uint SessionFlags
		{
			get { return GetIntProperty(PROPKEY.ACCESS_SESSION_FLAGS); }
		}

		public uint PromoId
		{
			get { return GetIntProperty(PROPKEY.ACCESS_PROMO_ID); }
		}

		/// <summary>
		/// Returned as a raw uint. Cast to CONNECTIONPROGRESS to compare. MAXSTEPS is 6, one past
		/// COMPLETED.
		/// </summary>
		public uint ConnectionProgress
		{
			get { return GetIntProperty(PROPKEY.ACCESS_CONNECTION_PROGRESS); }
		}

		public uint HotspotRating
		{
			get { return GetIntProperty(PROPKEY.ACCESS_HOTSPOT_RATING); }
		}

		/// <summary>
		/// Constructor for AccessSession.
		/// If a new instance of AccessSession is made, then the existing one gets destroyed (You therefore cannot have multiple instances of AccessSession)
		/// </summary>
		public AccessSession() : base(Utility.cyvotraFactory.AccessSession5())
		{
			// NativeObject is the same object the base constructor wrapped and attached the
			// listener to. This cast only adds the AccessSession view of it.
			m_NativeAccessSession = NativeObject as SkyLibInterop.IAccessSession;
		}

		public void DetectHotspot()
		{
			m_NativeAccessSession.DetectHotspot4();
		}

		/// <summary>
		/// Completes the login process for opening a new WiFi session. Should always be called after a Logout() even if the first time after the last logout failed.

		/// </summary>
		public bool Login()
		{
			bool ret = m_NativeAccessSession.Login2();
			return ret;
		}

		/// <summary>
		/// This function needs to be called (possibly after a confirmation that you want to disconnect) just before WiFi is about to be disabled (turned off or changed) on your side.

		/// </summary>
		public void Logout()
		{
			m_NativeAccessSession.Logout1();
		}

		/// <summary>
		/// Update data after wifi connection is changed

		/// </summary>
		/// <param name="accessPointMAC">IN: AP MAC address.</param>
		/// <param name="accessPointSSID">IN: WiFi name.</param>
		/// <param name="deviceMAC">IN: Device MAC address.</param>
		public void NotifyWifiChanged(byte[] accessPointMAC, string accessPointSSID, byte[] deviceMAC)
		{
			m_NativeAccessSession.NotifyWifiChanged3(accessPointMAC, accessPointSSID, deviceMAC);
		}
		
	}

	/// <summary>
	/// Video settings.

	/// NOTE! Active settings are stored in the SkyLib daemon, NOT in the interface class, so a new instance of Video will reveal what is set on the other end.
	/// </summary>
	public class Video : ObjectInterface 
	{
		
		/// <summary>
		/// Video devices capability flags reported in CALL_HINT_VIDEOSENDDEVICE_CAPS and VIDEO_DEVICE_CAPABILITY property.
		/// </summary>
		public enum VIDEO_DEVICE_CAPABILITY
		{
			/// <summary>
			/// These are sequential values 0 to 3, not distinct bits, so they cannot be combined
			/// with OR.
			/// </summary>
			VIDEOCAP_HQ_CAPABLE = 0,
			VIDEOCAP_HQ_CERTIFIED = 1,
			VIDEOCAP_REQ_DRIVERUPDATE = 2,
			VIDEOCAP_USB_HIGHSPEED = 3,
		}

		/// <summary>
		/// Members are listed out of numeric order. MEDIA_VIDEO is 0, so a zero property value
		/// reads as MEDIA_VIDEO.
		/// </summary>
		public enum MEDIATYPE
		{
			MEDIA_SCREENSHARING = 1,
			MEDIA_VIDEO = 0,
		}

		public enum STATUS
		{
			NOT_AVAILABLE = 0,
			AVAILABLE = 1,
			STARTING = 2,
			REJECTED = 3,
			RUNNING = 4,
			STOPPING = 5,
			PAUSED = 6,
			NOT_STARTED = 7,
			HINT_IS_VIDEOCALL_RECEIVED = 8,
			UNKNOWN = 9,
			RENDERING = 10,
			CHECKING_SUBSCRIPTION = 11,
			SWITCHING_DEVICE = 12,
			UNATTACHED = 13,
		}
		internal SkyLibInterop.IVideo m_NativeVideo;

		internal SkyLibInterop.IVideo NativeVideo
		{
			get{return m_NativeVideo;}
		}

		public STATUS Status
		{
			get { return (STATUS)GetIntProperty(PROPKEY.VIDEO_STATUS); }
		}

		public string Error
		{
			get { return GetStrProperty(PROPKEY.VIDEO_ERROR); }
		}

		public string Debuginfo
		{
			get { return GetStrProperty(PROPKEY.VIDEO_DEBUGINFO); }
		}

		public string Dimensions
		{
			get { return GetStrProperty(PROPKEY.VIDEO_DIMENSIONS); }
		}

		public MEDIATYPE MediaType
		{
			// An uninitialized integer property of 0 casts to MEDIA_VIDEO.
			get { return (MEDIATYPE)GetIntProperty(PROPKEY.VIDEO_MEDIA_TYPE); }
		}

		public uint Duration1080
		{
			get { return GetIntProperty(PROPKEY.VIDEO_DURATION_1080); }
		}

		public uint Duration720
		{
			get { return GetIntProperty(PROPKEY.VIDEO_DURATION_720); }
		}

		public uint DurationHqv
		{
			get { return GetIntProperty(PROPKEY.VIDEO_DURATION_HQV); }
		}

		public uint DurationVgad2
		{
			get { return GetIntProperty(PROPKEY.VIDEO_DURATION_VGAD2); }
		}

		public uint DurationLtvgad2
		{
			get { return GetIntProperty(PROPKEY.VIDEO_DURATION_LTVGAD2); }
		}

		public uint Timestamp
		{
			get { return GetIntProperty(PROPKEY.VIDEO_TIMESTAMP); }
		}

		public uint HqPresent
		{
			get { return GetIntProperty(PROPKEY.VIDEO_HQ_PRESENT); }
		}

		public uint DurationSs
		{
			get { return GetIntProperty(PROPKEY.VIDEO_DURATION_SS); }
		}

		public uint SsTimestamp
		{
			get { return GetIntProperty(PROPKEY.VIDEO_SS_TIMESTAMP); }
		}

		public uint ConvoId
		{
			get { return GetIntProperty(PROPKEY.VIDEO_CONVO_ID); }
		}

		public string DevicePath
		{
			get { return GetStrProperty(PROPKEY.VIDEO_DEVICE_PATH); }
		}

		/// <summary>
		/// Constructor for Video.
		/// If a new instance of Video is made, then the existing one gets destroyed (You therefore cannot have multiple instances of Video).
		/// </summary>
		public Video() : base(Utility.cyvotraFactory.Video476())
		{
			// Same pattern as AccessSession: the base constructor has already wrapped the factory
			// object and registered the listener, and this adds the IVideo view.
			m_NativeVideo = NativeObject as SkyLibInterop.IVideo;
		}

		/// <param name="deviceName">OUT</param>
		/// <param name="devicePath">OUT</param>
		public MEDIATYPE GetCurrentVideoDevice(out string deviceName, out string devicePath)
		{
			// The native return is cast to MEDIATYPE. Both out strings are then normalized so
			// neither is ever null on return.
			MEDIATYPE ret = (MEDIATYPE)m_NativeVideo.GetCurrentVideoDevice471(out deviceName, out devicePath);
			if( deviceName == null )
				deviceName = string.Empty;
			if( devicePath == null )
				devicePath = string.Empty;
			return ret;
		}

		/// <param name="mediaType">IN</param>
		/// <param name="webcamName">IN, default =""</param>
		/// <param name="devicePath">IN, default =""</param>
		/// <param name="updateSetup">IN, default =false</param>
		public void SelectVideoSource(MEDIATYPE mediaType, string webcamName, string devicePath, bool updateSetup)
		{
			m_NativeVideo.SelectVideoSource473((uint)mediaType, webcamName, devicePath, updateSetup);
		}

		/// <summary>
		/// Shorter overloads fill in the documented defaults: empty webcam name, empty device path,
		/// updateSetup false.
		/// </summary>
		public void SelectVideoSource(MEDIATYPE mediaType)
		{
			m_NativeVideo.SelectVideoSource473((uint)mediaType, "", "", false);
		}

		public void SelectVideoSource(MEDIATYPE mediaType, string webcamName)
		{
			m_NativeVideo.SelectVideoSource473((uint)mediaType, webcamName, "", false);
		}

		public void SelectVideoSource(MEDIATYPE mediaType, string webcamName, string devicePath)
		{
			m_NativeVideo.SelectVideoSource473((uint)mediaType, webcamName, devicePath, false);
		}

		/// <summary>
		/// Specifies where to render remote video.

		/// </summary>
		/// <param name="id">IN</param>
		public void SetRemoteRendererId(uint id)
		{
			m_NativeVideo.SetRemoteRendererId475(id);
		}

		/// <param name="x0">IN</param>
		/// <param name="y0">IN</param>
		/// <param name="width">IN</param>
		/// <param name="height">IN</param>
		/// <param name="monitorNumber">IN, default =0</param>
		/// <param name="windowHandle">IN, default =0u</param>
		public void SetScreenCaptureRectangle(int x0, int y0, uint width, uint height, int monitorNumber, uint windowHandle)
		{
			m_NativeVideo.SetScreenCaptureRectangle469(x0, y0, width, height, monitorNumber, windowHandle);
		}

		/// <summary>
		/// Shorter overloads pass 0 for monitorNumber and windowHandle, matching the defaults
		/// documented on the full overload.
		/// </summary>
		public void SetScreenCaptureRectangle(int x0, int y0, uint width, uint height)
		{
			m_NativeVideo.SetScreenCaptureRectangle469(x0, y0, width, height, 0, 0);
		}

		public void SetScreenCaptureRectangle(int x0, int y0, uint width, uint height, int monitorNumber)
		{
			m_NativeVideo.SetScreenCaptureRectangle469(x0, y0, width, height, monitorNumber, 0);
		}

		/// <summary>
		/// Specifies the preferable/maximal possible size of the video. E.g. GUI sets this to correspond to actual rendered size of the video.

		/// </summary>
		/// <param name="renderedWidth">IN</param>
		/// <param name="renderedHeight">IN</param>
		public void SetVideoConsumptionProperties(uint renderedWidth, uint renderedHeight)
		{
			m_NativeVideo.SetVideoConsumptionProperties474(renderedWidth, renderedHeight);
		}

		public void Start()
		{
			m_NativeVideo.Start472();
		}

		public void Stop()
		{
			m_NativeVideo.Stop470();
		}
		
	}
}
