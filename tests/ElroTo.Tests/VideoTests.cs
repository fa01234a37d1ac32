namespace ElroTo.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using Cyvotra.Vpwp7.ComBridge;
    using Cyvotra.Vpwp7.UI;
    using Microsoft.Devices;
    using Microsoft.Phone.Controls;
    using Xunit;

    /// <summary>
    /// The video library (004) as VideoControllerFactory joins it, bound to the engine's video binding.
    /// </summary>
    public class VideoTests
    {
        [Fact]
        public void CameraFramesReachTheRendererUntilTheCameraStops()
        {
            ComSkyLib.Utility.Initialize(Path.GetTempPath());
            IVideoController controller = VideoControllerFactory.Instance.GetVideoController();
            controller.InitializeWPBinding(ComSkyLib.Utility.GetVideoBinding());
            IVideoCamera camera = null;
            IVideoRenderer renderer = null;
            using (var started = new ManualResetEventSlim())
            {
                controller.CameraStarted += (sender, args) => { camera = args.VideoCamera; started.Set(); };
                controller.RendererStarted += (sender, args) => renderer = args.VideoRenderer;
                controller.StartCamera(CameraType.FrontFacing, new System.Windows.Shapes.Rectangle(), PageOrientation.Portrait);
                controller.StartRenderer(Microsoft.Xna.Framework.Rectangle.Empty, System.Windows.Media.Stretch.UniformToFill, true);
                Assert.True(started.Wait(TimeSpan.FromSeconds(5)));
            }

            Assert.True(Render(renderer, TimeSpan.FromSeconds(5), stats => stats.displayWidth == 640 && stats.displayHeight == 480));

            camera.Stop();

            Assert.Equal(CameraStates.Stopped, camera.State);
            Assert.True(Render(renderer, TimeSpan.FromSeconds(5), stats => stats.receivedFps == 0));
            renderer.Stop();
        }

        [Fact]
        public void ProxiesRefuseStartBeforeInitializeAndStopWhenStopped()
        {
            IWPCapturer capturer = new VideoCapturerProxy(DeviceCaps.GetCurrent());
            IWPRenderer renderer = new VideoRendererProxy();

            Assert.Throws<InvalidOperationException>(() => capturer.Start());
            Assert.Throws<InvalidOperationException>(() => renderer.Start(1024, 30));
            Assert.Throws<InvalidOperationException>(() => capturer.Stop());
            Assert.Throws<InvalidOperationException>(() => renderer.UnInitialize());
        }

        private static bool Render(IVideoRenderer renderer, TimeSpan timeout, Func<RendererStats, bool> until)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < timeout)
            {
                renderer.Update(null);
                if (until(renderer.Statistics))
                {
                    return true;
                }

                Thread.Sleep(20);
            }

            return false;
        }
    }
}
