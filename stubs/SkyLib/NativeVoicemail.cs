// Stand-in for the native engine's Voicemail object (SkyLibInterop.IVoicemail); no job reaches it, so its members answer defaults.
namespace SkyLibInterop
{
    /// <summary>A Voicemail object whose members answer defaults.</summary>
    public sealed class NativeVoicemail : NativeObject, IVoicemail
    {
    }
}
