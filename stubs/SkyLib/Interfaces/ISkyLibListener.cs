// Stand-in for SkyLibInterop.ISkyLibListener of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native SkyLibListener callbacks; a listener that ComSkyLib implements and the engine calls back.</summary>
    public interface ISkyLibListener
    {
        void OnAccessConnected();
        void OnAccessConnectionFailure(uint reason);
        void OnAccessDetectFailure();
        void OnAccessDetecting(uint type);
        void OnAccessDisconnected();
        void OnApp2AppDatagram(string appname, string stream, byte[] data);
        void OnApp2AppStreamListChange(string appname, uint listType, string[] streams, uint[] receivedSizes);
        void OnAuthTokenResult(bool success, uint request_id, string token);
        void OnAvailableDeviceListChange();
        void OnAvailableVideoDeviceListChange();
        void OnCallerIDOptionsChange(uint reqid, uint code);
        void OnCheckUpgradeResult(bool isManual, uint result);
        void OnConnectionWizardResult(uint result, uint firewall);
        void OnContactGoneOffline(uint contactObjectID);
        void OnContactOnlineAppearance(uint contactObjectID);
        void OnContentItemChange(uint id);
        void OnContentListingResult(uint requestID, uint result, byte[] result_hash, uint contextid);
        void OnConversationListChange(uint conversationObjectID, uint type, bool added);
        void OnExternalLoginRequest(byte[] blob);
        void OnH264Activated();
        void OnHttpResponse(uint reqID, uint result, uint httpcode, byte[] data, uint userdata);
        void OnHttpStreamResponse(uint reqID, byte[] data, uint userdata);
        void OnIncomingAlert(uint alertObjectID);
        void OnIncomingPriceQuote(uint priceQuoteObjectID);
        void OnLibPropChange(uint key, uint lib_key);
        void OnMessage(uint messageObjectID, bool changesInboxTimestamp, uint supersedesHistoryMessageObjectID, uint conversationObjectID);
        void OnNewCustomContactGroup(uint groupObjectID);
        void OnNrgLevelsChange();
        void OnObjectDelete(uint objectType, uint objectID);
        void OnObjectPropertyChange(uint objectID, uint propKey);
        void OnPartnerQueryResult(uint reqid, uint errcode, string data);
        void OnPublicAPINotification(uint clientID, string notification);
        void OnQualityTestResult(uint testType, uint testResult, string withUser, string details, string xmlDetails);
        void OnSearchMessagesResult(uint queryID, uint[] objectIDs, string[] snippets);
        void OnStatsReported(uint statsType, byte[] attributes);
        void OnUnifiedMastersChanged(uint contactObjectID);
        void OnUnifiedServantsChanged(uint contactObjectID);
        void OnVideoMessagingEntitlementChanged(bool isEntitled, string planName, string[] ids, uint[] values);
    }
}
