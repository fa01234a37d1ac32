// Stand-in for the native engine's video object (SkyLibInterop.IVideo): the local camera or a participant's video in a call.
namespace SkyLibInterop
{
    using System;
    using System.Linq;

    /// <summary>A video object: Start and Stop switch it between AVAILABLE and RUNNING, and a call's participants see the change.</summary>
    public sealed class NativeVideo : NativeObject, IVideo
    {
        public void Start472() => this.Switch(true);

        public void Stop470() => this.Switch(false);

        public uint GetCurrentVideoDevice471(out string deviceName, out string devicePath)
        {
            deviceName = "Back camera";
            devicePath = "0";
            return 0; // MEDIA_VIDEO
        }

        private void Switch(bool on) => this.Do(r =>
        {
            if ((string)r.Tag != "local")
            {
                // A participant's video runs while that participant sends it (see UpdateParticipant): one's own in a call
                // sends the own video or stops it; another's is only received or not.
                if (Network.Get(uint.Parse((string)r.Tag))?.Tag is Tuple<NetConversation, string> p && string.Equals(p.Item2, r.Engine.MyName, StringComparison.OrdinalIgnoreCase))
                {
                    Calls.Video(p.Item1, p.Item2, on);
                }

                return true;
            }

            r.Set(Keys.VIDEO_STATUS, on ? Keys.VS_RUNNING : Keys.VS_AVAILABLE);
            var me = r.Engine.MyName;
            if ((string)r.Tag == "local" && me != null)
            {
                foreach (var c in Network.Conversations.Where(c => c.Live.Contains(me)).ToList())
                {
                    Calls.Video(c, me, on);
                }
            }

            return true;
        });
    }
}
