// Stand-in for the native engine's conversation object (SkyLibInterop.IConversation): messages, participants, group conversations and calls.
namespace SkyLibInterop
{
    using System;
    using System.Linq;
    using System.Net;

    /// <summary>A conversation object of an engine; what it posts reaches every participant's engine.</summary>
    public sealed class NativeConversation : NativeObject, IConversation
    {
        /// <summary>Gets the conversation's listener.</summary>
        internal IConversationListener ConversationListener { get; private set; }

        private NetConversation Conversation => this.Record?.Tag as NetConversation;

        public void SetListener(IConversationListener listener) => this.ConversationListener = listener;

        public uint PostText135(string text, bool isXML)
        {
            uint id = 0;
            this.Do(r => (id = Post(this.Conversation, r.Engine, Keys.MT_POSTED_TEXT, isXML ? text : WebUtility.HtmlEncode(text), null, 0)) != 0);
            return id;
        }

        public bool SetTopic102(string topic, bool isXML) => this.Do(r =>
        {
            var c = this.Conversation;
            if (!c.IsConference || !c.Has(r.Engine.MyName))
            {
                return false;
            }

            c.Topic = topic;
            Post(c, r.Engine, Keys.MT_SET_METADATA, topic, null, Keys.SET_META_TOPIC);
            return true;
        });

        public bool RenameTo130(string name) => this.SetTopic102(name, false);

        public bool AddConsumers118(string[] identities) => this.Do(r =>
        {
            var c = this.Conversation;
            var added = (identities ?? new string[0]).Select(i => i.Trim()).Where(i => i.Length > 0 && !c.Has(i)).ToList();
            if (!c.IsConference || added.Count == 0 || !c.Has(r.Engine.MyName))
            {
                return false;
            }

            foreach (var i in added)
            {
                c.Consumers.Add(i);
                c.Retired.Remove(i);
            }

            Post(c, r.Engine, Keys.MT_ADDED_CONSUMERS, null, string.Join(" ", added), 0);
            return true;
        });

        public bool CanAddConsumersOrSpawn109(string[] identities) => this.Record != null;

        public uint SpawnConference126(string[] identitiesToAdd)
        {
            uint id = 0;
            this.Do(r =>
            {
                var from = this.Conversation;
                var engine = r.Engine;
                var others = from.Consumers.Concat(identitiesToAdd ?? new string[0]).Where(i => !string.Equals(i, engine.MyName, StringComparison.OrdinalIgnoreCase)).Distinct(StringComparer.OrdinalIgnoreCase);
                var spawned = engine.NewConference(others);
                id = engine.Conversation(spawned).Id;
                Post(spawned, engine, Keys.MT_SPAWNED_CONFERENCE, null, string.Join(" ", spawned.Consumers), 0);
                engine.Spawned(from, spawned);
                return true;
            });
            return id;
        }

        public bool RetireFrom146() => this.Do(r =>
        {
            var c = this.Conversation;
            var me = r.Engine.MyName;
            if (!c.IsConference || !c.Has(me))
            {
                return false;
            }

            Calls.Leave(c, me);
            Post(c, r.Engine, Keys.MT_RETIRED, null, me, 0);
            c.Consumers.RemoveAll(x => string.Equals(x, me, StringComparison.OrdinalIgnoreCase));
            c.Retired.Add(me);
            NativeSkyLib.UpdateEverywhere(c);
            return true;
        });

        public bool SetConsumedHorizon96(uint timestamp, bool also_unconsume) => this.Do(r =>
        {
            r.Engine.SetHorizon(this.Conversation, timestamp);
            return true;
        });

        public bool MarkUnread144() => this.SetConsumedHorizon96(0, true);

        public void GetLastMessages93(out uint[] contextMessageObjectIDList, out uint[] unconsumedMessageObjectIDList, uint requireTimestamp)
        {
            lock (Network.Lock)
            {
                uint[] consumed = new uint[0], unconsumed = new uint[0];
                if (this.Record != null)
                {
                    this.Engine.LastMessages(this.Conversation, requireTimestamp, out consumed, out unconsumed);
                }

                contextMessageObjectIDList = consumed;
                unconsumedMessageObjectIDList = unconsumed;
            }
        }

        public void LoadMessages141(uint timestampExcl, uint count, bool returnNewer, out uint[] messageObjectIDList)
        {
            lock (Network.Lock)
            {
                var c = this.Conversation;
                var list = c == null ? Enumerable.Empty<NetMessage>() : returnNewer
                    ? c.MessagesFor(this.Engine.MyName).Where(m => m.Timestamp > timestampExcl).Take((int)count)
                    : c.MessagesFor(this.Engine.MyName).Where(m => timestampExcl == 0 || m.Timestamp < timestampExcl).Reverse().Take((int)count).Reverse();
                messageObjectIDList = list.Select(m => this.Engine.Message(m).Id).ToArray();
            }
        }

        public void GetParticipants101(out uint[] participantObjectIDList, uint filter)
        {
            lock (Network.Lock)
            {
                participantObjectIDList = this.Record == null ? new uint[0] : this.Engine.Participants(this.Conversation, filter);
            }
        }

        public bool RingOthers131(string[] identities, bool videoCall, string origin) => this.Do(r => Calls.Ring(this.Conversation, r.Engine.MyName, identities, videoCall));

        public bool Join116() => this.Do(r => Calls.Join(this.Conversation, r.Engine.MyName));

        public bool JoinLiveSession139(string accessToken) => this.Do(r =>
        {
            var c = this.Conversation;
            return c.Ringing.Contains(r.Engine.MyName) || c.Live.Count > 0 ? Calls.Join(c, r.Engine.MyName) : Calls.Ring(c, r.Engine.MyName, null, false);
        });

        public bool LeaveLiveSession145(bool postVoiceAutoresponse) => this.Do(r => Calls.Leave(this.Conversation, r.Engine.MyName));

        public bool HoldMyLiveSession105() => this.Do(r => Calls.Hold(this.Conversation, r.Engine.MyName, true));

        public bool ResumeMyLiveSession97() => this.Do(r => Calls.Hold(this.Conversation, r.Engine.MyName, false));

        public bool MuteMyMicrophone123() => this.Do(r => Calls.Mute(this.Conversation, r.Engine.MyName, true));

        public bool UnmuteMyMicrophone115() => this.Do(r => Calls.Mute(this.Conversation, r.Engine.MyName, false));

        public bool SendDTMF112(uint dtmf, uint lengthInMS) => this.Do(r => Calls.Dtmf(this.Conversation, r.Engine.MyName, dtmf));

        public bool StopSendDTMF103() => this.Record != null;

        /// <summary>
        /// Every capability is true while bound in this stub, whereas the engine reports each
        /// capability of the conversation separately.
        /// </summary>
        public bool[] GetCapabilities117()
        {
            var caps = new bool[20];
            for (var i = 0; i < caps.Length; i++)
            {
                caps[i] = this.Record != null;
            }

            return caps;
        }

        /// <summary>
        /// Always false in this stub, even for a group that holds the conversation, unlike the
        /// engine, which checks the group's members.
        /// </summary>
        public bool IsMemberOf136(uint groupObjectID) => false;

        public bool Delete138() => this.RemoveFromInbox113();

        public bool RemoveFromInbox113() => this.Do(r =>
        {
            var id = r.Id;
            r.Engine.Post(l => l.OnConversationListChange(id, Keys.LIST_INBOX, false));
            return true;
        });

        /// <summary>
        /// Answers true without putting the conversation in the inbox, unlike the engine, which
        /// adds it.
        /// </summary>
        public bool AddToInbox104(uint timestamp) => this.Record != null;

        public bool SetBookmark122(bool bookmark) => this.SetProperty(Keys.CONVERSATION_IS_BOOKMARKED, bookmark ? 1u : 0u);

        /// <summary>Posts a message to a network conversation and delivers it to every consumer's engine; answers its id in the author's engine.</summary>
        private static uint Post(NetConversation c, NativeSkyLib author, uint type, string body, string identities, uint paramKey)
        {
            if (author.Me == null || !c.Has(author.MyName))
            {
                return 0;
            }

            var m = new NetMessage { Conversation = c, Author = author.MyName, Type = type, Body = body, Identities = identities, ParamKey = paramKey, Timestamp = Network.Now };
            m.HiddenFrom.UnionWith(c.Consumers.Where(n => Network.Find(n)?.Blocked.Contains(author.MyName) == true));
            c.Messages.Add(m);
            foreach (var engine in c.Consumers.Select(Network.EngineOf).Where(e => e != null).Distinct().ToList())
            {
                if (!m.HiddenFrom.Contains(engine.MyName))
                {
                    engine.Deliver(m);
                }
            }

            NativeSkyLib.UpdateEverywhere(c);
            Network.PostWork(() =>
            {
                m.Sent = true;
                NativeSkyLib.UpdateEverywhere(c);
            });
            return author.Message(m).Id;
        }
    }
}
