// Stand-in for the native engine's alert object (SkyLibInterop.IAlert): the alert of a contact request.
namespace SkyLibInterop
{
    /// <summary>An alert object of an engine.</summary>
    public sealed class NativeAlert : NativeObject, IAlert
    {
        public void MarkSeen37() => this.SetProperty(Keys.ALERT_IS_UNSEEN, 0u);

        public bool Delete36() => this.Do(r => r.Engine.DeleteAlert(r));
    }
}
