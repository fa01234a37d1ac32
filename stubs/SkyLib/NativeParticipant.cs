// Stand-in for the native engine's participant object (SkyLibInterop.IParticipant): a member of a conversation and its part in the call.
namespace SkyLibInterop
{
    using System;

    /// <summary>A participant object of an engine; its listener hears DTMF tones and video changes.</summary>
    public sealed class NativeParticipant : NativeObject, IParticipant
    {
        /// <summary>Gets the participant's listener.</summary>
        internal IParticipantListener ParticipantListener { get; private set; }

        private Tuple<NetConversation, string> Member => this.Record?.Tag as Tuple<NetConversation, string>;

        public void SetListener(IParticipantListener listener) => this.ParticipantListener = listener;

        public bool GetVideo208(ref IVideo video)
        {
            lock (Network.Lock)
            {
                return NativeObject.BindRef(ref video, this.Record == null ? null : this.Engine.Video(this.Record.Id.ToString()), () => new NativeVideo());
            }
        }

        public bool GetLiveSessionVideos211(out uint[] videoObjectIDList)
        {
            lock (Network.Lock)
            {
                videoObjectIDList = this.Record == null ? new uint[0] : new[] { this.Engine.Video(this.Record.Id.ToString()).Id };
                return this.Record != null;
            }
        }

        public bool SetLiveIdentityToUse209(string identityToUse) => this.SetProperty(Keys.PARTICIPANT_LIVE_IDENTITY_TO_USE, identityToUse);

        /// <summary>
        /// In this stub only videoCall and the member's identity reach the ring; identityToUse, the
        /// redial count and period, autoStartVM and origin are ignored whatever the caller passes.
        /// </summary>
        public bool Ring214(string identityToUse, bool videoCall, uint nrofRedials, uint redialPeriod, bool autoStartVM, string origin) =>
            this.Do(r => Calls.Ring(this.Member.Item1, r.Engine.MyName, new[] { this.Member.Item2 }, videoCall));

        public bool RingIt210() => this.Ring214(null, false, 0, 0, false, null);

        public bool Hangup206() => this.Do(r => Calls.Leave(this.Member.Item1, this.Member.Item2));

        public bool Retire215() => this.Do(r =>
        {
            var (c, identity) = (this.Member.Item1, this.Member.Item2);
            Calls.Leave(c, identity);
            c.Consumers.RemoveAll(x => string.Equals(x, identity, StringComparison.OrdinalIgnoreCase));
            NativeSkyLib.UpdateEverywhere(c);
            return true;
        });
    }
}
