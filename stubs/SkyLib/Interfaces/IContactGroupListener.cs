// Stand-in for SkyLibInterop.IContactGroupListener of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native ContactGroupListener callbacks; a listener that ComSkyLib implements and the engine calls back.</summary>
    public interface IContactGroupListener
    {
        void OnChange(uint contactObjectID);
        void OnChangeConversation(uint conversationObjectID);
    }
}
