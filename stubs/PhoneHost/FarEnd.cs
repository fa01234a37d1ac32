// Stand-in for the people at the far end: another account signed in on a second engine (SkyLib) in the same
// process, driven through the project's own ComSkyLib wrapper. Part of the phone's host, not of the app.
namespace PhoneHost
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using ComSkyLib;

    public sealed class FarEnd
    {
        private readonly SkyLib skylib;
        private readonly List<string> received = new List<string>();
        private readonly List<string> events = new List<string>();
        private uint lastConversation;
        private readonly List<Participant> participants = new List<Participant>();

        private FarEnd(string name, SkyLib skylib)
        {
            this.Name = name;
            this.skylib = skylib;
            this.skylib.MessageEvent += this.OnMessage;
            this.skylib.IncomingAlertEvent += this.OnAlert;
        }

        /// <summary>Gets the account's name.</summary>
        public string Name { get; }

        /// <summary>Gets the account the far end signed in.</summary>
        public Account Account { get; private set; }

        /// <summary>Gets the texts this account has received, as "author: text", oldest first.</summary>
        public IList<string> Received
        {
            get { lock (this.received) { return this.received.ToList(); } }
        }

        /// <summary>Starts an engine of its own and signs the account in with its password from the accounts file.</summary>
        public static FarEnd Login(string name)
        {
            Utility.Initialize(Path.Combine(Path.GetTempPath(), "phonehost-farend"));
            FarEnd far;
            using (SkyLibInterop.PhoneNetwork.CreatingRemoteEngines())
            {
                far = new FarEnd(name, new SkyLib("PhoneHost far end", Path.Combine(Path.GetTempPath(), "phonehost-farend", name), false, false));
            }

            far.skylib.Start(true);
            var account = new Account();
            far.skylib.GetAccount(name, ref account);
            using (var done = new ManualResetEventSlim())
            {
                account.PropertyChangeEvent += (sender, e) =>
                {
                    if (e.propKey == PROPKEY.ACCOUNT_STATUS && (account.Status == Account.STATUS.LOGGED_IN || account.Status == Account.STATUS.LOGGED_OUT))
                    {
                        done.Set();
                    }
                };
                account.LoginWithPassword(PasswordOf(name), false, false);
                done.Wait(TimeSpan.FromSeconds(10));
            }

            far.Account = account;
            far.Note("signed in: " + account.Status);
            return far;
        }

        /// <summary>Takes the events since the last call, for the host to print.</summary>
        public IList<string> TakeEvents()
        {
            lock (this.events)
            {
                var taken = this.events.ToList();
                this.events.Clear();
                return taken;
            }
        }

        /// <summary>Sends a text to a contact.</summary>
        public void Say(string contact, string text)
        {
            this.ConversationWith(contact).PostText(text, false);
        }

        /// <summary>Sends a text into the conversation of the last message received (a group's, or a contact's).</summary>
        public void Reply(string text)
        {
            var conversation = new Conversation();
            this.skylib.GetConversation(this.lastConversation, ref conversation);
            conversation.PostText(text, false);
        }

        /// <summary>Gets what this account sees of the conversation of the last message received: its name, then who is in it.</summary>
        public string SeesGroup()
        {
            var conversation = new Conversation();
            this.skylib.GetConversation(this.lastConversation, ref conversation);
            conversation.GetParticipants(out uint[] ids, Conversation.PARTICIPANTFILTER.CONSUMERS);
            var names = (ids ?? new uint[0]).Select(id => { var p = new Participant(); this.skylib.GetParticipant(id, ref p); return p.Identity; });
            return conversation.Displayname + ": " + string.Join(", ", names);
        }

        /// <summary>Calls a contact.</summary>
        public void Call(string contact)
        {
            var conversation = this.ConversationWith(contact);
            conversation.RingOthers();
            this.ListenForTones(conversation);
        }

        /// <summary>Answers the call that rings.</summary>
        public void Answer()
        {
            var ringing = this.Conversations().FirstOrDefault(c => c.LocalLiveStatus == Conversation.LOCAL_LIVESTATUS.RINGING_FOR_ME);
            if (ringing == null)
            {
                throw new InvalidOperationException(this.Name + " has no call ringing");
            }

            ringing.JoinLiveSession();
            this.ListenForTones(ringing);
            if (this.IsVideoCall(ringing))
            {
                // A video call is answered with video: the far end's own camera goes on too, a moment after the answer.
                Thread.Sleep(200);
                var video = new Video();
                this.skylib.GetPreviewVideo(Video.MEDIATYPE.MEDIA_VIDEO, ref video);
                video.Start();
            }
        }

        /// <summary>Hangs up the live call, or rejects the ringing one.</summary>
        public void Hangup()
        {
            foreach (var live in this.Conversations().Where(c => c.LocalLiveStatus != Conversation.LOCAL_LIVESTATUS.NONE && c.LocalLiveStatus != Conversation.LOCAL_LIVESTATUS.RECENTLY_LIVE))
            {
                live.LeaveLiveSession();
            }
        }

        /// <summary>Sends a contact request with a message.</summary>
        public void Request(string contact, string text)
        {
            this.ContactOf(contact).SendAuthRequest(text, 0);
        }

        /// <summary>Accepts a contact's request: makes it a buddy.</summary>
        public void Accept(string contact)
        {
            this.ContactOf(contact).SetBuddyStatus(true, true);
        }

        /// <summary>Sets the account's mood message, which its contacts see.</summary>
        public void Mood(string text)
        {
            this.Account.SetStrProperty(PROPKEY.CONTACT_MOOD_TEXT, text);
        }

        /// <summary>Gets what this account sees of a contact: availability, mood and name.</summary>
        public string Sees(string contact)
        {
            var seen = this.ContactOf(contact);
            return seen.Availability + " '" + seen.MoodText + "' " + seen.Displayname;
        }

        /// <summary>Notes what this account sees of a contact, with the size of the contact's picture, for the host to print.</summary>
        public void Look(string contact)
        {
            this.Note("sees " + contact + ": " + this.Sees(contact) + ", picture " + (this.ContactOf(contact).AvatarImage?.Length ?? 0) + " bytes");
        }

        /// <summary>Gets the live status of the conversation with a contact.</summary>
        public Conversation.LOCAL_LIVESTATUS CallStatusWith(string contact)
        {
            return this.ConversationWith(contact).LocalLiveStatus;
        }

        private static string PasswordOf(string name)
        {
            var file = Environment.GetEnvironmentVariable("SKYLIB_ACCOUNTS");
            if (string.IsNullOrEmpty(file))
            {
                file = Path.Combine(AppContext.BaseDirectory, "accounts.txt");
            }

            foreach (var line in File.ReadAllLines(file))
            {
                var fields = line.Split('|').Select(f => f.Trim()).ToArray();
                if (fields.Length > 1 && !line.TrimStart().StartsWith("#") && fields[0] == name)
                {
                    return fields[1];
                }
            }

            return string.Empty;
        }

        /// <summary>Notes the DTMF tones the others in the call send (once: a later call of the conversation has the same participants).</summary>
        private void ListenForTones(Conversation conversation)
        {
            conversation.GetParticipants(out uint[] ids, Conversation.PARTICIPANTFILTER.OTHER_CONSUMERS);
            foreach (var id in (ids ?? new uint[0]).Except(this.participants.Select(p => p.GetObjectID())))
            {
                var participant = new Participant();
                this.skylib.GetParticipant(id, ref participant);
                participant.IncomingDTMFEvent += (sender, e) => this.Note("hears the tone " + e.dtmf);
                lock (this.events)
                {
                    this.participants.Add(participant);
                }
            }
        }

        private bool IsVideoCall(Conversation conversation)
        {
            conversation.GetParticipants(out uint[] ids, Conversation.PARTICIPANTFILTER.OTHER_CONSUMERS);
            foreach (var id in ids ?? new uint[0])
            {
                var participant = new Participant();
                this.skylib.GetParticipant(id, ref participant);
                if (participant.VideoStatus == Participant.VIDEO_STATUS.STREAMING)
                {
                    return true;
                }
            }

            return false;
        }

        private Contact ContactOf(string identity)
        {
            var contact = new Contact();
            this.skylib.GetContact(identity, ref contact);
            return contact;
        }

        private Conversation ConversationWith(string identity)
        {
            var conversation = new Conversation();
            this.skylib.GetConversationByParticipants(new[] { identity }, ref conversation, true);
            return conversation;
        }

        private IEnumerable<Conversation> Conversations()
        {
            this.skylib.GetConversationList(out uint[] ids, Conversation.LIST_TYPE.ALL_CONVERSATIONS);
            foreach (var id in ids ?? new uint[0])
            {
                var conversation = new Conversation();
                this.skylib.GetConversation(id, ref conversation);
                yield return conversation;
            }
        }

        private void OnMessage(SkyLib sender, SkyLib.OnMessageEventArgs e)
        {
            var message = new Message();
            this.skylib.GetConversationMessage(e.messageObjectID, ref message);
            this.lastConversation = message.ConvoId;
            if (message.Type == Message.TYPE.POSTED_TEXT && message.Author != this.Name)
            {
                var line = message.Author + ": " + message.BodyXml;
                lock (this.received)
                {
                    this.received.Add(line);
                }

                this.Note("received " + line);
            }
            else if (message.Type == Message.TYPE.STARTED_LIVESESSION && message.Author != this.Name)
            {
                this.Note("rings: call from " + message.Author);
            }
            else if (message.Type == Message.TYPE.SPAWNED_CONFERENCE || message.Type == Message.TYPE.ADDED_CONSUMERS || message.Type == Message.TYPE.SET_METADATA || message.Type == Message.TYPE.RETIRED)
            {
                this.Note("sees " + message.Author + " " + message.Type + " " + message.Identities + ": " + this.SeesGroup());
            }
        }

        private void OnAlert(SkyLib sender, SkyLib.OnIncomingAlertEventArgs e)
        {
            var alert = new Alert();
            this.skylib.GetAlert(e.alertObjectID, ref alert);
            this.Note("got an alert from " + alert.PartnerName + ": " + alert.MessageContent);
        }

        private void Note(string what)
        {
            lock (this.events)
            {
                this.events.Add(this.Name + " " + what);
            }
        }
    }
}
