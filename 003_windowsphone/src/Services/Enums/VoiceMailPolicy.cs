/*
 * Voicemail on/off setting; Disabled is 0 and therefore the default.
 */
namespace Cyvotra.Services.Enums
{
    public enum VoiceMailPolicy
    {
        Disabled = 0,
        Enabled = 1
    }
}
