/*
 * Wraps a native library object in a managed class and carries calls in both directions across
 * that boundary. Instance methods pass enum arguments to the native interface held in
 * m_NativeSkyLib as uint, either directly or through a fuller overload, and cast uint results back
 * to enums. Static methods call Utility.cyvotraFactory instead and need no instance. String
 * results and single out strings come back as String.Empty rather than null, but arrays are passed
 * through as received. In the other direction, the constructors register a SkyLibListenerProxy as
 * the native listener; it turns each native callback into the matching EventArgs object and raises
 * the corresponding public event with this SkyLib as sender. The proxy reaches its owner only
 * through a weak reference, while the owner keeps the proxy in m_SkyLibListener.
 */
namespace ComSkyLib
{
	using System;
	
	//-------------------- Managed class -----------------------------
	public class SkyLib : GI
	{
		//-------------------- Constructors ------------------------------
		public SkyLib(string uiVersionString, bool isMemOnlyMode, bool useEventPolling) 
			: base(Utility.cyvotraFactory.SkyLib443(uiVersionString, isMemOnlyMode, useEventPolling))
		{
			// The base constructor was handed the native object built by
			// Utility.cyvotraFactory.SkyLib443. The `as` cast gives null instead of throwing when
			// NativeObject does not implement SkyLibInterop.ISkyLib. This assignment must come
			// before SetListener below, because the NativeSkyLib property only returns this field.
			m_NativeSkyLib = NativeObject as SkyLibInterop.ISkyLib;
			
			// The proxy is given this instance but keeps only a weak reference to it. Storing the
			// proxy in m_SkyLibListener is what keeps the proxy reachable for as long as this
			// SkyLib is.
			m_SkyLibListener = new SkyLibListenerProxy(this);
			// From here on, native callbacks go to the proxy, which raises this object's public
			// events. Handlers attached later still receive events raised after they subscribe,
			// because the proxy reads the event delegate anew at each callback.
			NativeSkyLib.SetListener(m_SkyLibListener);
		}
		/// <summary>
		/// Chains to the three-argument constructor with isMemOnlyMode and useEventPolling both
		/// false, so the native setup and listener registration all happen there.
		/// </summary>
		public SkyLib(string uiVersionString) : this(uiVersionString, false, false) 
		{ 
		} 

		/// <summary>
		/// Chains to the three-argument constructor with useEventPolling false.
		/// </summary>
		public SkyLib(string uiVersionString, bool isMemOnlyMode) : this(uiVersionString, isMemOnlyMode, false) 
		{ 
		} 

		/// <summary>
		/// Follows the same setup sequence as the three-argument constructor, but the native object
		/// comes from SkyLib444, which also receives dbPath and isRemovableDbPath.
		/// </summary>
		public SkyLib(string uiVersionString, string dbPath, bool isRemovableDbPath, bool useEventPolling) 
			: base(Utility.cyvotraFactory.SkyLib444(uiVersionString, dbPath, isRemovableDbPath, useEventPolling))
		{
			// Repeats the cast from the other primary constructor. The two bodies have to stay in
			// step, because each constructor chain runs only one of them.
			m_NativeSkyLib = NativeObject as SkyLibInterop.ISkyLib;
			
			m_SkyLibListener = new SkyLibListenerProxy(this);
			// The order matches the other primary constructor: field first, then proxy, then
			// SetListener.
			NativeSkyLib.SetListener(m_SkyLibListener);
		}
		/// <summary>
		/// Chains to the four-argument constructor with useEventPolling false.
		/// </summary>
		public SkyLib(string uiVersionString, string dbPath, bool isRemovableDbPath) : this(uiVersionString, dbPath, isRemovableDbPath, false) 
		{ 
		} 

		//-------------------- Event handlers ------------------------------
		public delegate void OnAccessConnectedEvent(SkyLib sender, OnAccessConnectedEventArgs e);
		/// <summary>
		/// Each event has its own delegate type. The sender is typed as SkyLib rather than object,
		/// and the second argument is the nested EventArgs class of the same name with an Args
		/// suffix.
		/// </summary>
		public delegate void OnAccessConnectionFailureEvent(SkyLib sender, OnAccessConnectionFailureEventArgs e);
		public delegate void OnAccessDetectFailureEvent(SkyLib sender, OnAccessDetectFailureEventArgs e);
		public delegate void OnAccessDetectingEvent(SkyLib sender, OnAccessDetectingEventArgs e);
		public delegate void OnAccessDisconnectedEvent(SkyLib sender, OnAccessDisconnectedEventArgs e);
		public delegate void OnApp2AppDatagramEvent(SkyLib sender, OnApp2AppDatagramEventArgs e);
		public delegate void OnApp2AppStreamListChangeEvent(SkyLib sender, OnApp2AppStreamListChangeEventArgs e);
		public delegate void OnAuthTokenResultEvent(SkyLib sender, OnAuthTokenResultEventArgs e);
		public delegate void OnAvailableDeviceListChangeEvent(SkyLib sender, OnAvailableDeviceListChangeEventArgs e);
		public delegate void OnAvailableVideoDeviceListChangeEvent(SkyLib sender, OnAvailableVideoDeviceListChangeEventArgs e);
		public delegate void OnCallerIDOptionsChangeEvent(SkyLib sender, OnCallerIDOptionsChangeEventArgs e);
		public delegate void OnCheckUpgradeResultEvent(SkyLib sender, OnCheckUpgradeResultEventArgs e);
		public delegate void OnConnectionWizardResultEvent(SkyLib sender, OnConnectionWizardResultEventArgs e);
		public delegate void OnContactGoneOfflineEvent(SkyLib sender, OnContactGoneOfflineEventArgs e);
		public delegate void OnContactOnlineAppearanceEvent(SkyLib sender, OnContactOnlineAppearanceEventArgs e);
		public delegate void OnContentItemChangeEvent(SkyLib sender, OnContentItemChangeEventArgs e);
		public delegate void OnContentListingResultEvent(SkyLib sender, OnContentListingResultEventArgs e);
		public delegate void OnConversationListChangeEvent(SkyLib sender, OnConversationListChangeEventArgs e);
		public delegate void OnExternalLoginRequestEvent(SkyLib sender, OnExternalLoginRequestEventArgs e);
		public delegate void OnH264ActivatedEvent(SkyLib sender, OnH264ActivatedEventArgs e);
		public delegate void OnHttpResponseEvent(SkyLib sender, OnHttpResponseEventArgs e);
		public delegate void OnHttpStreamResponseEvent(SkyLib sender, OnHttpStreamResponseEventArgs e);
		public delegate void OnIncomingAlertEvent(SkyLib sender, OnIncomingAlertEventArgs e);
		public delegate void OnIncomingPriceQuoteEvent(SkyLib sender, OnIncomingPriceQuoteEventArgs e);
		public delegate void OnLibPropChangeEvent(SkyLib sender, OnLibPropChangeEventArgs e);
		public delegate void OnMessageEvent(SkyLib sender, OnMessageEventArgs e);
		public delegate void OnNewCustomContactGroupEvent(SkyLib sender, OnNewCustomContactGroupEventArgs e);
		public delegate void OnNrgLevelsChangeEvent(SkyLib sender, OnNrgLevelsChangeEventArgs e);
		public delegate void OnObjectDeleteEvent(SkyLib sender, OnObjectDeleteEventArgs e);
		public delegate void OnObjectPropertyChangeEvent(SkyLib sender, OnObjectPropertyChangeEventArgs e);
		public delegate void OnPartnerQueryResultEvent(SkyLib sender, OnPartnerQueryResultEventArgs e);
		public delegate void OnPublicAPINotificationEvent(SkyLib sender, OnPublicAPINotificationEventArgs e);
		public delegate void OnQualityTestResultEvent(SkyLib sender, OnQualityTestResultEventArgs e);
		public delegate void OnSearchMessagesResultEvent(SkyLib sender, OnSearchMessagesResultEventArgs e);
		public delegate void OnStatsReportedEvent(SkyLib sender, OnStatsReportedEventArgs e);
		public delegate void OnUnifiedMastersChangedEvent(SkyLib sender, OnUnifiedMastersChangedEventArgs e);
		public delegate void OnUnifiedServantsChangedEvent(SkyLib sender, OnUnifiedServantsChangedEventArgs e);
		public delegate void OnVideoMessagingEntitlementChangedEvent(SkyLib sender, OnVideoMessagingEntitlementChangedEventArgs e);
		/// <summary>
		/// Argument classes for the events below. Each has a public parameterless constructor and
		/// settable properties, which SkyLibListenerProxy fills from the native callback parameters
		/// before raising the event. A class with no properties, like this one, carries no data;
		/// the event itself is the signal.
		/// </summary>
		public class OnAccessConnectedEventArgs : EventArgs
		{
			public OnAccessConnectedEventArgs() {}
		}
		public class OnAccessConnectionFailureEventArgs : EventArgs
		{
			/// <summary>
			/// Cast directly from the native uint in OnAccessConnectionFailure. An enum cast does
			/// not check the value, so a code with no named member still arrives here as an unnamed
			/// FAILUREREASON value.
			/// </summary>
			public AccessSession.FAILUREREASON reason { get; set; }
			public OnAccessConnectionFailureEventArgs() {}
		}
		public class OnAccessDetectFailureEventArgs : EventArgs
		{
			public OnAccessDetectFailureEventArgs() {}
		}
		public class OnAccessDetectingEventArgs : EventArgs
		{
			/// <summary>
			/// Set by a plain cast from the native uint, so it is not checked against the named
			/// HOTSPOTTYPE members.
			/// </summary>
			public AccessSession.HOTSPOTTYPE type { get; set; }
			public OnAccessDetectingEventArgs() {}
		}
		public class OnAccessDisconnectedEventArgs : EventArgs
		{
			public OnAccessDisconnectedEventArgs() {}
		}
		public class OnApp2AppDatagramEventArgs : EventArgs
		{
			/// <summary>
			/// When the proxy raises this event, appname and stream are never null, because a null
			/// native string is turned into String.Empty. data is assigned exactly as received and
			/// is not replaced when null.
			/// </summary>
			public string appname { get; set; }
			public string stream { get; set; }
			public byte[] data { get; set; }
			public OnApp2AppDatagramEventArgs() {}
		}
		public class OnApp2AppStreamListChangeEventArgs : EventArgs
		{
			public string appname { get; set; }
			/// <summary>
			/// Uses the same APP2APP_STREAMS enum that App2AppGetStreamsList takes. streams and
			/// receivedSizes have the same types as that method's two out arrays.
			/// </summary>
			public APP2APP_STREAMS listType { get; set; }
			/// <summary>
			/// Both arrays are passed through from the native callback unchanged, with no null
			/// substitution.
			/// </summary>
			public string[] streams { get; set; }
			public uint[] receivedSizes { get; set; }
			public OnApp2AppStreamListChangeEventArgs() {}
		}
		public class OnAuthTokenResultEventArgs : EventArgs
		{
			/// <summary>
			/// When raised by the proxy, token is String.Empty rather than null if the native side
			/// passes null, whatever the value of success.
			/// </summary>
			public bool success { get; set; }
			public uint request_id { get; set; }
			public string token { get; set; }
			public OnAuthTokenResultEventArgs() {}
		}
		public class OnAvailableDeviceListChangeEventArgs : EventArgs
		{
			public OnAvailableDeviceListChangeEventArgs() {}
		}
		public class OnAvailableVideoDeviceListChangeEventArgs : EventArgs
		{
			public OnAvailableVideoDeviceListChangeEventArgs() {}
		}
		public class OnCallerIDOptionsChangeEventArgs : EventArgs
		{
			/// <summary>
			/// reqid is copied unchanged. code is the native uint cast to CALLERID_OPTIONS_CHANGE,
			/// whose named values are 0x1 to 0x3.
			/// </summary>
			public uint reqid { get; set; }
			public CALLERID_OPTIONS_CHANGE code { get; set; }
			public OnCallerIDOptionsChangeEventArgs() {}
		}
		public class OnCheckUpgradeResultEventArgs : EventArgs
		{
			/// <summary>
			/// result uses UPGRADERESULT, whose named values are not contiguous: 0x0 to 0x5, then
			/// 0xA to 0xC, then 0x14.
			/// </summary>
			public bool isManual { get; set; }
			public UPGRADERESULT result { get; set; }
			public OnCheckUpgradeResultEventArgs() {}
		}
		public class OnConnectionWizardResultEventArgs : EventArgs
		{
			/// <summary>
			/// Both fields are plain casts of native uint codes, one to CONNWIZARD_RESULT and one
			/// to CONNWIZARD_FIREWALL_TYPE, so neither is checked against its named members.
			/// </summary>
			public CONNWIZARD_RESULT result { get; set; }
			public CONNWIZARD_FIREWALL_TYPE firewall { get; set; }
			public OnConnectionWizardResultEventArgs() {}
		}
		public class OnContactGoneOfflineEventArgs : EventArgs
		{
			/// <summary>
			/// Carries only the raw uint object identifier. No Contact wrapper is built for the
			/// handler.
			/// </summary>
			public uint contactObjectID { get; set; }
			public OnContactGoneOfflineEventArgs() {}
		}
		public class OnContactOnlineAppearanceEventArgs : EventArgs
		{
			public uint contactObjectID { get; set; }
			public OnContactOnlineAppearanceEventArgs() {}
		}
		public class OnContentItemChangeEventArgs : EventArgs
		{
			public uint Id { get; set; }
			public OnContentItemChangeEventArgs() {}
		}
		public class OnContentListingResultEventArgs : EventArgs
		{
			/// <summary>
			/// result uses CONTENT_LIST_RESULT, the same enum that QueryContentListing returns
			/// alongside its out requestID.
			/// </summary>
			public uint requestID { get; set; }
			public CONTENT_LIST_RESULT result { get; set; }
			/// <summary>
			/// The native byte array is passed through unchanged, including when it is null.
			/// </summary>
			public byte[] result_hash { get; set; }
			public uint contextid { get; set; }
			public OnContentListingResultEventArgs() {}
		}
		public class OnConversationListChangeEventArgs : EventArgs
		{
			/// <summary>
			/// The identifier stays a raw uint. type is cast to Conversation.LIST_TYPE, the enum
			/// GetConversationList filters by, and added is copied as given.
			/// </summary>
			public uint conversationObjectID { get; set; }
			public Conversation.LIST_TYPE type { get; set; }
			public bool added { get; set; }
			public OnConversationListChangeEventArgs() {}
		}
		public class OnExternalLoginRequestEventArgs : EventArgs
		{
			/// <summary>
			/// The native byte array is passed through without null substitution.
			/// </summary>
			public byte[] blob { get; set; }
			public OnExternalLoginRequestEventArgs() {}
		}
		public class OnH264ActivatedEventArgs : EventArgs
		{
			public OnH264ActivatedEventArgs() {}
		}
		public class OnHttpResponseEventArgs : EventArgs
		{
			/// <summary>
			/// result and httpcode are separate fields: result is a WEBGW_RESULT cast from the
			/// native code, and httpcode is the raw uint. data is not replaced when null.
			/// </summary>
			public uint reqID { get; set; }
			public WEBGW_RESULT result { get; set; }
			public uint httpcode { get; set; }
			public byte[] data { get; set; }
			public uint userdata { get; set; }
			public OnHttpResponseEventArgs() {}
		}
		public class OnHttpStreamResponseEventArgs : EventArgs
		{
			/// <summary>
			/// Unlike OnHttpResponseEventArgs, this class has no result or httpcode field, only the
			/// request id, the data bytes and userdata.
			/// </summary>
			public uint reqID { get; set; }
			public byte[] data { get; set; }
			public uint userdata { get; set; }
			public OnHttpStreamResponseEventArgs() {}
		}
		public class OnIncomingAlertEventArgs : EventArgs
		{
			public uint alertObjectID { get; set; }
			public OnIncomingAlertEventArgs() {}
		}
		public class OnIncomingPriceQuoteEventArgs : EventArgs
		{
			public uint priceQuoteObjectID { get; set; }
			public OnIncomingPriceQuoteEventArgs() {}
		}
		public class OnLibPropChangeEventArgs : EventArgs
		{
			/// <summary>
			/// key is cast to LIBPROP, while lib_key stays a raw uint. These match the two getters:
			/// GetStrLibProp takes a LIBPROP key, and GetStrLibPropInternal takes a uint lib_key.
			/// </summary>
			public LIBPROP key { get; set; }
			public uint lib_key { get; set; }
			public OnLibPropChangeEventArgs() {}
		}
		public class OnMessageEventArgs : EventArgs
		{
			/// <summary>
			/// All four values are copied unchanged from the native OnMessage callback. The object
			/// IDs are raw uint identifiers, not wrappers.
			/// </summary>
			public uint messageObjectID { get; set; }
			public bool changesInboxTimestamp { get; set; }
			public uint supersedesHistoryMessageObjectID { get; set; }
			public uint conversationObjectID { get; set; }
			public OnMessageEventArgs() {}
		}
		public class OnNewCustomContactGroupEventArgs : EventArgs
		{
			public uint groupObjectID { get; set; }
			public OnNewCustomContactGroupEventArgs() {}
		}
		public class OnNrgLevelsChangeEventArgs : EventArgs
		{
			public OnNrgLevelsChangeEventArgs() {}
		}
		public class OnObjectDeleteEventArgs : EventArgs
		{
			/// <summary>
			/// objectType uses OBJECTTYPE, the same enum that GetObjectType returns for an object
			/// ID.
			/// </summary>
			public OBJECTTYPE objectType { get; set; }
			public uint objectID { get; set; }
			public OnObjectDeleteEventArgs() {}
		}
		public class OnObjectPropertyChangeEventArgs : EventArgs
		{
			public uint objectID { get; set; }
			/// <summary>
			/// propKey is cast to PROPKEY, the key type that DeclareExtendedProp and
			/// ValidateProfileString also take.
			/// </summary>
			public PROPKEY propKey { get; set; }
			public OnObjectPropertyChangeEventArgs() {}
		}
		public class OnPartnerQueryResultEventArgs : EventArgs
		{
			public uint reqid { get; set; }
			/// <summary>
			/// When raised by the proxy, data is String.Empty rather than null if the native
			/// callback passes null, whatever errcode holds.
			/// </summary>
			public PARTNER_QUERY_ERROR errcode { get; set; }
			public string data { get; set; }
			public OnPartnerQueryResultEventArgs() {}
		}
		public class OnPublicAPINotificationEventArgs : EventArgs
		{
			/// <summary>
			/// notification is made non-null by the proxy. clientID is the same uint type that
			/// AttachPublicAPIClient returns and DetachPublicAPIClient takes.
			/// </summary>
			public uint clientID { get; set; }
			public string notification { get; set; }
			public OnPublicAPINotificationEventArgs() {}
		}
		public class OnQualityTestResultEventArgs : EventArgs
		{
			/// <summary>
			/// testResult uses QUALITYTESTRESULT, the same enum StopMonitoringQuality returns. The
			/// proxy replaces withUser, details and xmlDetails with String.Empty when null.
			/// </summary>
			public QUALITYTESTTYPE testType { get; set; }
			public QUALITYTESTRESULT testResult { get; set; }
			public string withUser { get; set; }
			public string details { get; set; }
			public string xmlDetails { get; set; }
			public OnQualityTestResultEventArgs() {}
		}
		public class OnSearchMessagesResultEventArgs : EventArgs
		{
			public uint queryID { get; set; }
			/// <summary>
			/// Both arrays are passed through as the native side supplies them, including when
			/// null.
			/// </summary>
			public uint[] objectIDs { get; set; }
			public string[] snippets { get; set; }
			public OnSearchMessagesResultEventArgs() {}
		}
		public class OnStatsReportedEventArgs : EventArgs
		{
			/// <summary>
			/// statsType stays a raw uint, matching the uint statsType that ReportStatsEvent takes.
			/// attributes is passed through unchanged.
			/// </summary>
			public uint statsType { get; set; }
			public byte[] attributes { get; set; }
			public OnStatsReportedEventArgs() {}
		}
		public class OnUnifiedMastersChangedEventArgs : EventArgs
		{
			public uint contactObjectID { get; set; }
			public OnUnifiedMastersChangedEventArgs() {}
		}
		public class OnUnifiedServantsChangedEventArgs : EventArgs
		{
			public uint contactObjectID { get; set; }
			public OnUnifiedServantsChangedEventArgs() {}
		}
		public class OnVideoMessagingEntitlementChangedEventArgs : EventArgs
		{
			/// <summary>
			/// The four properties match the out parameters of GetVideoMessagingEntitlement in name
			/// and type. As there, only planName is made non-null.
			/// </summary>
			public bool isEntitled { get; set; }
			public string planName { get; set; }
			public string[] ids { get; set; }
			public uint[] values { get; set; }
			public OnVideoMessagingEntitlementChangedEventArgs() {}
		}
		/// <summary>
		/// These are field-like events. Inside this class, including the nested proxy, each name
		/// refers to the underlying delegate field, which is null while no handler is attached.
		/// That is why the proxy can test for null and invoke the delegate directly; code outside
		/// the class can only add or remove handlers.
		/// </summary>
		public event OnAccessConnectedEvent AccessConnectedEvent;
		public event OnAccessConnectionFailureEvent AccessConnectionFailureEvent;
		public event OnAccessDetectFailureEvent AccessDetectFailureEvent;
		public event OnAccessDetectingEvent AccessDetectingEvent;
		public event OnAccessDisconnectedEvent AccessDisconnectedEvent;
		public event OnApp2AppDatagramEvent App2AppDatagramEvent;
		public event OnApp2AppStreamListChangeEvent App2AppStreamListChangeEvent;
		public event OnAuthTokenResultEvent AuthTokenResultEvent;
		public event OnAvailableDeviceListChangeEvent AvailableDeviceListChangeEvent;
		public event OnAvailableVideoDeviceListChangeEvent AvailableVideoDeviceListChangeEvent;
		public event OnCallerIDOptionsChangeEvent CallerIDOptionsChangeEvent;
		public event OnCheckUpgradeResultEvent CheckUpgradeResultEvent;
		public event OnConnectionWizardResultEvent ConnectionWizardResultEvent;
		public event OnContactGoneOfflineEvent ContactGoneOfflineEvent;
		public event OnContactOnlineAppearanceEvent ContactOnlineAppearanceEvent;
		public event OnContentItemChangeEvent ContentItemChangeEvent;
		public event OnContentListingResultEvent ContentListingResultEvent;
		public event OnConversationListChangeEvent ConversationListChangeEvent;
		public event OnExternalLoginRequestEvent ExternalLoginRequestEvent;
		public event OnH264ActivatedEvent H264ActivatedEvent;
		public event OnHttpResponseEvent HttpResponseEvent;
		public event OnHttpStreamResponseEvent HttpStreamResponseEvent;
		public event OnIncomingAlertEvent IncomingAlertEvent;
		public event OnIncomingPriceQuoteEvent IncomingPriceQuoteEvent;
		public event OnLibPropChangeEvent LibPropChangeEvent;
		public event OnMessageEvent MessageEvent;
		public event OnNewCustomContactGroupEvent NewCustomContactGroupEvent;
		public event OnNrgLevelsChangeEvent NrgLevelsChangeEvent;
		public event OnObjectDeleteEvent ObjectDeleteEvent;
		public event OnObjectPropertyChangeEvent ObjectPropertyChangeEvent;
		public event OnPartnerQueryResultEvent PartnerQueryResultEvent;
		public event OnPublicAPINotificationEvent PublicAPINotificationEvent;
		public event OnQualityTestResultEvent QualityTestResultEvent;
		public event OnSearchMessagesResultEvent SearchMessagesResultEvent;
		public event OnStatsReportedEvent StatsReportedEvent;
		public event OnUnifiedMastersChangedEvent UnifiedMastersChangedEvent;
		public event OnUnifiedServantsChangedEvent UnifiedServantsChangedEvent;
		public event OnVideoMessagingEntitlementChangedEvent VideoMessagingEntitlementChangedEvent;
		/// <summary>
		/// Implements the native listener. Each ISkyLibListener method is implemented explicitly,
		/// so it can only be called through the interface. Every method follows the same steps:
		/// check the weak reference, read the owner's event delegate, and only when a handler is
		/// attached build the args, convert codes and raise the event.
		/// </summary>
		internal class SkyLibListenerProxy : SkyLibInterop.ISkyLibListener
		{
			/// <summary>
			/// Weak reference to the owning SkyLib, set once in the constructor. Because of it, the
			/// proxy, which is handed to the native object as its listener, does not by itself keep
			/// the SkyLib reachable.
			/// </summary>
			System.WeakReference m_WeakRef;
			public SkyLibListenerProxy(SkyLib owner)
			{
				// This is the only place the reference is assigned. The proxy never holds a strong
				// reference to its owner.
				m_WeakRef = new System.WeakReference(owner);
			}
			void SkyLibInterop.ISkyLibListener.OnAccessConnected()
			{
				// If the owner has already been collected, the callback returns without doing
				// anything. Native events that arrive after the SkyLib is gone are therefore
				// dropped silently.
				if (m_WeakRef.IsAlive)
				{
					// The weak target is typed as object, so it is cast back to SkyLib to reach
					// the owner's event delegates.
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					// The delegate is null when no handler is attached. Checking it first means no
					// args object is allocated for an event nobody observes.
					if (Owner.AccessConnectedEvent != null)
					{
						OnAccessConnectedEventArgs e = new OnAccessConnectedEventArgs();
						// The event is raised synchronously. Handlers run inside the native
						// callback, on whatever thread delivered it. An exception from a handler
						// propagates out of this interface method, and later handlers in the same
						// multicast delegate do not run.
						Owner.AccessConnectedEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnAccessConnectionFailure(uint reason)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.AccessConnectionFailureEvent != null)
					{
						OnAccessConnectionFailureEventArgs e = new OnAccessConnectionFailureEventArgs();
						// Unchecked enum cast: any uint reaches the handler, whether or not
						// FAILUREREASON names it.
						e.reason = (AccessSession.FAILUREREASON)reason;
						Owner.AccessConnectionFailureEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnAccessDetectFailure()
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.AccessDetectFailureEvent != null)
					{
						OnAccessDetectFailureEventArgs e = new OnAccessDetectFailureEventArgs();
						Owner.AccessDetectFailureEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnAccessDetecting(uint type)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.AccessDetectingEvent != null)
					{
						OnAccessDetectingEventArgs e = new OnAccessDetectingEventArgs();
						// The same unchecked cast pattern as the failure reason, here into
						// AccessSession.HOTSPOTTYPE.
						e.type = (AccessSession.HOTSPOTTYPE)type;
						Owner.AccessDetectingEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnAccessDisconnected()
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.AccessDisconnectedEvent != null)
					{
						OnAccessDisconnectedEventArgs e = new OnAccessDisconnectedEventArgs();
						Owner.AccessDisconnectedEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnApp2AppDatagram(string appname, string stream, byte[] data)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.App2AppDatagramEvent != null)
					{
						OnApp2AppDatagramEventArgs e = new OnApp2AppDatagramEventArgs();
						// Null native strings become String.Empty so handlers can use appname and
						// stream without null checks. The byte array is assigned as received.
						e.appname = appname ?? String.Empty;
						e.stream = stream ?? String.Empty;
						e.data = data;
						Owner.App2AppDatagramEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnApp2AppStreamListChange(string appname, uint listType, string[] streams, uint[] receivedSizes)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.App2AppStreamListChangeEvent != null)
					{
						OnApp2AppStreamListChangeEventArgs e = new OnApp2AppStreamListChangeEventArgs();
						e.appname = appname ?? String.Empty;
						// Converts the native code to APP2APP_STREAMS: 0 becomes ALL_STREAMS, 1
						// SENDING_STREAMS and 2 RECEIVED_STREAMS. Any other value passes through
						// unnamed.
						e.listType = (APP2APP_STREAMS)listType;
						e.streams = streams;
						e.receivedSizes = receivedSizes;
						Owner.App2AppStreamListChangeEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnAuthTokenResult(bool success, uint request_id, string token)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.AuthTokenResultEvent != null)
					{
						OnAuthTokenResultEventArgs e = new OnAuthTokenResultEventArgs();
						e.success = success;
						e.request_id = request_id;
						// Only token is null-substituted. success and request_id are value types
						// and are copied as they are.
						e.token = token ?? String.Empty;
						Owner.AuthTokenResultEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnAvailableDeviceListChange()
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.AvailableDeviceListChangeEvent != null)
					{
						OnAvailableDeviceListChangeEventArgs e = new OnAvailableDeviceListChangeEventArgs();
						Owner.AvailableDeviceListChangeEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnAvailableVideoDeviceListChange()
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.AvailableVideoDeviceListChangeEvent != null)
					{
						OnAvailableVideoDeviceListChangeEventArgs e = new OnAvailableVideoDeviceListChangeEventArgs();
						Owner.AvailableVideoDeviceListChangeEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnCallerIDOptionsChange(uint reqid, uint code)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.CallerIDOptionsChangeEvent != null)
					{
						OnCallerIDOptionsChangeEventArgs e = new OnCallerIDOptionsChangeEventArgs();
						e.reqid = reqid;
						// For example, a native code of 2 arrives as CLI_SET_FAILED, and 3 as
						// CLI_LOADED_NEW.
						e.code = (CALLERID_OPTIONS_CHANGE)code;
						Owner.CallerIDOptionsChangeEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnCheckUpgradeResult(bool isManual, uint result)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.CheckUpgradeResultEvent != null)
					{
						OnCheckUpgradeResultEventArgs e = new OnCheckUpgradeResultEventArgs();
						e.isManual = isManual;
						// For example, a native 0x14 becomes UPGRADE_CHECK_FAILED, while 0x7 falls
						// in the gap between the named values and arrives unnamed.
						e.result = (UPGRADERESULT)result;
						Owner.CheckUpgradeResultEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnConnectionWizardResult(uint result, uint firewall)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.ConnectionWizardResultEvent != null)
					{
						OnConnectionWizardResultEventArgs e = new OnConnectionWizardResultEventArgs();
						// For example, a native result of 0 becomes CONNWIZARD_CONNECT_SUCCESS.
						// firewall is cast separately on the next line, so the two codes are never
						// combined.
						e.result = (CONNWIZARD_RESULT)result;
						e.firewall = (CONNWIZARD_FIREWALL_TYPE)firewall;
						Owner.ConnectionWizardResultEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnContactGoneOffline(uint contactObjectID)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.ContactGoneOfflineEvent != null)
					{
						OnContactGoneOfflineEventArgs e = new OnContactGoneOfflineEventArgs();
						e.contactObjectID = contactObjectID;
						Owner.ContactGoneOfflineEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnContactOnlineAppearance(uint contactObjectID)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.ContactOnlineAppearanceEvent != null)
					{
						OnContactOnlineAppearanceEventArgs e = new OnContactOnlineAppearanceEventArgs();
						e.contactObjectID = contactObjectID;
						Owner.ContactOnlineAppearanceEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnContentItemChange(uint Id)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.ContentItemChangeEvent != null)
					{
						OnContentItemChangeEventArgs e = new OnContentItemChangeEventArgs();
						e.Id = Id;
						Owner.ContentItemChangeEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnContentListingResult(uint requestID, uint result, byte[] result_hash, uint contextid)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.ContentListingResultEvent != null)
					{
						OnContentListingResultEventArgs e = new OnContentListingResultEventArgs();
						e.requestID = requestID;
						// For example, a native 2 becomes CL_QUERY_PENDING. requestID and
						// contextid are copied as raw uints.
						e.result = (CONTENT_LIST_RESULT)result;
						e.result_hash = result_hash;
						e.contextid = contextid;
						Owner.ContentListingResultEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnConversationListChange(uint conversationObjectID, uint type, bool added)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.ConversationListChangeEvent != null)
					{
						OnConversationListChangeEventArgs e = new OnConversationListChangeEventArgs();
						e.conversationObjectID = conversationObjectID;
						// The native uint is cast to Conversation.LIST_TYPE without a range check.
						// added is a bool and needs no conversion.
						e.type = (Conversation.LIST_TYPE)type;
						e.added = added;
						Owner.ConversationListChangeEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnExternalLoginRequest(byte[] blob)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.ExternalLoginRequestEvent != null)
					{
						OnExternalLoginRequestEventArgs e = new OnExternalLoginRequestEventArgs();
						// blob is passed on even when null; only string fields get the
						// String.Empty treatment in this proxy.
						e.blob = blob;
						Owner.ExternalLoginRequestEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnH264Activated()
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.H264ActivatedEvent != null)
					{
						OnH264ActivatedEventArgs e = new OnH264ActivatedEventArgs();
						Owner.H264ActivatedEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnHttpResponse(uint reqID, uint result, uint httpcode, byte[] data, uint userdata)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.HttpResponseEvent != null)
					{
						OnHttpResponseEventArgs e = new OnHttpResponseEventArgs();
						e.reqID = reqID;
						// For example, a native 4 becomes WG_WEB_TIMEOUT. httpcode is copied as
						// the raw uint next to it.
						e.result = (WEBGW_RESULT)result;
						e.httpcode = httpcode;
						e.data = data;
						e.userdata = userdata;
						Owner.HttpResponseEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnHttpStreamResponse(uint reqID, byte[] data, uint userdata)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.HttpStreamResponseEvent != null)
					{
						OnHttpStreamResponseEventArgs e = new OnHttpStreamResponseEventArgs();
						e.reqID = reqID;
						// Carries the same reqID and userdata fields as the full response event,
						// without a result code.
						e.data = data;
						e.userdata = userdata;
						Owner.HttpStreamResponseEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnIncomingAlert(uint alertObjectID)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.IncomingAlertEvent != null)
					{
						OnIncomingAlertEventArgs e = new OnIncomingAlertEventArgs();
						e.alertObjectID = alertObjectID;
						Owner.IncomingAlertEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnIncomingPriceQuote(uint priceQuoteObjectID)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.IncomingPriceQuoteEvent != null)
					{
						OnIncomingPriceQuoteEventArgs e = new OnIncomingPriceQuoteEventArgs();
						e.priceQuoteObjectID = priceQuoteObjectID;
						Owner.IncomingPriceQuoteEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnLibPropChange(uint key, uint lib_key)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.LibPropChangeEvent != null)
					{
						OnLibPropChangeEventArgs e = new OnLibPropChangeEventArgs();
						// Casts key to LIBPROP: 0x20 becomes LIBPROP_POLICY_DISABLE_VIDEO, while
						// 0x1C, which has no member, stays unnamed. lib_key is copied without a
						// cast.
						e.key = (LIBPROP)key;
						e.lib_key = lib_key;
						Owner.LibPropChangeEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnMessage(uint messageObjectID, bool changesInboxTimestamp, uint supersedesHistoryMessageObjectID, uint conversationObjectID)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.MessageEvent != null)
					{
						OnMessageEventArgs e = new OnMessageEventArgs();
						// The four values are copied in callback order with no conversion, because
						// all are uint or bool.
						e.messageObjectID = messageObjectID;
						e.changesInboxTimestamp = changesInboxTimestamp;
						e.supersedesHistoryMessageObjectID = supersedesHistoryMessageObjectID;
						e.conversationObjectID = conversationObjectID;
						Owner.MessageEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnNewCustomContactGroup(uint groupObjectID)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.NewCustomContactGroupEvent != null)
					{
						OnNewCustomContactGroupEventArgs e = new OnNewCustomContactGroupEventArgs();
						e.groupObjectID = groupObjectID;
						Owner.NewCustomContactGroupEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnNrgLevelsChange()
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.NrgLevelsChangeEvent != null)
					{
						OnNrgLevelsChangeEventArgs e = new OnNrgLevelsChangeEventArgs();
						Owner.NrgLevelsChangeEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnObjectDelete(uint objectType, uint objectID)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.ObjectDeleteEvent != null)
					{
						OnObjectDeleteEventArgs e = new OnObjectDeleteEventArgs();
						// For example, objectType 0x12 becomes CONVERSATION. OBJECTTYPE members
						// are declared out of numeric order, so their position in the enum says
						// nothing about their value.
						e.objectType = (OBJECTTYPE)objectType;
						e.objectID = objectID;
						Owner.ObjectDeleteEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnObjectPropertyChange(uint objectID, uint propKey)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.ObjectPropertyChangeEvent != null)
					{
						OnObjectPropertyChangeEventArgs e = new OnObjectPropertyChangeEventArgs();
						e.objectID = objectID;
						// The native uint is cast to PROPKEY without a range check. objectID stays
						// raw.
						e.propKey = (PROPKEY)propKey;
						Owner.ObjectPropertyChangeEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnPartnerQueryResult(uint reqid, uint errcode, string data)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.PartnerQueryResultEvent != null)
					{
						OnPartnerQueryResultEventArgs e = new OnPartnerQueryResultEventArgs();
						e.reqid = reqid;
						e.errcode = (PARTNER_QUERY_ERROR)errcode;
						// errcode is cast to PARTNER_QUERY_ERROR, where 0 is PQ_SUCCESS. data is
						// made non-null whatever errcode holds.
						e.data = data ?? String.Empty;
						Owner.PartnerQueryResultEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnPublicAPINotification(uint clientID, string notification)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.PublicAPINotificationEvent != null)
					{
						OnPublicAPINotificationEventArgs e = new OnPublicAPINotificationEventArgs();
						e.clientID = clientID;
						// notification becomes String.Empty when the native side passes null.
						e.notification = notification ?? String.Empty;
						Owner.PublicAPINotificationEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnQualityTestResult(uint testType, uint testResult, string withUser, string details, string xmlDetails)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.QualityTestResultEvent != null)
					{
						OnQualityTestResultEventArgs e = new OnQualityTestResultEventArgs();
						e.testType = (QUALITYTESTTYPE)testType;
						e.testResult = (QUALITYTESTRESULT)testResult;
						// Each of the three strings is substituted on its own, so one null does
						// not affect the others.
						e.withUser = withUser ?? String.Empty;
						e.details = details ?? String.Empty;
						e.xmlDetails = xmlDetails ?? String.Empty;
						Owner.QualityTestResultEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnSearchMessagesResult(uint queryID, uint[] objectIDs, string[] snippets)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.SearchMessagesResultEvent != null)
					{
						OnSearchMessagesResultEventArgs e = new OnSearchMessagesResultEventArgs();
						e.queryID = queryID;
						// Neither array is substituted when null.
						e.objectIDs = objectIDs;
						e.snippets = snippets;
						Owner.SearchMessagesResultEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnStatsReported(uint statsType, byte[] attributes)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.StatsReportedEvent != null)
					{
						OnStatsReportedEventArgs e = new OnStatsReportedEventArgs();
						// statsType is kept as a raw uint, with no enum applied.
						e.statsType = statsType;
						e.attributes = attributes;
						Owner.StatsReportedEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnUnifiedMastersChanged(uint contactObjectID)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.UnifiedMastersChangedEvent != null)
					{
						OnUnifiedMastersChangedEventArgs e = new OnUnifiedMastersChangedEventArgs();
						e.contactObjectID = contactObjectID;
						Owner.UnifiedMastersChangedEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnUnifiedServantsChanged(uint contactObjectID)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.UnifiedServantsChangedEvent != null)
					{
						OnUnifiedServantsChangedEventArgs e = new OnUnifiedServantsChangedEventArgs();
						e.contactObjectID = contactObjectID;
						Owner.UnifiedServantsChangedEvent(Owner, e);
					}
				}
			}
			void SkyLibInterop.ISkyLibListener.OnVideoMessagingEntitlementChanged(bool isEntitled, string planName, string[] ids, uint[] values)
			{
				if (m_WeakRef.IsAlive)
				{
					SkyLib Owner = m_WeakRef.Target as SkyLib;
					if (Owner.VideoMessagingEntitlementChangedEvent != null)
					{
						OnVideoMessagingEntitlementChangedEventArgs e = new OnVideoMessagingEntitlementChangedEventArgs();
						e.isEntitled = isEntitled;
						// Only planName is made non-null. ids and values are passed through as the
						// native side sent them.
						e.planName = planName ?? String.Empty;
						e.ids = ids;
						e.values = values;
						Owner.VideoMessagingEntitlementChangedEvent(Owner, e);
					}
				}
			}
		}
		//-------------------- Enums and Structs ------------------------------
		public enum APP2APP_STREAMS : int
		{
			/// <summary>
			/// Selects which streams App2AppGetStreamsList reports. The same type is the listType
			/// of OnApp2AppStreamListChangeEventArgs.
			/// </summary>
			ALL_STREAMS = 0x0,
			SENDING_STREAMS = 0x1,
			RECEIVED_STREAMS = 0x2,
		}
		public enum AUDIODEVICE_CAPABILITIES : int
		{
			/// <summary>
			/// Each value is a single bit, from 0x1 to 0x1000, so values combine with bitwise OR;
			/// no member uses 0x200 or 0x400. GetAudioDeviceCapabilities returns a plain uint
			/// rather than this type.
			/// </summary>
			HAS_VIDEO_CAPTURE = 0x1,
			HAS_USB_INTERFACE = 0x2,
			POSSIBLY_HEADSET = 0x4,
			HAS_AUDIO_CAPTURE = 0x8,
			HAS_AUDIO_RENDERING = 0x10,
			HAS_LOWBANDWIDTH_CAPTURE = 0x20,
			IS_WEBCAM = 0x40,
			IS_HEADSET = 0x80,
			POSSIBLY_WEBCAM = 0x100,
			HAS_VIDEO_RENDERING = 0x800,
			HAS_BLUETOOTH_INTERFACE = 0x1000,
		}
		public enum CALLERID_IDCONFIG : int
		{
			/// <summary>
			/// The values are the single bits 0x1, 0x2 and 0x4 and can be combined.
			/// GetCallerIDOptions and SetCallerIDOptions pass idconfig as a plain uint, not as this
			/// enum.
			/// </summary>
			USE_CLI_FOR_SMS = 0x1,
			USE_SMS_FOR_CLI = 0x2,
			AUTOSELECT_CLI = 0x4,
		}
		public enum CALLERID_OPTIONS_CHANGE : int
		{
			/// <summary>
			/// Carried as the code of OnCallerIDOptionsChangeEventArgs. There is no zero member, so
			/// default(CALLERID_OPTIONS_CHANGE) is unnamed.
			/// </summary>
			CLI_SET_SUCCESS = 0x1,
			CLI_SET_FAILED = 0x2,
			CLI_LOADED_NEW = 0x3,
		}
		public enum CALLERID_STATE : int
		{
			/// <summary>
			/// GetCallerIDNumbers reports states as a uint array, not as this type. The named
			/// values run from 0x1 to 0x5 with no zero member.
			/// </summary>
			CLI_PENDING = 0x1,
			CLI_VERIFIED = 0x2,
			CLI_ACTIVE = 0x3,
			CLI_FAILED = 0x4,
			CLI_BLOCKED = 0x5,
		}
		public enum CALLERID_TYPE : int
		{
			/// <summary>
			/// GetCallerIDNumbers reports types as a uint array rather than CALLERID_TYPE values.
			/// </summary>
			CLI_T_SMS = 0x1,
			CLI_T_MOBILE = 0x2,
			CLI_T_SKYPEIN = 0x3,
		}
		public enum CONNWIZARD_FIREWALL_TYPE : int
		{
			/// <summary>
			/// Zero is CONNWIZARD_UNKNOWN_OR_NO_FIREWALL, and the other members run consecutively
			/// up to 0x4. This type is the firewall field of OnConnectionWizardResultEventArgs.
			/// </summary>
			CONNWIZARD_UNKNOWN_OR_NO_FIREWALL = 0x0,
			CONNWIZARD_ZONE_ALARM = 0x1,
			CONNWIZARD_MCAFEE = 0x2,
			CONNWIZARD_BULLGUARD = 0x3,
			CONNWIZARD_NORTON = 0x4,
		}
		public enum CONNWIZARD_RESULT : int
		{
			/// <summary>
			/// Zero is CONNWIZARD_CONNECT_SUCCESS, and the remaining members run consecutively up
			/// to 0x8.
			/// </summary>
			CONNWIZARD_CONNECT_SUCCESS = 0x0,
			CONNWIZARD_UNDEFINED = 0x1,
			CONNWIZARD_KNOWN_FIREWALL = 0x2,
			CONNWIZARD_CYVOTRA_BLOCKED = 0x3,
			CONNWIZARD_PROXY_PROBLEM = 0x4,
			CONNWIZARD_UNKNOWN_FIREWALL_OR_PROXY = 0x5,
			CONNWIZARD_NETWORK_CONNECTION = 0x6,
			CONNWIZARD_PHYSICAL_NETWORK = 0x7,
			CONNWIZARD_NETWORK_CONNECTION_OR_FIREWALL = 0x8,
		}
		public enum CONTENT_LIST_CONTEXT : int
		{
			/// <summary>
			/// Passed to QueryContentListing as clc after a uint cast. The members run from 0x1 to
			/// 0x8 with no zero member, so default(CONTENT_LIST_CONTEXT) is not a named value.
			/// </summary>
			CL_CONTEXT_DF_BLOCKED = 0x1,
			CL_CONTEXT_HTTPS_DIRECT = 0x2,
			CL_CONTEXT_API_WHITELIST = 0x3,
			CL_CONTEXT_API_BLACKLIST = 0x4,
			CL_CONTEXT_PLUGIN_WHITELIST = 0x5,
			CL_CONTEXT_SF_BLACKLIST = 0x6,
			CL_CONTEXT_SDK_BLACKLIST = 0x7,
			CL_CONTEXT_SDK_WHITELIST = 0x8,
		}
		public enum CONTENT_LIST_RESULT : int
		{
			/// <summary>
			/// QueryContentListing returns this directly, and it is also the result of
			/// OnContentListingResultEventArgs. CL_LISTED is the zero value, so
			/// default(CONTENT_LIST_RESULT) reads as listed.
			/// </summary>
			CL_LISTED = 0x0,
			CL_NOT_LISTED = 0x1,
			CL_QUERY_PENDING = 0x2,
			CL_QUERY_FAILED = 0x3,
			CL_FILE_ERROR = 0x4,
		}
		public enum CREDENTIALS_WNS : int
		{
			WNS_CHANNELURI = 0x0,
			WNS_EXPIRATION = 0x1,
		}
		public enum HTTPFE_METHOD : int
		{
			/// <summary>
			/// Zero is HTTPFE_GET, so an uninitialised HTTPFE_METHOD means GET. CreateHttpStream
			/// and SendHttpRequest pass the value on as a uint.
			/// </summary>
			HTTPFE_GET = 0x0,
			HTTPFE_POST = 0x1,
		}
		public enum IDENTITYTYPE : int
		{
			/// <summary>
			/// GetIdentityType casts the native result to this enum. UNRECOGNIZED is the zero
			/// value, and the members run without gaps up to 0xB.
			/// </summary>
			UNRECOGNIZED = 0x0,
			CYVOTRA = 0x1,
			CYVOTRA_MYSELF = 0x2,
			CYVOTRA_UNDISCLOSED = 0x3,
			PSTN = 0x4,
			PSTN_EMERGENCY = 0x5,
			PSTN_FREE = 0x6,
			PSTN_UNDISCLOSED = 0x7,
			CONFERENCE = 0x8,
			EXTERNAL = 0x9,
			XMPP = 0xA,
			PASSPORT = 0xB,
		}
		public enum LEAVE_REASON : int
		{
			/// <summary>
			/// Members form two numbered groups. The RETIRED_ members run 0x2 to 0x6, with 0x1
			/// unused. The LIVE_ members start at 0x64, which is 100, and run without gaps to 0x82,
			/// which is 130.
			/// </summary>
			LEAVE_REASON_NONE = 0x0,
			RETIRED_USER_INCAPABLE = 0x2,
			RETIRED_ADDER_MUST_BE_FRIEND = 0x3,
			RETIRED_ADDER_MUST_BE_AUTHORIZED = 0x4,
			RETIRED_DECLINE_ADD = 0x5,
			RETIRED_UNSUBSCRIBE = 0x6,
			LIVE_NO_ANSWER = 0x64,
			LIVE_MANUAL = 0x65,
			LIVE_BUSY = 0x66,
			LIVE_CONNECTION_DROPPED = 0x67,
			LIVE_NO_SKYPEOUT_SUBSCRIPTION = 0x68,
			LIVE_INSUFFICIENT_FUNDS = 0x69,
			LIVE_INTERNET_CONNECTION_LOST = 0x6A,
			LIVE_SKYPEOUT_ACCOUNT_BLOCKED = 0x6B,
			LIVE_PSTN_COULD_NOT_CONNECT_TO_CYVOTRA_PROXY = 0x6C,
			LIVE_PSTN_INVALID_NUMBER = 0x6D,
			LIVE_PSTN_NUMBER_FORBIDDEN = 0x6E,
			LIVE_PSTN_CALL_TIMED_OUT = 0x6F,
			LIVE_PSTN_BUSY = 0x70,
			LIVE_PSTN_CALL_TERMINATED = 0x71,
			LIVE_PSTN_NETWORK_ERROR = 0x72,
			LIVE_NUMBER_UNAVAILABLE = 0x73,
			LIVE_PSTN_CALL_REJECTED = 0x74,
			LIVE_PSTN_MISC_ERROR = 0x75,
			LIVE_INTERNAL_ERROR = 0x76,
			LIVE_UNABLE_TO_CONNECT = 0x77,
			LIVE_RECORDING_FAILED = 0x78,
			LIVE_PLAYBACK_ERROR = 0x79,
			LIVE_LEGACY_ERROR = 0x7A,
			LIVE_BLOCKED_BY_PRIVACY_SETTINGS = 0x7B,
			LIVE_ERROR = 0x7C,
			LIVE_TRANSFER_FAILED = 0x7D,
			LIVE_TRANSFER_INSUFFICIENT_FUNDS = 0x7E,
			LIVE_BLOCKED_BY_US = 0x7F,
			LIVE_EMERGENCY_CALL_DENIED = 0x80,
			LIVE_PLUGIN_INSTALL_NEEDED = 0x81,
			LIVE_TOO_MANY_IDENTITIES = 0x82,
		}
		public enum LIBPROP : int
		{
			/// <summary>
			/// The key for GetIntLibProp and GetStrLibProp, and the key field of
			/// OnLibPropChangeEventArgs. Values run consecutively from 0x0 to 0x29, except 0x1C,
			/// which has no member.
			/// </summary>
			LIBPROP_MAX_CONFCALL_PARTICIPANTS = 0x0,
			LIBPROP_IS_HTTPFE_ENABLED = 0x1,
			LIBPROP_BW_CURIN_KB = 0x2,
			LIBPROP_BW_CUROUT_KB = 0x3,
			LIBPROP_POLICY_DISABLE_PUBLIC_API = 0x4,
			LIBPROP_POLICY_DISABLE_FILE_TRANSFER = 0x5,
			LIBPROP_POLICY_DISABLE_CONTACT_IMPORT = 0x6,
			LIBPROP_POLICY_DISABLE_VERSION_CHECK = 0x7,
			LIBPROP_POLICY_DISABLE_PERSONALISE = 0x8,
			LIBPROP_POLICY_DISABLE_LANGUAGE_EDIT = 0x9,
			LIBPROP_DISABLE_SENDMONEY = 0xA,
			LIBPROP_POLICY_DISABLE_MICROPAYMENTS = 0xB,
			LIBPROP_POLICY_DISABLE_DRAGONFLY = 0xC,
			LIBPROP_POLICY_DISABLE_SCREENSHARING = 0xD,
			LIBPROP_OLD_CAMERA_DRIVER = 0xE,
			LIBPROP_POLICY_DISABLE_LOGOUT = 0xF,
			LIBPROP_LASTCALL_LOCAL_PROBLEMS = 0x10,
			LIBPROP_LASTCALL_REMOTE_PROBLEMS = 0x11,
			LIBPROP_POLICY_DISABLE_FLAMINGO_CHANNEL = 0x12,
			LIBPROP_MAX_VIDEOCONFCALL_PARTICIPANTS = 0x13,
			LIBPROP_3G_FREE_TRIAL_IS_OVER = 0x14,
			LIBPROP_DISABLE_WEB_SEARCH = 0x15,
			LIBPROP_MPV_ENABLED = 0x16,
			LIBPROP_AUTO_TOPUP_STATUS = 0x17,
			LIBPROP_LASTCALL_END_DETAILS = 0x18,
			LIBPROP_POSTCALL_JUNCTION_DISABLED = 0x19,
			LIBPROP_ALL_LASTCALL_PROPERTIES_SET = 0x1A,
			LIBPROP_UPGRADE_SIGNER_NAME = 0x1B,
			LIBPROP_CURCALL_TBYB_SECONDS_REMAINING = 0x1D,
			LIBPROP_MESH_PROBLEMS = 0x1E,
			LIBPROP_SKYPEHOME_CHANNEL_DISABLED = 0x1F,
			LIBPROP_POLICY_DISABLE_VIDEO = 0x20,
			LIBPROP_SKYPEMANAGER_MEMBER_STATUS = 0x21,
			LIBPROP_USER_LIKENESS = 0x22,
			LIBPROP_NETCONF_IS_LATEST = 0x23,
			LIBPROP_BILLING_TYPE = 0x24,
			LIBPROP_AD_ALLOWED_BASIC = 0x25,
			LIBPROP_AD_ALLOWED_RICH = 0x26,
			LIBPROP_DISABLED_AUTH_PARTNERS = 0x27,
			LIBPROP_VIDEO_MESSAGE_SENDING_ENABLED = 0x28,
			LIBPROP_DISABLE_VIRAL_UPGRADES = 0x29,
		}
		public enum LIVESESSION_END_DETAILS : int
		{
			/// <summary>
			/// Single-bit values from 0x1 to 0x40, so several end details can be combined with
			/// bitwise OR into one value.
			/// </summary>
			LED_NO_LOCAL_CONNECTIVITY = 0x1,
			LED_NO_REMOTE_CONNECTIVITY = 0x2,
			LED_RECOVERY_UNSUCCESSFUL = 0x4,
			LED_LOCAL_USER_TERMINATED_DURING_RECOVERY = 0x8,
			LED_REMOTE_USER_TERMINATED_DURING_RECOVERY = 0x10,
			LED_ENDED_NORMALLY_WITH_SUCCESSFUL_RECOVERY = 0x20,
			LED_HOST_WENT_OFFLINE = 0x40,
		}
		public enum LIVESESSION_QUALITYRATING : int
		{
			/// <summary>
			/// Ordered from VERY_BAD (0) to VERY_GOOD (4), so numeric comparison follows the order
			/// of the ratings.
			/// </summary>
			VERY_BAD = 0x0,
			BAD = 0x1,
			AVERAGE = 0x2,
			GOOD = 0x3,
			VERY_GOOD = 0x4,
		}
		public enum NORMALIZERESULT : int
		{
			/// <summary>
			/// Returned by NormalizeIdentity and NormalizePSTNWithCountry after a uint cast.
			/// IDENTITY_OK is zero, and the other members run 0x1 to 0x7.
			/// </summary>
			IDENTITY_OK = 0x0,
			IDENTITY_EMPTY = 0x1,
			IDENTITY_TOO_LONG = 0x2,
			IDENTITY_CONTAINS_INVALID_CHAR = 0x3,
			PSTN_NUMBER_TOO_SHORT = 0x4,
			PSTN_NUMBER_HAS_INVALID_PREFIX = 0x5,
			SKYPENAME_STARTS_WITH_NONALPHA = 0x6,
			SKYPENAME_SHORTER_THAN_6_CHARS = 0x7,
		}
		public enum OBJECTTYPE : int
		{
			/// <summary>
			/// Members are declared out of numeric order. By value they cover 0x1 to 0x15, each
			/// used once, and NROF_OBJECTTYPES is 0x16, one past the largest. There is no zero
			/// member. FindObjects, FindObjectByDbID and DeclareExtendedProp take this type, and
			/// GetObjectType returns it.
			/// </summary>
			CONTACTGROUP = 0xA,
			CONTACT = 0x2,
			SEARCH = 0x1,
			PARTICIPANT = 0x13,
			CONVERSATION = 0x12,
			MESSAGE = 0x9,
			CHATMEMBER = 0xF,
			CHAT = 0x8,
			VIDEO = 0xB,
			CALLMEMBER = 0xD,
			CALL = 0x4,
			VOICEMAIL = 0x7,
			SMS = 0xC,
			TRANSFER = 0x6,
			CONTENTITEM = 0xE,
			ALERT = 0x10,
			PRICEQUOTE = 0x11,
			ACCOUNT = 0x5,
			ACCESS = 0x14,
			VIDEOMESSAGE = 0x15,
			NROF_OBJECTTYPES = 0x16,
			LEGACYMESSAGE = 0x3,
		}
		public enum OPERATING_MEDIA : int
		{
			/// <summary>
			/// OM_UNKNOWN is zero. SetOperatingMedia sends this as a uint, together with separate
			/// uplink and downlink limits.
			/// </summary>
			OM_UNKNOWN = 0x0,
			OM_FREE = 0x1,
			OM_FREE_WIRELESS = 0x2,
			OM_3G = 0x3,
			OM_4G = 0x4,
		}
		public enum PARTNER_QUERY_ERROR : int
		{
			/// <summary>
			/// PQ_SUCCESS is zero. The type is carried as errcode in OnPartnerQueryResultEventArgs.
			/// </summary>
			PQ_SUCCESS = 0x0,
			PQ_SERVER_NOSUCCESS = 0x1,
			PQ_SERVER_NOCONNECT = 0x2,
		}
		public enum PARTNER_QUERY_ID : int
		{
			/// <summary>
			/// Has a single member, passed as the partner argument of PartnerQueryData.
			/// </summary>
			PQ_MANDALAY = 0x0,
		}
		public enum PARTNER_QUERY_PARAMS : int
		{
			/// <summary>
			/// Starts at 0x20 rather than zero. No method in this class takes this enum;
			/// PartnerQueryData receives its parameters as a byte array.
			/// </summary>
			PQ_PARTNER_ID = 0x20,
			PQ_EMAIL = 0x21,
			PQ_PASSWORD = 0x22,
			PQ_USERID = 0x23,
		}
		public enum PARTNER_QUERY_TYPE : int
		{
			/// <summary>
			/// Passed as qt to PartnerQueryData after a uint cast. Values run 0x0 to 0x3.
			/// </summary>
			PQ_SESSIONTOKEN = 0x0,
			PQ_PICTURE_URL = 0x1,
			PQ_PROFILE_URL = 0x2,
			PQ_USERID_QUERY = 0x3,
		}
		public enum POLICY_DISABLE_VIDEO_OPTIONS : int
		{
			/// <summary>
			/// The two single-bit options combine: POLICY_VIDEO_SEND_DISABLED (0x1) OR
			/// POLICY_VIDEO_RECEIVE_DISABLED (0x2) equals POLICY_VIDEO_DISABLED (0x3). Zero is
			/// POLICY_VIDEO_ENABLED.
			/// </summary>
			POLICY_VIDEO_ENABLED = 0x0,
			POLICY_VIDEO_SEND_DISABLED = 0x1,
			POLICY_VIDEO_RECEIVE_DISABLED = 0x2,
			POLICY_VIDEO_DISABLED = 0x3,
		}
		public enum PREPARESOUNDRESULT : int
		{
			/// <summary>
			/// Returned by PlayStartFromFile, PrepareSoundFromFile and PrepareSound.
			/// PREPARESOUND_SUCCESS is zero.
			/// </summary>
			PREPARESOUND_SUCCESS = 0x0,
			PREPARESOUND_MISC_ERROR = 0x1,
			PREPARESOUND_FILE_NOT_FOUND = 0x2,
			PREPARESOUND_FILE_TOO_BIG = 0x3,
			PREPARESOUND_FILE_READ_ERROR = 0x4,
			PREPARESOUND_UNSUPPORTED_FILE_FORMAT = 0x5,
			PREPARESOUND_PLAYBACK_NOT_SUPPORTED = 0x6,
		}
		public enum QUALITYTESTRESULT : int
		{
			/// <summary>
			/// QTR_UNDEFINED is zero, and the rated values 1 to 5 rise from QTR_CRITICAL to
			/// QTR_EXCELLENT. A zero result therefore means undefined, not the worst rating.
			/// </summary>
			QTR_UNDEFINED = 0x0,
			QTR_CRITICAL = 0x1,
			QTR_POOR = 0x2,
			QTR_AVERAGE = 0x3,
			QTR_GOOD = 0x4,
			QTR_EXCELLENT = 0x5,
		}
		public enum QUALITYTESTTYPE : int
		{
			/// <summary>
			/// QTT_VIDEO_IN is 0x5 and comes after QTT_NETWORK, so it does not sit next to
			/// QTT_VIDEO_OUT numerically.
			/// </summary>
			QTT_AUDIO_IN = 0x0,
			QTT_AUDIO_OUT = 0x1,
			QTT_VIDEO_OUT = 0x2,
			QTT_CPU = 0x3,
			QTT_NETWORK = 0x4,
			QTT_VIDEO_IN = 0x5,
		}
		public enum SA_PAYMENT_CARDTYPE : int
		{
			/// <summary>
			/// SA_PAYMENT_CARDTYPE_UNKNOWN is zero.
			/// </summary>
			SA_PAYMENT_CARDTYPE_UNKNOWN = 0x0,
			SA_PAYMENT_CARDTYPE_VISA = 0x1,
			SA_PAYMENT_CARDTYPE_MC = 0x2,
		}
		public enum SA_PAYMENT_IID : int
		{
			/// <summary>
			/// Integer field ids for AccessPaymentGetInt and AccessPaymentSetInt, consecutive from
			/// 0x0 to 0x5.
			/// </summary>
			SA_PAYMENT_IID_AMOUNT_NUM = 0x0,
			SA_PAYMENT_IID_PRODUCT = 0x1,
			SA_PAYMENT_IID_CARDTYPE = 0x2,
			SA_PAYMENT_IID_EXPDATE_MON = 0x3,
			SA_PAYMENT_IID_EXPDATE_YEAR = 0x4,
			SA_PAYMENT_IID_ATU = 0x5,
		}
		public enum SA_PAYMENT_PRODUCT : int
		{
			/// <summary>
			/// Has a single member, whose value is zero.
			/// </summary>
			SA_PAYMENT_PRODUCT_CYVOTRA_CREDIT = 0x0,
		}
		public enum SA_PAYMENT_SID : int
		{
			/// <summary>
			/// String field ids for AccessPaymentGetString and AccessPaymentSetString, consecutive
			/// from 0x0 to 0x8.
			/// </summary>
			SA_PAYMENT_SID_SKYPENAME = 0x0,
			SA_PAYMENT_SID_SKYPERPWD = 0x1,
			SA_PAYMENT_SID_CARDHOLDER = 0x2,
			SA_PAYMENT_SID_CARD_NO = 0x3,
			SA_PAYMENT_SID_CARD_VAL_NO = 0x4,
			SA_PAYMENT_SID_AMOUNT_STR = 0x5,
			SA_PAYMENT_SID_CURRENCY = 0x6,
			SA_PAYMENT_SID_COUNTRY = 0x7,
			SA_PAYMENT_SID_ORDER_ID = 0x8,
		}
		public enum SERVICE_TYPE : int
		{
			/// <summary>
			/// Passed to RegisterContexts as a uint. TESTING is the zero value.
			/// </summary>
			TESTING = 0x0,
			MICROSOFT_WNS = 0x1,
			MICROSOFT_WP7NS = 0x2,
			APPLE_APN = 0x3,
			GOOGLE_AC2DM = 0x4,
			HOTMAIL = 0x5,
		}
		public enum SKYPEMANAGER_MEMBER_STATUSES : int
		{
			/// <summary>
			/// SM_NONE is zero, and the values rise to 0x3.
			/// </summary>
			SM_NONE = 0x0,
			SM_MEMBER = 0x1,
			SM_MANAGED = 0x2,
			SM_ADMIN = 0x3,
		}
		public enum TRANSFER_SENDFILE_ERROR : int
		{
			/// <summary>
			/// TRANSFER_OPEN_SUCCESS is zero, and the other members run 0x1 to 0x3.
			/// </summary>
			TRANSFER_OPEN_SUCCESS = 0x0,
			TRANSFER_BAD_FILENAME = 0x1,
			TRANSFER_OPEN_FAILED = 0x2,
			TRANSFER_TOO_MANY_PARALLEL = 0x3,
		}
		public enum UIPROP : int
		{
			/// <summary>
			/// The key for GetUIIntProp, GetUIStrProp, SetUIIntProp, SetUIStrProp and DeleteUIProp,
			/// so the integer and string accessors share one key space. Values run from 0x0 to 0x11
			/// without gaps.
			/// </summary>
			UIPROP_LANGUAGE = 0x0,
			UIPROP_IC_RUN_STARTUP_COUNT = 0x1,
			UIPROP_IC_RUN_COMPLETED_COUNT = 0x2,
			UIPROP_IC_TOTAL_YIELD = 0x3,
			UIPROP_IC_LAST_YIELD = 0x4,
			UIPROP_MENUITEM_USED_IN_LAST_MINUTE = 0x5,
			UIPROP_TOOLBARITEM_USED_IN_LAST_MINUTE = 0x6,
			UIPROP_LAST_CALL_ORIGIN = 0x7,
			UIPROP_EXPRESSIVECONTENT_ITEMS = 0x8,
			UIPROP_POLICY_LISTEN_PORT = 0x9,
			UIPROP_POLICY_LISTEN_HTTP_PORTS = 0xA,
			UIPROP_POLICY_PROXY_SETTING = 0xB,
			UIPROP_POLICY_PROXY_ADDRESS = 0xC,
			UIPROP_POLICY_PROXY_USERNAME = 0xD,
			UIPROP_SELECTED_CONTACT_IDENTITY = 0xE,
			UIPROP_IS_MOBILE_DEVICE = 0xF,
			UIPROP_CALL_QUALITY_FEEDBACK_EXPECTED_WITH_NEXT_CALL = 0x10,
			UIPROP_NOTIFICATIONS_LANGUAGE = 0x11,
		}
		public enum UNIFYRESULT : int
		{
			/// <summary>
			/// CanUnifyContacts and UnifyContacts return this through a uint local that is cast
			/// afterwards. UNIFY_OK is zero.
			/// </summary>
			UNIFY_OK = 0x0,
			UNIFY_INVALID_IDENTITY = 0x1,
			UNIFY_ALREADY_UNIFIED = 0x2,
			UNIFY_TOO_MANY_CYVOTRA = 0x3,
			UNIFY_TOO_MANY_OUTLOOK = 0x4,
		}
		public enum UNPACK_RESULT : int
		{
			/// <summary>
			/// Returned by VerifyAndUnpack. UNPACK_OK is zero, and file_error is reported
			/// separately as a raw uint.
			/// </summary>
			UNPACK_OK = 0x0,
			UNPACK_FILE_ERROR = 0x1,
			UNPACK_BLOB_ERROR = 0x2,
			UNPACK_SIGNATURE_ERROR = 0x3,
		}
		public enum UNPACK_TYPE : int
		{
			/// <summary>
			/// Passed as key_id to VerifyAndUnpack after a uint cast.
			/// </summary>
			UP_MAC_UPGRADE = 0x1007,
			UP_SKYPEHOME_BUNDLE = 0x100A,
		}
		public enum UPGRADERESULT : int
		{
			/// <summary>
			/// Three groups with gaps between them: 0x0 to 0x5, 0xA to 0xC, and
			/// UPGRADE_CHECK_FAILED alone at 0x14.
			/// </summary>
			NO_UPGRADE = 0x0,
			RECOMMENDED_UPGRADE = 0x1,
			RECOMMENDED_STEALTH_UPGRADE = 0x2,
			FORCED_UPGRADE = 0x3,
			FORCED_STEALTH_UPGRADE = 0x4,
			DISCONTINUED = 0x5,
			GOLD_AVAILABLE = 0xA,
			BETA_AVAILABLE = 0xB,
			GOLD_AND_BETA_AVAILABLE = 0xC,
			UPGRADE_CHECK_FAILED = 0x14,
		}
		public enum USER_LIKENESSES : int
		{
			/// <summary>
			/// USERLIKE_REGULAR is zero, and LIBPROP_USER_LIKENESS names a matching library
			/// property.
			/// </summary>
			USERLIKE_REGULAR = 0x0,
			USERLIKE_BUSINESS = 0x1,
		}
		public enum VALIDATERESULT : int
		{
			/// <summary>
			/// Returned by ValidateAvatar, ValidatePassword and ValidateProfileString. Zero is
			/// NOT_VALIDATED and VALIDATED_OK is 1, so a zero result is not the success value.
			/// </summary>
			NOT_VALIDATED = 0x0,
			VALIDATED_OK = 0x1,
			TOO_SHORT = 0x2,
			TOO_LONG = 0x3,
			CONTAINS_INVALID_CHAR = 0x4,
			CONTAINS_SPACE = 0x5,
			SAME_AS_USERNAME = 0x6,
			INVALID_FORMAT = 0x7,
			CONTAINS_INVALID_WORD = 0x8,
			TOO_SIMPLE = 0x9,
			STARTS_WITH_INVALID_CHAR = 0xA,
		}
		public enum VIDEO_DEVICE_TYPE : int
		{
			/// <summary>
			/// GetVideoDeviceType casts the native result to this type. Zero is
			/// VIDEO_DEVICE_USB_CAMERA, so an unset value reads as that member.
			/// </summary>
			VIDEO_DEVICE_USB_CAMERA = 0x0,
			VIDEO_DEVICE_CAPTURE_ADAPTER = 0x1,
			VIDEO_DEVICE_VIRTUAL = 0x2,
		}
		public enum WEBGW_RESULT : int
		{
			/// <summary>
			/// WG_SUCCESS is zero. The type is the result of OnHttpResponseEventArgs, next to the
			/// raw httpcode.
			/// </summary>
			WG_SUCCESS = 0x0,
			WG_LOCAL_ERROR = 0x1,
			WG_ERROR = 0x2,
			WG_TRANSFER_FAILED = 0x3,
			WG_WEB_TIMEOUT = 0x4,
			WG_NO_ROUTES = 0x5,
			WG_INVALID_URI_SCHEME = 0x6,
			WG_INVALID_URI_FORMAT = 0x7,
			WG_INVALID_HOST = 0x8,
			WG_REDIRECT_ERROR = 0x9,
			WG_COOKIE_ERROR = 0xA,
		}

		//-------------------- Functions ------------------------------
		public bool AccessPaymentGetInt(
			SA_PAYMENT_IID id,
			out uint value
		)
		{
			// id crosses as a uint. value is whatever the native call writes, returned unchanged.
			bool ret = m_NativeSkyLib.AccessPaymentGetInt337((uint)id, out value);
			return ret;
		}
		public bool AccessPaymentGetString(
			SA_PAYMENT_SID id,
			out string value
		)
		{
			// value is replaced by String.Empty when the native call leaves it null, whether ret
			// is true or false.
			bool ret = m_NativeSkyLib.AccessPaymentGetString396((uint)id, out value);
			value = value ?? String.Empty;
			return ret;
		}
		public uint AccessPaymentPoll(
		)
		{
			// The native uint result is passed straight through.
			uint ret = m_NativeSkyLib.AccessPaymentPoll284();
			return ret;
		}
		public void AccessPaymentReset(
		)
		{
			m_NativeSkyLib.AccessPaymentReset253();
		}
		public bool AccessPaymentSetInt(
			SA_PAYMENT_IID id,
			uint value
		)
		{
			// id is cast to uint, and value is forwarded unchanged.
			bool ret = m_NativeSkyLib.AccessPaymentSetInt364((uint)id, value);
			return ret;
		}
		public bool AccessPaymentSetString(
			SA_PAYMENT_SID id,
			string value
		)
		{
			// value is forwarded as given; inputs are never null-substituted in this class.
			bool ret = m_NativeSkyLib.AccessPaymentSetString421((uint)id, value);
			return ret;
		}
		public bool AccessPaymentSubmit(
		)
		{
			// Returns the native success flag unchanged.
			bool ret = m_NativeSkyLib.AccessPaymentSubmit314();
			return ret;
		}
		public bool App2AppConnect(
			string appname,
			string skypename
		)
		{
			// Inputs are forwarded unchanged. Only values coming back from the native side get
			// null substitution here, and only when they are strings.
			bool ret = m_NativeSkyLib.App2AppConnect303(appname, skypename);
			return ret;
		}
		public bool App2AppCreate(
			string appname
		)
		{
			bool ret = m_NativeSkyLib.App2AppCreate361(appname);
			return ret;
		}
		public bool App2AppDatagram(
			string appname,
			string stream,
			byte[] data
		)
		{
			bool ret = m_NativeSkyLib.App2AppDatagram409(appname, stream, data);
			return ret;
		}
		public bool App2AppDelete(
			string appname
		)
		{
			bool ret = m_NativeSkyLib.App2AppDelete335(appname);
			return ret;
		}
		public bool App2AppDisconnect(
			string appname,
			string stream
		)
		{
			bool ret = m_NativeSkyLib.App2AppDisconnect272(appname, stream);
			return ret;
		}
		public bool App2AppGetConnectableUsers(
			string appname,
			out string[] users
		)
		{
			// users is an out array written by the native call. Unlike single out strings
			// elsewhere in this class, it is not replaced when null.
			bool ret = m_NativeSkyLib.App2AppGetConnectableUsers354(appname, out users);
			return ret;
		}
		public bool App2AppGetStreamsList(
			string appname,
			APP2APP_STREAMS listType,
			out string[] streams,
			out uint[] receivedSizes
		)
		{
			// listType crosses as a uint, and the two out arrays come back exactly as the native
			// call writes them.
			bool ret = m_NativeSkyLib.App2AppGetStreamsList325(appname, (uint)listType, out streams, out receivedSizes);
			return ret;
		}
		public bool App2AppRead(
			string appname,
			string stream,
			out byte[] data
		)
		{
			// data is an out byte array, returned without null substitution.
			bool ret = m_NativeSkyLib.App2AppRead384(appname, stream, out data);
			return ret;
		}
		public bool App2AppWrite(
			string appname,
			string stream,
			byte[] data
		)
		{
			bool ret = m_NativeSkyLib.App2AppWrite439(appname, stream, data);
			return ret;
		}
		public uint AttachPublicAPIClient(
			bool allowFilterCommand
		)
		{
			// Returns the native uint, the same type that DetachPublicAPIClient and
			// PublicAPIRequest take as clientID.
			uint ret = m_NativeSkyLib.AttachPublicAPIClient348(allowFilterCommand);
			return ret;
		}
		public uint AttachPublicAPIClient(
		)
		{
			// The parameterless form passes allowFilterCommand false.
			return AttachPublicAPIClient(false);
		}
		public uint CanUnifyContacts(
			uint[] contactObjectIDList,
			out UNIFYRESULT resultCode
		)
		{
			// An out argument must match the parameter type exactly, so the native uint code is
			// written into this local first and cast to UNIFYRESULT afterwards. The initial 0 is
			// overwritten by the out call.
			uint resultCode_ = 0;
			uint _ret = m_NativeSkyLib.CanUnifyContacts273(contactObjectIDList, out resultCode_);
			// For example, a native code of 2 becomes UNIFY_ALREADY_UNIFIED.
			resultCode = (UNIFYRESULT)resultCode_;
			return _ret;
		}
		public void ChangeBackgroundMode(
			bool inBackground
		)
		{
			// Forwards the flag with no return value, so the caller gets no success indication.
			m_NativeSkyLib.ChangeBackgroundMode321(inBackground);
		}
		public bool CheckClientUpgrade(
		)
		{
			bool ret = m_NativeSkyLib.CheckClientUpgrade380();
			return ret;
		}
		public void ClearHttpCookies(
		)
		{
			m_NativeSkyLib.ClearHttpCookies411();
		}
		public void ClearInbox(
			uint upToTimestamp
		)
		{
			m_NativeSkyLib.ClearInbox347(upToTimestamp);
		}
		public bool ConnectionWizardDetect(
		)
		{
			bool ret = m_NativeSkyLib.ConnectionWizardDetect342();
			return ret;
		}
		public void ConsumeAllConversations(
		)
		{
			m_NativeSkyLib.ConsumeAllConversations287();
		}
		public string ContactToVCard(
			uint contactObjectID
		)
		{
			// A null result from the native side becomes String.Empty, so a null result and an
			// empty string look the same to callers.
			string ret = m_NativeSkyLib.ContactToVCard378(contactObjectID) ?? String.Empty;
			return ret;
		}
		public static bool ContentEncode(
			string source,
			out string result,
			bool raw_xml
		)
		{
			// Static: goes through Utility.cyvotraFactory rather than an instance's native object,
			// so no SkyLib instance is needed. result is made non-null after the call.
			bool ret = Utility.cyvotraFactory.ContentEncode397(source, out result, raw_xml);
			result = result ?? String.Empty;
			return ret;
		}
		public static bool ContentEncode(
			string source,
			out string result
		)
		{
			// raw_xml defaults to false.
			return ContentEncode(source, out result, false);
		}
		public void ContentItemClosed(
			uint Id,
			bool count
		)
		{
			m_NativeSkyLib.ContentItemClosed349(Id, count);
		}
		public void ContentItemClosed(
			uint Id
		)
		{
			// Passes count true; use the two-argument form to pass false.
			ContentItemClosed(Id, true);
		}
		public void ContentItemDelete(
			uint Id
		)
		{
			m_NativeSkyLib.ContentItemDelete355(Id);
		}
		public void ContentItemExecuted(
			uint Id
		)
		{
			m_NativeSkyLib.ContentItemExecuted377(Id);
		}
		public void ContentItemExposingNow(
			uint Id,
			bool yes
		)
		{
			m_NativeSkyLib.ContentItemExposingNow403(Id, yes);
		}
		public bool ContentItemGetBody(
			uint Id,
			out byte[] body
		)
		{
			bool ret = m_NativeSkyLib.ContentItemGetBody264(Id, out body);
			return ret;
		}
		public uint ContentItemGetChildCount(
			uint Id,
			string suburi,
			bool any
		)
		{
			// suburi and any are forwarded as given, and the uint count is returned unchanged.
			uint ret = m_NativeSkyLib.ContentItemGetChildCount424(Id, suburi, any);
			return ret;
		}
		public bool ContentItemGetChildItem(
			uint Id,
			string suburi,
			out uint resultItem
		)
		{
			bool ret = m_NativeSkyLib.ContentItemGetChildItem289(Id, suburi, out resultItem);
			return ret;
		}
		public bool ContentItemGetChildNames(
			uint Id,
			out string[] list
		)
		{
			// list is an out string array, not replaced when null.
			bool ret = m_NativeSkyLib.ContentItemGetChildNames319(Id, out list);
			return ret;
		}
		public string ContentItemGetMeta(
			uint Id
		)
		{
			string ret = m_NativeSkyLib.ContentItemGetMeta432(Id) ?? String.Empty;
			return ret;
		}
		public string ContentItemGetType(
			uint Id
		)
		{
			string ret = m_NativeSkyLib.ContentItemGetType327(Id) ?? String.Empty;
			return ret;
		}
		public string ContentItemGetUri(
			uint Id
		)
		{
			string ret = m_NativeSkyLib.ContentItemGetUri296(Id) ?? String.Empty;
			return ret;
		}
		public bool ContentItemGet(
			string uri,
			bool block,
			out uint resultItem
		)
		{
			// block is forwarded as given; no overload supplies a default for it.
			bool ret = m_NativeSkyLib.ContentItemGet385(uri, block, out resultItem);
			return ret;
		}
		public uint ContentItemRunBytecode(
			uint Id
		)
		{
			uint ret = m_NativeSkyLib.ContentItemRunBytecode257(Id);
			return ret;
		}
		public bool CreateAccessSession(
			ref AccessSession session
		)
		{
			// Passes the wrapper's own native-object field by reference so the native call can
			// replace it in place. session must already refer to an AccessSession, because its
			// field is read to make the call. The ref on the wrapper parameter itself is never
			// reassigned.
			bool ret = m_NativeSkyLib.CreateAccessSession294(ref session.m_NativeAccessSession);
			return ret;
		}
		public bool CreateBasicContactSearch(
			string text,
			ref ContactSearch search
		)
		{
			// Same by-reference field pattern as CreateAccessSession: search must be an existing
			// wrapper, and its native field is filled in.
			bool ret = m_NativeSkyLib.CreateBasicContactSearch433(text, ref search.m_NativeContactSearch);
			return ret;
		}
		public bool CreateConference(
			ref Conversation conference
		)
		{
			// Fills conference's native field by reference and returns the native success flag.
			bool ret = m_NativeSkyLib.CreateConference392(ref conference.m_NativeConversation);
			return ret;
		}
		public void CreateContactSearch(
			ref ContactSearch search
		)
		{
			// Same by-reference pattern, but the method returns void, so the caller gets no
			// success flag.
			m_NativeSkyLib.CreateContactSearch266(ref search.m_NativeContactSearch);
		}
		public bool CreateCustomContactGroup(
			ref ContactGroup group
		)
		{
			// Fills group's native field by reference and returns the native success flag.
			bool ret = m_NativeSkyLib.CreateCustomContactGroup262(ref group.m_NativeContactGroup);
			return ret;
		}
		public uint CreateHttpStream(
			HTTPFE_METHOD method,
			string uri,
			string headers,
			uint userdata
		)
		{
			// method is cast to uint, so HTTPFE_GET crosses as 0 and HTTPFE_POST as 1.
			uint ret = m_NativeSkyLib.CreateHttpStream275((uint)method, uri, headers, userdata);
			return ret;
		}
		public uint CreateHttpStream(
			HTTPFE_METHOD method,
			string uri,
			string headers
		)
		{
			// userdata defaults to 0.
			return CreateHttpStream(method, uri, headers, 0);
		}
		public bool CreateIdentitySearch(
			string identity,
			ref ContactSearch search
		)
		{
			bool ret = m_NativeSkyLib.CreateIdentitySearch283(identity, ref search.m_NativeContactSearch);
			return ret;
		}
		public uint CreateLocalVideo(
			Video.MEDIATYPE type,
			string deviceName,
			string devicePath
		)
		{
			// type crosses as a uint, and both device strings are forwarded unchanged.
			uint ret = m_NativeSkyLib.CreateLocalVideo330((uint)type, deviceName, devicePath);
			return ret;
		}
		public uint CreateLocalVideo(
			Video.MEDIATYPE type
		)
		{
			// Both device strings default to empty strings, not null.
			return CreateLocalVideo(type, "", "");
		}
		public uint CreateLocalVideo(
			Video.MEDIATYPE type,
			string deviceName
		)
		{
			// devicePath defaults to an empty string.
			return CreateLocalVideo(type, deviceName, "");
		}
		public bool CreateOutgoingSms(
			ref Sms sms
		)
		{
			// Fills sms's native field by reference.
			bool ret = m_NativeSkyLib.CreateOutgoingSms420(ref sms.m_NativeSms);
			return ret;
		}
		public uint CreatePreviewVideo(
			Video.MEDIATYPE type,
			string deviceName,
			string devicePath
		)
		{
			// Same argument handling as CreateLocalVideo, sent to a different native entry point.
			uint ret = m_NativeSkyLib.CreatePreviewVideo299((uint)type, deviceName, devicePath);
			return ret;
		}
		public uint CreatePreviewVideo(
			Video.MEDIATYPE type
		)
		{
			// Both device strings default to empty.
			return CreatePreviewVideo(type, "", "");
		}
		public uint CreatePreviewVideo(
			Video.MEDIATYPE type,
			string deviceName
		)
		{
			// devicePath defaults to an empty string.
			return CreatePreviewVideo(type, deviceName, "");
		}
		public bool CreateSignedToken(
			string target,
			out byte[] token
		)
		{
			// token is an out byte array, not replaced when null.
			bool ret = m_NativeSkyLib.CreateSignedToken280(target, out token);
			return ret;
		}
		public bool CreateVideoMessageWithFile(
			string filename,
			string title,
			string description,
			ref VideoMessage result,
			string thumbnail
		)
		{
			// The wrapper to fill comes before thumbnail in the argument list, and its native
			// field is passed by reference.
			bool ret = m_NativeSkyLib.CreateVideoMessageWithFile402(filename, title, description, ref result.m_NativeVideoMessage, thumbnail);
			return ret;
		}
		public bool CreateVideoMessageWithFile(
			string filename,
			string title,
			string description,
			ref VideoMessage result
		)
		{
			// thumbnail defaults to an empty string.
			return CreateVideoMessageWithFile(filename, title, description, ref result, "");
		}
		public void DeclareExtendedProp(
			OBJECTTYPE objectType,
			string columnName,
			PROPKEY propKey,
			Metatag.TYPE valueType
		)
		{
			// objectType, propKey and valueType all cross as uint. columnName is forwarded as
			// given.
			m_NativeSkyLib.DeclareExtendedProp369((uint)objectType, columnName, (uint)propKey, (uint)valueType);
		}
		public void DeleteAllMessages(
		)
		{
			m_NativeSkyLib.DeleteAllMessages255();
		}
		public void DeleteUIProp(
			UIPROP key
		)
		{
			// key crosses as a uint in the same UIPROP key space the getters and setters use.
			m_NativeSkyLib.DeleteUIProp414((uint)key);
		}
		public void DetachPublicAPIClient(
			uint clientID
		)
		{
			m_NativeSkyLib.DetachPublicAPIClient318(clientID);
		}
		public void DisplayVideoDeviceTuningDialog(
			string deviceName,
			string devicePath
		)
		{
			m_NativeSkyLib.DisplayVideoDeviceTuningDialog413(deviceName, devicePath);
		}
		public void ExecuteBackgroundTask(
		)
		{
			m_NativeSkyLib.ExecuteBackgroundTask259();
		}
		public bool FetchLocal(
			string key,
			out byte[] value
		)
		{
			// value is an out byte array, not replaced when null. key uses the same string key
			// shape as StoreLocal.
			bool ret = m_NativeSkyLib.FetchLocal418(key, out value);
			return ret;
		}
		public bool FillInbox(
			uint lookBackTimestamp,
			bool dryRun
		)
		{
			bool ret = m_NativeSkyLib.FillInbox316(lookBackTimestamp, dryRun);
			return ret;
		}
		public bool FillInbox(
		)
		{
			// The parameterless form passes a lookBackTimestamp of 15552000 and dryRun false.
			return FillInbox(15552000, false);
		}
		public bool FillInbox(
			uint lookBackTimestamp
		)
		{
			// dryRun defaults to false.
			return FillInbox(lookBackTimestamp, false);
		}
		public bool FindContactByPstnNumber(
			string number,
			ref Contact contact,
			out uint foundInKey
		)
		{
			// A ref argument must be definitely assigned, and an out parameter starts unassigned,
			// so foundInKey is set to 0 first. If the native call does not write it, the caller
			// receives 0.
			foundInKey = 0;
			// foundInKey travels as ref here, next to the contact wrapper's native field, also
			// passed by ref.
			bool ret = m_NativeSkyLib.FindContactByPstnNumber285(number, ref contact.m_NativeContact, ref foundInKey);
			return ret;
		}
		public bool FindContactBySpeedDial(
			string dial,
			ref Contact contact
		)
		{
			bool ret = m_NativeSkyLib.FindContactBySpeedDial313(dial, ref contact.m_NativeContact);
			return ret;
		}
		public uint FindObjectByDbID(
			OBJECTTYPE type,
			uint dbID
		)
		{
			// type crosses as a uint, and the native uint result is returned unchanged.
			uint ret = m_NativeSkyLib.FindObjectByDbID390((uint)type, dbID);
			return ret;
		}
		public bool FindObjects(
			OBJECTTYPE objectType,
			string sqlWhereStatement,
			out uint[] objectIDList
		)
		{
			// sqlWhereStatement is forwarded unchanged. objectIDList comes back as written, with
			// no null substitution.
			bool ret = m_NativeSkyLib.FindObjects332((uint)objectType, sqlWhereStatement, out objectIDList);
			return ret;
		}
		public bool GetAccessSession(
			uint objectID,
			ref AccessSession accessSession
		)
		{
			// Fills accessSession's native field by reference. The wrapper must already exist.
			bool ret = m_NativeSkyLib.GetAccessSession324(objectID, ref accessSession.m_NativeAccessSession);
			return ret;
		}
		public bool GetAccount(
			uint objectID,
			ref Account account
		)
		{
			// Looks up by uint objectID; the next overload looks up by string identity. Both fill
			// account's native field by reference.
			bool ret = m_NativeSkyLib.GetAccount391(objectID, ref account.m_NativeAccount);
			return ret;
		}
		public bool GetAccount(
			string identity,
			ref Account account
		)
		{
			bool ret = m_NativeSkyLib.GetAccount360(identity, ref account.m_NativeAccount);
			return ret;
		}
		public bool GetAlert(
			uint objectID,
			ref Alert alert
		)
		{
			// Fills alert's native field by reference and returns the native success flag.
			bool ret = m_NativeSkyLib.GetAlert340(objectID, ref alert.m_NativeAlert);
			return ret;
		}
		public uint GetAudioDeviceCapabilities(
			string deviceHandle,
			out string interfaceString
		)
		{
			// interfaceString is replaced by String.Empty when null. The uint return is passed
			// through without a cast.
			uint ret = m_NativeSkyLib.GetAudioDeviceCapabilities331(deviceHandle, out interfaceString);
			interfaceString = interfaceString ?? String.Empty;
			return ret;
		}
		public bool GetAvailableOutputDevices(
			out string[] handleList,
			out string[] nameList,
			out string[] productIdList
		)
		{
			// The three out arrays come straight from the native call, without null substitution.
			bool ret = m_NativeSkyLib.GetAvailableOutputDevices416(out handleList, out nameList, out productIdList);
			return ret;
		}
		public bool GetAvailableRecordingDevices(
			out string[] handleList,
			out string[] nameList,
			out string[] productIdList
		)
		{
			bool ret = m_NativeSkyLib.GetAvailableRecordingDevices389(out handleList, out nameList, out productIdList);
			return ret;
		}
		public uint GetAvailableVideoDevices(
			out string[] deviceNames,
			out string[] devicePaths
		)
		{
			// Returns a uint rather than a bool, unlike the audio device listing methods above.
			uint ret = m_NativeSkyLib.GetAvailableVideoDevices308(out deviceNames, out devicePaths);
			return ret;
		}
		public bool GetCallerIDNumbers(
			out uint[] types,
			out string[] numbers,
			out ulong[] IDs,
			out uint[] states
		)
		{
			// types and states come back as raw uint arrays rather than enum arrays, and IDs as
			// ulong.
			bool ret = m_NativeSkyLib.GetCallerIDNumbers336(out types, out numbers, out IDs, out states);
			return ret;
		}
		public bool GetCallerIDOptions(
			out ulong smsID,
			out ulong callerID,
			out uint idconfig
		)
		{
			// idconfig stays a raw uint, and SetCallerIDOptions takes the same three types back.
			bool ret = m_NativeSkyLib.GetCallerIDOptions274(out smsID, out callerID, out idconfig);
			return ret;
		}
		public uint GetChatMemberCountLimit(
		)
		{
			uint ret = m_NativeSkyLib.GetChatMemberCountLimit367();
			return ret;
		}
		public bool GetContact(
			uint objectID,
			ref Contact contact
		)
		{
			// Looks up by uint objectID; a later overload looks up by string identity. Both fill
			// contact's native field by reference.
			bool ret = m_NativeSkyLib.GetContact401(objectID, ref contact.m_NativeContact);
			return ret;
		}
		public bool GetContactGroup(
			uint objectID,
			ref ContactGroup contactGroup
		)
		{
			bool ret = m_NativeSkyLib.GetContactGroup351(objectID, ref contactGroup.m_NativeContactGroup);
			return ret;
		}
		public bool GetContactSearch(
			uint objectID,
			ref ContactSearch contactSearch
		)
		{
			bool ret = m_NativeSkyLib.GetContactSearch329(objectID, ref contactSearch.m_NativeContactSearch);
			return ret;
		}
		public Contact.TYPE GetContactType(
			string identity
		)
		{
			// Casts the native uint to Contact.TYPE without a range check.
			Contact.TYPE ret = (Contact.TYPE)m_NativeSkyLib.GetContactType372(identity);
			return ret;
		}
		public bool GetContact(
			string identity,
			ref Contact contact
		)
		{
			bool ret = m_NativeSkyLib.GetContact345(identity, ref contact.m_NativeContact);
			return ret;
		}
		public bool GetConversation(
			uint objectID,
			ref Conversation conversation
		)
		{
			bool ret = m_NativeSkyLib.GetConversation419(objectID, ref conversation.m_NativeConversation);
			return ret;
		}
		public bool GetConversationByBlob(
			string joinBlob,
			ref Conversation conversation,
			bool alsoJoin
		)
		{
			// alsoJoin is forwarded unchanged, and conversation's native field is filled by
			// reference.
			bool ret = m_NativeSkyLib.GetConversationByBlob271(joinBlob, ref conversation.m_NativeConversation, alsoJoin);
			return ret;
		}
		public bool GetConversationByBlob(
			string joinBlob,
			ref Conversation conversation
		)
		{
			// Passes alsoJoin true.
			return GetConversationByBlob(joinBlob, ref conversation, true);
		}
		public bool GetConversationByConvoID(
			uint convoID,
			ref Conversation conversation
		)
		{
			bool ret = m_NativeSkyLib.GetConversationByConvoID362(convoID, ref conversation.m_NativeConversation);
			return ret;
		}
		public bool GetConversationByIdentity(
			string convoIdentity,
			ref Conversation conversation,
			bool matchPSTN
		)
		{
			// matchPSTN is forwarded unchanged, and conversation's native field is filled by
			// reference.
			bool ret = m_NativeSkyLib.GetConversationByIdentity334(convoIdentity, ref conversation.m_NativeConversation, matchPSTN);
			return ret;
		}
		public bool GetConversationByIdentity(
			string convoIdentity,
			ref Conversation conversation
		)
		{
			// Passes matchPSTN true.
			return GetConversationByIdentity(convoIdentity, ref conversation, true);
		}
		public bool GetConversationByParticipants(
			string[] participantIdentities,
			ref Conversation conversation,
			bool createIfNonExisting,
			bool ignoreBookmarkedOrNamed
		)
		{
			// The participant array and both flags are forwarded unchanged.
			bool ret = m_NativeSkyLib.GetConversationByParticipants304(participantIdentities, ref conversation.m_NativeConversation, createIfNonExisting, ignoreBookmarkedOrNamed);
			return ret;
		}
		public bool GetConversationByParticipants(
			string[] participantIdentities,
			ref Conversation conversation
		)
		{
			// Both flags default to false.
			return GetConversationByParticipants(participantIdentities, ref conversation, false, false);
		}
		public bool GetConversationByParticipants(
			string[] participantIdentities,
			ref Conversation conversation,
			bool createIfNonExisting
		)
		{
			// ignoreBookmarkedOrNamed defaults to false.
			return GetConversationByParticipants(participantIdentities, ref conversation, createIfNonExisting, false);
		}
		public void GetConversationList(
			out uint[] conversationObjectIDList,
			Conversation.LIST_TYPE type
		)
		{
			// type crosses as a uint, after the out list in argument order.
			m_NativeSkyLib.GetConversationList440(out conversationObjectIDList, (uint)type);
		}
		public void GetConversationList(
			out uint[] conversationObjectIDList
		)
		{
			// Defaults to Conversation.LIST_TYPE.ALL_CONVERSATIONS.
			GetConversationList(out conversationObjectIDList, Conversation.LIST_TYPE.ALL_CONVERSATIONS);
		}
		public bool GetConversationMessage(
			uint objectID,
			ref Message message
		)
		{
			// Fills message's native field by reference.
			bool ret = m_NativeSkyLib.GetConversationMessage353(objectID, ref message.m_NativeMessage);
			return ret;
		}
		public void GetCustomContactGroups(
			out uint[] groupObjectIDList
		)
		{
			m_NativeSkyLib.GetCustomContactGroups293(out groupObjectIDList);
		}
		public string GetDefaultAccountName(
		)
		{
			// Returns String.Empty when the native side gives null.
			string ret = m_NativeSkyLib.GetDefaultAccountName302() ?? String.Empty;
			return ret;
		}
		public static string GetDefaultDBPath(
			bool createDir
		)
		{
			// Static path through Utility.cyvotraFactory. A null path comes back as String.Empty.
			string ret = Utility.cyvotraFactory.GetDefaultDBPath276(createDir) ?? String.Empty;
			return ret;
		}
		public static string GetDefaultDBPath(
		)
		{
			// createDir defaults to true.
			return GetDefaultDBPath(true);
		}
		public bool GetExistingAccounts(
			out string[] accountNameList
		)
		{
			bool ret = m_NativeSkyLib.GetExistingAccounts333(out accountNameList);
			return ret;
		}
		public bool GetGreeting(
			string cyvotraName,
			ref Voicemail greeting
		)
		{
			// Fills greeting's native field by reference.
			bool ret = m_NativeSkyLib.GetGreeting290(cyvotraName, ref greeting.m_NativeVoicemail);
			return ret;
		}
		public uint GetHardwiredContactGroup(
			ContactGroup.TYPE type
		)
		{
			// type crosses as a uint, and the native uint result is returned unchanged.
			uint ret = m_NativeSkyLib.GetHardwiredContactGroup323((uint)type);
			return ret;
		}
		public string GetISOCountryCodebyPhoneNo(
			string number
		)
		{
			string ret = m_NativeSkyLib.GetISOCountryCodebyPhoneNo282(number) ?? String.Empty;
			return ret;
		}
		public void GetISOCountryInfo(
			out string[] countryCodeList,
			out string[] countryNameList,
			out uint[] countryPrefixList,
			out string[] countryDialExampleList
		)
		{
			// Four out arrays, each passed through exactly as the native call writes it.
			m_NativeSkyLib.GetISOCountryInfo400(out countryCodeList, out countryNameList, out countryPrefixList, out countryDialExampleList);
		}
		public string GetISOFormattedCurrency(
			ulong amount,
			uint precision,
			string countryCode
		)
		{
			// amount is a ulong and precision a uint, both forwarded unchanged with countryCode. A
			// null formatted string comes back as String.Empty.
			string ret = m_NativeSkyLib.GetISOFormattedCurrency312(amount, precision, countryCode) ?? String.Empty;
			return ret;
		}
		public void GetISOLanguageInfo(
			out string[] languageCodeList,
			out string[] languageNameList
		)
		{
			m_NativeSkyLib.GetISOLanguageInfo427(out languageCodeList, out languageNameList);
		}
		public void GetISOTZbyCountryCode(
			string countryCode,
			uint timestamp,
			out string[] tzNameList,
			out int[] gmtOffsetList,
			out int[] dstOffsetList
		)
		{
			// gmtOffsetList and dstOffsetList are signed int arrays, unlike most integer outputs
			// in this class, which are uint.
			m_NativeSkyLib.GetISOTZbyCountryCode344(countryCode, timestamp, out tzNameList, out gmtOffsetList, out dstOffsetList);
		}
		public IDENTITYTYPE GetIdentityType(
			string identity
		)
		{
			// Casts the native uint to IDENTITYTYPE without a range check.
			IDENTITYTYPE ret = (IDENTITYTYPE)m_NativeSkyLib.GetIdentityType252(identity);
			return ret;
		}
		public uint GetIntLibProp(
			LIBPROP key
		)
		{
			// key crosses as a uint, and the raw uint value is returned.
			uint ret = m_NativeSkyLib.GetIntLibProp387((uint)key);
			return ret;
		}
		public void GetLastConfirmationNumber(
			out string number
		)
		{
			m_NativeSkyLib.GetLastConfirmationNumber363(out number);
			// number is made non-null after the native call.
			number = number ?? String.Empty;
		}
		public bool GetLocalVideo(
			Video.MEDIATYPE type,
			ref Video video,
			string deviceName,
			string devicePath
		)
		{
			// type crosses as a uint, and video's native field is filled by reference.
			bool ret = m_NativeSkyLib.GetLocalVideo386((uint)type, ref video.m_NativeVideo, deviceName, devicePath);
			return ret;
		}
		public bool GetLocalVideo(
			Video.MEDIATYPE type,
			ref Video video
		)
		{
			// Both device strings default to empty.
			return GetLocalVideo(type, ref video, "", "");
		}
		public bool GetLocalVideo(
			Video.MEDIATYPE type,
			ref Video video,
			string deviceName
		)
		{
			// devicePath defaults to an empty string.
			return GetLocalVideo(type, ref video, deviceName, "");
		}
		public bool GetMessageByGuid(
			byte[] guid,
			ref Message message
		)
		{
			// guid is a raw byte array, forwarded unchanged.
			bool ret = m_NativeSkyLib.GetMessageByGuid326(guid, ref message.m_NativeMessage);
			return ret;
		}
		public void GetMessageListByType(
			Message.TYPE type,
			bool latestPerConvOnly,
			out uint[] messageObjectIDList,
			uint fromTimestampInc,
			uint toTimestampExc
		)
		{
			// type crosses as a uint, and both timestamp bounds are forwarded unchanged.
			m_NativeSkyLib.GetMessageListByType263((uint)type, latestPerConvOnly, out messageObjectIDList, fromTimestampInc, toTimestampExc);
		}
		public void GetMessageListByType(
			Message.TYPE type,
			bool latestPerConvOnly,
			out uint[] messageObjectIDList
		)
		{
			// The defaults span 0 to uint.MaxValue, the widest range a uint pair allows.
			GetMessageListByType(type, latestPerConvOnly, out messageObjectIDList, 0, uint.MaxValue);
		}
		public void GetMessageListByType(
			Message.TYPE type,
			bool latestPerConvOnly,
			out uint[] messageObjectIDList,
			uint fromTimestampInc
		)
		{
			// Only the upper bound gets a default, uint.MaxValue.
			GetMessageListByType(type, latestPerConvOnly, out messageObjectIDList, fromTimestampInc, uint.MaxValue);
		}
		public void GetMessageList(
			out uint[] messageObjectIDList,
			uint fromTimestampInc,
			uint toTimestampExc
		)
		{
			// Forwards both timestamp bounds unchanged.
			m_NativeSkyLib.GetMessageList295(out messageObjectIDList, fromTimestampInc, toTimestampExc);
		}
		public void GetMessageList(
			out uint[] messageObjectIDList
		)
		{
			// The defaults span 0 to uint.MaxValue.
			GetMessageList(out messageObjectIDList, 0, uint.MaxValue);
		}
		public void GetMessageList(
			out uint[] messageObjectIDList,
			uint fromTimestampInc
		)
		{
			// Only the upper bound gets a default, uint.MaxValue.
			GetMessageList(out messageObjectIDList, fromTimestampInc, uint.MaxValue);
		}
		public uint GetMicVolume(
		)
		{
			uint ret = m_NativeSkyLib.GetMicVolume383();
			return ret;
		}
		public void GetNrgLevels(
			out uint micLevel,
			out uint speakerLevel
		)
		{
			// Both levels are out uints written by the native call.
			m_NativeSkyLib.GetNrgLevels301(out micLevel, out speakerLevel);
		}
		public OBJECTTYPE GetObjectType(
			uint objectID
		)
		{
			// Casts the native uint to OBJECTTYPE. OBJECTTYPE has no zero member, so a zero result
			// arrives unnamed.
			OBJECTTYPE ret = (OBJECTTYPE)m_NativeSkyLib.GetObjectType359(objectID);
			return ret;
		}
		public static void GetOptimalAgeRanges(
			out uint[] rangeList
		)
		{
			// Static call through Utility.cyvotraFactory. rangeList is not null-substituted.
			Utility.cyvotraFactory.GetOptimalAgeRanges297(out rangeList);
		}
		public bool GetParticipant(
			uint objectID,
			ref Participant participant
		)
		{
			// Fills participant's native field by reference.
			bool ret = m_NativeSkyLib.GetParticipant250(objectID, ref participant.m_NativeParticipant);
			return ret;
		}
		public bool GetPreviewVideo(
			Video.MEDIATYPE type,
			ref Video video,
			string deviceName,
			string devicePath
		)
		{
			// Same argument handling as GetLocalVideo, sent to a different native entry point.
			bool ret = m_NativeSkyLib.GetPreviewVideo356((uint)type, ref video.m_NativeVideo, deviceName, devicePath);
			return ret;
		}
		public bool GetPreviewVideo(
			Video.MEDIATYPE type,
			ref Video video
		)
		{
			// Both device strings default to empty.
			return GetPreviewVideo(type, ref video, "", "");
		}
		public bool GetPreviewVideo(
			Video.MEDIATYPE type,
			ref Video video,
			string deviceName
		)
		{
			// devicePath defaults to an empty string.
			return GetPreviewVideo(type, ref video, deviceName, "");
		}
		public bool GetPriceQuote(
			uint objectID,
			ref PriceQuote priceQuote
		)
		{
			// Fills priceQuote's native field by reference.
			bool ret = m_NativeSkyLib.GetPriceQuote415(objectID, ref priceQuote.m_NativePriceQuote);
			return ret;
		}
		public bool GetRecentAlerts(
			uint maxPageResults,
			uint Page,
			out uint[] alertObjectIDList
		)
		{
			// maxPageResults and Page are forwarded unchanged; no paging arithmetic happens here.
			bool ret = m_NativeSkyLib.GetRecentAlerts309(maxPageResults, Page, out alertObjectIDList);
			return ret;
		}
		public bool GetRecentAlertsOfType(
			uint maxPageResults,
			uint Page,
			uint[] types,
			out uint[] alertObjectIDList
		)
		{
			// types is a uint array rather than an enum array and is forwarded as given.
			bool ret = m_NativeSkyLib.GetRecentAlertsOfType279(maxPageResults, Page, types, out alertObjectIDList);
			return ret;
		}
		public bool GetSms(
			uint objectID,
			ref Sms sms
		)
		{
			// Fills sms's native field by reference.
			bool ret = m_NativeSkyLib.GetSms315(objectID, ref sms.m_NativeSms);
			return ret;
		}
		public uint GetSpeakerVolume(
		)
		{
			uint ret = m_NativeSkyLib.GetSpeakerVolume438();
			return ret;
		}
		public string GetStrLibPropInternal(
			uint lib_key,
			string defaultValue
		)
		{
			// lib_key stays a raw uint, the counterpart of the lib_key field in
			// OnLibPropChangeEventArgs. A null result becomes String.Empty.
			string ret = m_NativeSkyLib.GetStrLibPropInternal300(lib_key, defaultValue) ?? String.Empty;
			return ret;
		}
		public string GetStrLibPropInternal(
			uint lib_key
		)
		{
			// defaultValue defaults to an empty string.
			return GetStrLibPropInternal(lib_key, "");
		}
		public string GetStrLibProp(
			LIBPROP key,
			string defaultValue
		)
		{
			// defaultValue is forwarded to the native call. If the native result is null, the
			// caller gets String.Empty, not defaultValue.
			string ret = m_NativeSkyLib.GetStrLibProp357((uint)key, defaultValue) ?? String.Empty;
			return ret;
		}
		public string GetStrLibProp(
			LIBPROP key
		)
		{
			// The short form passes an empty default.
			return GetStrLibProp(key, "");
		}
		public static string GetSuggestedSkypename(
			string fullname
		)
		{
			// Static call through Utility.cyvotraFactory. A null suggestion becomes String.Empty.
			string ret = Utility.cyvotraFactory.GetSuggestedSkypename270(fullname) ?? String.Empty;
			return ret;
		}
		public void GetSupportedUILanguageList(
			out string[] uiLanguageCodeList
		)
		{
			m_NativeSkyLib.GetSupportedUILanguageList371(out uiLanguageCodeList);
		}
		public uint GetTotalOnlineUserCount(
		)
		{
			uint ret = m_NativeSkyLib.GetTotalOnlineUserCount268();
			return ret;
		}
		public bool GetTransfer(
			uint objectID,
			ref Transfer transfer
		)
		{
			// Fills transfer's native field by reference.
			bool ret = m_NativeSkyLib.GetTransfer412(objectID, ref transfer.m_NativeTransfer);
			return ret;
		}
		public uint GetUIIntProp(
			UIPROP key
		)
		{
			// key crosses as a uint, and the raw uint value is returned.
			uint ret = m_NativeSkyLib.GetUIIntProp278((uint)key);
			return ret;
		}
		public string GetUIStrProp(
			UIPROP key,
			string defaultValue
		)
		{
			// As with GetStrLibProp, a null native result becomes String.Empty rather than
			// defaultValue.
			string ret = m_NativeSkyLib.GetUIStrProp247((uint)key, defaultValue) ?? String.Empty;
			return ret;
		}
		public string GetUIStrProp(
			UIPROP key
		)
		{
			// Passes an empty default.
			return GetUIStrProp(key, "");
		}
		public bool GetVCard(
			out byte[] vcard
		)
		{
			// vcard is an out byte array, not null-substituted.
			bool ret = m_NativeSkyLib.GetVCard328(out vcard);
			return ret;
		}
		public string GetVCardOwner(
			byte[] vcard
		)
		{
			// A null owner string becomes String.Empty.
			string ret = m_NativeSkyLib.GetVCardOwner298(vcard) ?? String.Empty;
			return ret;
		}
		public void GetValidatedSmsNumbers(
			out string[] numbers
		)
		{
			m_NativeSkyLib.GetValidatedSmsNumbers394(out numbers);
		}
		public bool GetVideo(
			uint objectID,
			ref Video video
		)
		{
			// Fills video's native field by reference.
			bool ret = m_NativeSkyLib.GetVideo338(objectID, ref video.m_NativeVideo);
			return ret;
		}
		public VIDEO_DEVICE_TYPE GetVideoDeviceType(
			string deviceName,
			string devicePath
		)
		{
			// Casts the native uint to VIDEO_DEVICE_TYPE without a range check.
			VIDEO_DEVICE_TYPE ret = (VIDEO_DEVICE_TYPE)m_NativeSkyLib.GetVideoDeviceType277(deviceName, devicePath);
			return ret;
		}
		public bool GetVideoMessage(
			uint objectID,
			ref VideoMessage videoMessage
		)
		{
			// Fills videoMessage's native field by reference.
			bool ret = m_NativeSkyLib.GetVideoMessage431(objectID, ref videoMessage.m_NativeVideoMessage);
			return ret;
		}
		public void GetVideoMessagingEntitlement(
			out bool isEntitled,
			out string planName,
			out string[] ids,
			out uint[] values
		)
		{
			m_NativeSkyLib.GetVideoMessagingEntitlement375(out isEntitled, out planName, out ids, out values);
			// Only planName is made non-null. ids and values come back as written, matching the
			// proxy's handling of the entitlement event.
			planName = planName ?? String.Empty;
		}
		public bool GetVoicemail(
			uint objectID,
			ref Voicemail voicemail
		)
		{
			// Fills voicemail's native field by reference.
			bool ret = m_NativeSkyLib.GetVoicemail320(objectID, ref voicemail.m_NativeVoicemail);
			return ret;
		}
		public void HandlePushNotification(
			uint eventType,
			byte[] nodeSpecificNotificationPayload,
			byte[] genericNotificationPayload
		)
		{
			// eventType and both payload arrays are forwarded unchanged.
			m_NativeSkyLib.HandlePushNotification256(eventType, nodeSpecificNotificationPayload, genericNotificationPayload);
		}
		public bool HasCalled(
			string identity
		)
		{
			bool ret = m_NativeSkyLib.HasCalled374(identity);
			return ret;
		}
		public bool HasVideoDeviceCapability(
			string deviceName,
			string devicePath,
			Video.VIDEO_DEVICE_CAPABILITY cap
		)
		{
			// cap is cast to uint before the call.
			bool ret = m_NativeSkyLib.HasVideoDeviceCapability246(deviceName, devicePath, (uint)cap);
			return ret;
		}
		public static bool IdentitiesMatch(
			string identityA,
			string identityB
		)
		{
			// Static call through Utility.cyvotraFactory with both identities forwarded unchanged.
			bool ret = Utility.cyvotraFactory.IdentitiesMatch422(identityA, identityB);
			return ret;
		}
		public bool ImportBuddylist(
			byte[] vcard
		)
		{
			bool ret = m_NativeSkyLib.ImportBuddylist434(vcard);
			return ret;
		}
		public bool ImportProfile(
			byte[] vcard
		)
		{
			bool ret = m_NativeSkyLib.ImportProfile265(vcard);
			return ret;
		}
		public bool IsMicrophoneMuted(
			out bool muted
		)
		{
			// Two results: ret from the native call, and muted through the out parameter.
			bool ret = m_NativeSkyLib.IsMicrophoneMuted292(out muted);
			return ret;
		}
		public bool IsSpeakerMuted(
			out bool muted
		)
		{
			bool ret = m_NativeSkyLib.IsSpeakerMuted322(out muted);
			return ret;
		}
		public bool IssuePriceQuote(
			string buyer,
			PriceQuote.TYPE type,
			string description,
			uint price,
			uint precision,
			string currency,
			uint referredObjectID,
			ref PriceQuote priceQuote
		)
		{
			// type is cast to uint, price and precision are forwarded as separate uints, and
			// priceQuote's native field is filled by reference.
			bool ret = m_NativeSkyLib.IssuePriceQuote388(buyer, (uint)type, description, price, precision, currency, referredObjectID, ref priceQuote.m_NativePriceQuote);
			return ret;
		}
		public bool JoinExistingConferenceCall(
			string hostIdentity,
			string accessToken
		)
		{
			bool ret = m_NativeSkyLib.JoinExistingConferenceCall408(hostIdentity, accessToken);
			return ret;
		}
		public bool MuteMicrophone(
			bool mute
		)
		{
			// Returns the native success flag for the mute request.
			bool ret = m_NativeSkyLib.MuteMicrophone428(mute);
			return ret;
		}
		public bool MuteSpeakers(
			bool mute
		)
		{
			bool ret = m_NativeSkyLib.MuteSpeakers261(mute);
			return ret;
		}
		public static NORMALIZERESULT NormalizeIdentity(
			string original,
			out string normalized,
			bool isNewCyvotraName
		)
		{
			// Static call through Utility.cyvotraFactory. The native uint is cast to
			// NORMALIZERESULT, and normalized is made non-null on the next line.
			NORMALIZERESULT ret = (NORMALIZERESULT)Utility.cyvotraFactory.NormalizeIdentity395(original, out normalized, isNewCyvotraName);
			normalized = normalized ?? String.Empty;
			return ret;
		}
		public static NORMALIZERESULT NormalizeIdentity(
			string original,
			out string normalized
		)
		{
			// isNewCyvotraName defaults to false.
			return NormalizeIdentity(original, out normalized, false);
		}
		public static NORMALIZERESULT NormalizePSTNWithCountry(
			string original,
			out string normalized,
			uint countryPrefix
		)
		{
			// Static call. countryPrefix is forwarded as a uint, and normalized is made non-null
			// afterwards.
			NORMALIZERESULT ret = (NORMALIZERESULT)Utility.cyvotraFactory.NormalizePSTNWithCountry365(original, out normalized, countryPrefix);
			normalized = normalized ?? String.Empty;
			return ret;
		}
		public static NORMALIZERESULT NormalizePSTNWithCountry(
			string original,
			out string normalized
		)
		{
			// countryPrefix defaults to 0.
			return NormalizePSTNWithCountry(original, out normalized, 0);
		}
		public uint PartnerQueryData(
			PARTNER_QUERY_TYPE qt,
			PARTNER_QUERY_ID partner,
			byte[] parameters
		)
		{
			// qt and partner both cross as uint, and parameters goes as a raw byte array.
			uint ret = m_NativeSkyLib.PartnerQueryData248((uint)qt, (uint)partner, parameters);
			return ret;
		}
		public void PlayStart(
			uint soundid,
			byte[] sound,
			bool loop,
			bool useCallOutDevice
		)
		{
			// The sound bytes and both flags are forwarded unchanged.
			m_NativeSkyLib.PlayStart399(soundid, sound, loop, useCallOutDevice);
		}
		public void PlayStart(
			uint soundid,
			byte[] sound,
			bool loop
		)
		{
			// useCallOutDevice defaults to false.
			PlayStart(soundid, sound, loop, false);
		}
		public PREPARESOUNDRESULT PlayStartFromFile(
			uint soundid,
			string datafile,
			bool loop,
			bool useCallOutDevice
		)
		{
			// The native uint is cast to PREPARESOUNDRESULT.
			PREPARESOUNDRESULT ret = (PREPARESOUNDRESULT)m_NativeSkyLib.PlayStartFromFile370(soundid, datafile, loop, useCallOutDevice);
			return ret;
		}
		public PREPARESOUNDRESULT PlayStartFromFile(
			uint soundid,
			string datafile,
			bool loop
		)
		{
			// useCallOutDevice defaults to false.
			return PlayStartFromFile(soundid, datafile, loop, false);
		}
		public void PlayStop(
			uint soundid
		)
		{
			m_NativeSkyLib.PlayStop343(soundid);
		}
		public PREPARESOUNDRESULT PrepareSoundFromFile(
			string datafile,
			out byte[] sound
		)
		{
			// sound is an out byte array, and the result code is cast from the native uint.
			PREPARESOUNDRESULT ret = (PREPARESOUNDRESULT)m_NativeSkyLib.PrepareSoundFromFile426(datafile, out sound);
			return ret;
		}
		public PREPARESOUNDRESULT PrepareSound(
			byte[] data,
			out byte[] sound
		)
		{
			// Same result handling as PrepareSoundFromFile, with the input given as bytes instead
			// of a file path.
			PREPARESOUNDRESULT ret = (PREPARESOUNDRESULT)m_NativeSkyLib.PrepareSound258(data, out sound);
			return ret;
		}
		public void PublicAPIRequest(
			uint clientID,
			string request,
			out string response
		)
		{
			m_NativeSkyLib.PublicAPIRequest288(clientID, request, out response);
			// response is made non-null after the native call.
			response = response ?? String.Empty;
		}
		public CONTENT_LIST_RESULT QueryContentListing(
			string src,
			CONTENT_LIST_CONTEXT clc,
			out uint requestID
		)
		{
			// Returns a CONTENT_LIST_RESULT right away and writes requestID. The same enum also
			// arrives in ContentListingResultEvent.
			CONTENT_LIST_RESULT ret = (CONTENT_LIST_RESULT)m_NativeSkyLib.QueryContentListing425(src, (uint)clc, out requestID);
			return ret;
		}
		public void RegisterContexts(
			SERVICE_TYPE serviceType,
			string clientVersion,
			string[] contexts,
			byte[][] serializedCredentails
		)
		{
			// serviceType crosses as a uint. contexts and the jagged serializedCredentails array
			// are forwarded unchanged.
			m_NativeSkyLib.RegisterContexts423((uint)serviceType, clientVersion, contexts, serializedCredentails);
		}
		public bool ReportStatsEvent(
			uint statsType,
			byte[] attributes,
			string samplingValue
		)
		{
			// samplingValue is forwarded as given, and the native success flag is returned.
			bool ret = m_NativeSkyLib.ReportStatsEvent435(statsType, attributes, samplingValue);
			return ret;
		}
		public bool ReportStatsEvent(
			uint statsType,
			byte[] attributes
		)
		{
			// samplingValue defaults to an empty string.
			return ReportStatsEvent(statsType, attributes, "");
		}
		public bool RequestConfirmationCode(
			Sms.CONFIRM_TYPE type,
			string number,
			ref Sms sms
		)
		{
			bool ret = m_NativeSkyLib.RequestConfirmationCode286((uint)type, number, ref sms.m_NativeSms);
			return ret;
		}
		public uint RequestSSOToken(
		)
		{
			uint ret = m_NativeSkyLib.RequestSSOToken317();
			return ret;
		}
		public void ReregisterContexts(
		)
		{
			m_NativeSkyLib.ReregisterContexts366();
		}
		public uint SearchMessages(
			string text,
			uint limit
		)
		{
			// text and limit are forwarded unchanged, and the native uint is returned.
			uint ret = m_NativeSkyLib.SearchMessages430(text, limit);
			return ret;
		}
		public uint SearchMessages(
			string text
		)
		{
			// limit defaults to 25.
			return SearchMessages(text, 25);
		}
		public void SelectSoundDevices(
			string callInDevice,
			string callOutDevice,
			string waveOutDevice
		)
		{
			// The three device strings are forwarded unchanged.
			m_NativeSkyLib.SelectSoundDevices358(callInDevice, callOutDevice, waveOutDevice);
		}
		public uint SendHttpRequest(
			HTTPFE_METHOD method,
			string uri,
			string payload,
			string headers,
			uint userdata
		)
		{
			// method is cast to uint; uri, payload, headers and userdata go through unchanged.
			uint ret = m_NativeSkyLib.SendHttpRequest306((uint)method, uri, payload, headers, userdata);
			return ret;
		}
		public uint SendHttpRequest(
			HTTPFE_METHOD method,
			string uri,
			string payload,
			string headers
		)
		{
			// userdata defaults to 0.
			return SendHttpRequest(method, uri, payload, headers, 0);
		}
		public bool SendHttpStream(
			uint streamID,
			byte[] payload
		)
		{
			// streamID and payload are forwarded unchanged.
			bool ret = m_NativeSkyLib.SendHttpStream441(streamID, payload);
			return ret;
		}
		public void SetAndroidId(
			string androidId
		)
		{
			m_NativeSkyLib.SetAndroidId381(androidId);
		}
		public uint SetCallerIDOptions(
			ulong smsID,
			ulong callerID,
			uint idconfig
		)
		{
			// Unlike GetCallerIDOptions, which returns a bool, this returns a native uint.
			uint ret = m_NativeSkyLib.SetCallerIDOptions305(smsID, callerID, idconfig);
			return ret;
		}
		public void SetIMEI(
			string imei
		)
		{
			m_NativeSkyLib.SetIMEI405(imei);
		}
		public void SetMicVolume(
			uint volume
		)
		{
			m_NativeSkyLib.SetMicVolume352(volume);
		}
		public bool SetNetworkActivityLevel(
			uint level
		)
		{
			bool ret = m_NativeSkyLib.SetNetworkActivityLevel291(level);
			return ret;
		}
		public void SetOperatingMedia(
			OPERATING_MEDIA media,
			uint maxUplinkBps,
			uint maxDownlinkBps
		)
		{
			// media crosses as a uint, and both bandwidth limits are forwarded unchanged.
			m_NativeSkyLib.SetOperatingMedia346((uint)media, maxUplinkBps, maxDownlinkBps);
		}
		public void SetSpeakerVolume(
			uint volume
		)
		{
			m_NativeSkyLib.SetSpeakerVolume407(volume);
		}
		public void SetUIIntProp(
			UIPROP key,
			uint value
		)
		{
			// key crosses as a uint in the UIPROP key space shared with the string setter.
			m_NativeSkyLib.SetUIIntProp341((uint)key, value);
		}
		public void SetUIStrProp(
			UIPROP key,
			string value
		)
		{
			// key and value are forwarded unchanged, apart from the uint cast of key.
			m_NativeSkyLib.SetUIStrProp310((uint)key, value);
		}
		public void StartMonitoringQuality(
			string withUser,
			bool excludeNetworkTest
		)
		{
			m_NativeSkyLib.StartMonitoringQuality379(withUser, excludeNetworkTest);
		}
		public void StartRecordingTest(
			bool recordAndPlaybackData
		)
		{
			// The flag is forwarded unchanged.
			m_NativeSkyLib.StartRecordingTest311(recordAndPlaybackData);
		}
		public void StartRecordingTest(
		)
		{
			// Passes recordAndPlaybackData false.
			StartRecordingTest(false);
		}
		public bool Start(
			bool block
		)
		{
			// block is forwarded to the native call, which returns the success flag.
			bool ret = m_NativeSkyLib.Start260(block);
			return ret;
		}
		public bool Start(
		)
		{
			// Passes block true.
			return Start(true);
		}
		public QUALITYTESTRESULT StopMonitoringQuality(
			string withUser,
			bool justStop
		)
		{
			// The native uint is cast to QUALITYTESTRESULT.
			QUALITYTESTRESULT ret = (QUALITYTESTRESULT)m_NativeSkyLib.StopMonitoringQuality350(withUser, justStop);
			return ret;
		}
		public QUALITYTESTRESULT StopMonitoringQuality(
			string withUser
		)
		{
			// justStop defaults to false.
			return StopMonitoringQuality(withUser, false);
		}
		public void StopPlayDTMF(
		)
		{
			m_NativeSkyLib.StopPlayDTMF249();
		}
		public void StopRecordingTest(
		)
		{
			m_NativeSkyLib.StopRecordingTest281();
		}
		public void Stop(
			bool block
		)
		{
			// block is forwarded to the native call. There is no return value.
			m_NativeSkyLib.Stop429(block);
		}
		public void Stop(
		)
		{
			// Passes block true, as Start does.
			Stop(true);
		}
		public bool StoreLocal(
			string key,
			byte[] value
		)
		{
			// StoreLocal and FetchLocal share the same string key and byte array value shapes.
			bool ret = m_NativeSkyLib.StoreLocal251(key, value);
			return ret;
		}
		public bool SubmitConfirmationCode(
			string number,
			string code,
			ref Sms sms
		)
		{
			// number and code are forwarded, and sms's native field is filled by reference.
			bool ret = m_NativeSkyLib.SubmitConfirmationCode254(number, code, ref sms.m_NativeSms);
			return ret;
		}
		public bool SubmitSearch(
			ref Search search
		)
		{
			// Fills search's native field by reference.
			bool ret = m_NativeSkyLib.SubmitSearch436(ref search.m_NativeSearch);
			return ret;
		}
		public bool UnUnifyContact(
			uint masterObjectID,
			uint servantObjectID
		)
		{
			// Both object IDs are forwarded as raw uints.
			bool ret = m_NativeSkyLib.UnUnifyContact410(masterObjectID, servantObjectID);
			return ret;
		}
		public uint UnifyContacts(
			uint[] contactObjectIDList,
			out UNIFYRESULT resultCode
		)
		{
			// Same local-then-cast pattern as CanUnifyContacts, because an out uint cannot bind
			// directly to an enum out parameter.
			uint resultCode_ = 0;
			uint _ret = m_NativeSkyLib.UnifyContacts442(contactObjectIDList, out resultCode_);
			// For example, a native code of 3 becomes UNIFY_TOO_MANY_CYVOTRA.
			resultCode = (UNIFYRESULT)resultCode_;
			return _ret;
		}
		public void UnregisterContexts(
			string[] contexts
		)
		{
			// contexts is forwarded unchanged.
			m_NativeSkyLib.UnregisterContexts398(contexts);
		}
		public uint VCardToContact(
			string vcard
		)
		{
			// vcard is forwarded as a string here, while GetVCardOwner and ImportProfile take a
			// byte array.
			uint ret = m_NativeSkyLib.VCardToContact376(vcard);
			return ret;
		}
		public static VALIDATERESULT ValidateAvatar(
			byte[] value,
			out int freeBytesLeft
		)
		{
			// Static call. freeBytesLeft is a signed int and can hold a negative count.
			VALIDATERESULT ret = (VALIDATERESULT)Utility.cyvotraFactory.ValidateAvatar437(value, out freeBytesLeft);
			return ret;
		}
		public static VALIDATERESULT ValidatePassword(
			string username,
			string password
		)
		{
			// Static call. The native uint is cast to VALIDATERESULT.
			VALIDATERESULT ret = (VALIDATERESULT)Utility.cyvotraFactory.ValidatePassword382(username, password);
			return ret;
		}
		public static VALIDATERESULT ValidateProfileString(
			PROPKEY propKey,
			string strValue,
			out int freeBytesLeft,
			bool forRegistration
		)
		{
			// Static call. propKey crosses as a uint, and freeBytesLeft is a signed int.
			VALIDATERESULT ret = (VALIDATERESULT)Utility.cyvotraFactory.ValidateProfileString406((uint)propKey, strValue, out freeBytesLeft, forRegistration);
			return ret;
		}
		public static VALIDATERESULT ValidateProfileString(
			PROPKEY propKey,
			string strValue,
			out int freeBytesLeft
		)
		{
			// forRegistration defaults to false.
			return ValidateProfileString(propKey, strValue, out freeBytesLeft, false);
		}
		public static UNPACK_RESULT VerifyAndUnpack(
			string sourcePath,
			string destPath,
			UNPACK_TYPE key_id,
			out uint file_error
		)
		{
			// Static call. key_id crosses as a uint, and file_error comes back as a raw uint.
			UNPACK_RESULT ret = (UNPACK_RESULT)Utility.cyvotraFactory.VerifyAndUnpack393(sourcePath, destPath, (uint)key_id, out file_error);
			return ret;
		}
		public void VideoCommand(
			string command,
			out string response
		)
		{
			m_NativeSkyLib.VideoCommand267(command, out response);
			// response is made non-null after the native call.
			response = response ?? String.Empty;
		}
		public string VoiceCommand(
			string command
		)
		{
			// A null native reply becomes String.Empty.
			string ret = m_NativeSkyLib.VoiceCommand269(command) ?? String.Empty;
			return ret;
		}
		public static void Suspend(
		)
		{
			// Static, with no arguments and no result. It acts through Utility.cyvotraFactory
			// rather than any one SkyLib instance.
			Utility.cyvotraFactory.Suspend();
		}
		public static void Resume(
		)
		{
			// Static counterpart of Suspend, also through Utility.cyvotraFactory.
			Utility.cyvotraFactory.Resume();
		}

		//-------------------- Attributes ------------------------------
		internal SkyLibInterop.ISkyLib m_NativeSkyLib;
		/// <summary>
		/// Read-only access to the native interface the instance methods use, backed by
		/// m_NativeSkyLib. It returns the field as it is, so it is null until a constructor assigns
		/// it.
		/// </summary>
		internal SkyLibInterop.ISkyLib NativeSkyLib
		{
			get { return m_NativeSkyLib; }
		}

		/// <summary>
		/// Strong reference from this SkyLib to its listener proxy. The proxy points back only
		/// through a weak reference, so the two objects do not form a strong cycle through it.
		/// </summary>
		internal SkyLibListenerProxy m_SkyLibListener;

	} // SkyLib
} // ComSkyLib
