// Stand-in for Silverlight's System.Windows.Interop: the host's screen size and debug settings (inert).
namespace System.Windows.Interop
{
    /// <summary>Stand-in for Silverlight's SilverlightHost: the screen's size and the debug settings (inert).</summary>
    public class SilverlightHost
    {
        public Content Content { get; } = new Content();

        public Settings Settings { get; } = new Settings();
    }

    /// <summary>The phone's screen: 480 by 800.</summary>
    public class Content
    {
        public double ActualWidth => 480;

        public double ActualHeight => 800;
    }

    /// <summary>The debug drawing settings (inert).</summary>
    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }

        public bool EnableRedrawRegions { get; set; }

        public bool EnableCacheVisualization { get; set; }
    }
}
