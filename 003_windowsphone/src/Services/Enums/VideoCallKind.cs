/*
 * Video direction of a call; None is 0, the default.
 */
namespace Cyvotra.Services.Enums
{
    public enum VideoCallKind
    {
        None = 0,
        OneWayIn = 1,
        OneWayOut = 2,
        TwoWay = 3
    }
}
