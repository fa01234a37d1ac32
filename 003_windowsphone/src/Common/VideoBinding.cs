namespace Cyvotra.Common
{
    /// <summary>
    /// Names the engine's video binding: the object (an IWPBinding of the video library) that
    /// ComSkyLib's Utility.GetVideoBinding gives and the video controller is initialized with, once per process.
    /// </summary>
    public static class VideoBinding
    {
    }
}
