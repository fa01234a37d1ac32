// Stand-in for the native engine SkyLib (SkyLibInterop.ISkyLib and IGI): one engine per ComSkyLib.SkyLib, a client of the in-memory network.
namespace SkyLibInterop
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>An engine: the objects one client sees (its account, contacts, groups, conversations, messages ...), kept up to date with the network.</summary>
    public sealed class NativeSkyLib : ISkyLib, IGI
    {
        private readonly Dictionary<string, PropertyStore> accounts = new Dictionary<string, PropertyStore>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, PropertyStore> contacts = new Dictionary<string, PropertyStore>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> givenNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<uint, PropertyStore> groups = new Dictionary<uint, PropertyStore>();
        private readonly Dictionary<uint, HashSet<uint>> groupMembers = new Dictionary<uint, HashSet<uint>>();
        private readonly Dictionary<NetConversation, PropertyStore> conversations = new Dictionary<NetConversation, PropertyStore>();
        private readonly Dictionary<NetConversation, uint> horizons = new Dictionary<NetConversation, uint>();
        private readonly Dictionary<NetConversation, List<string>> participantLists = new Dictionary<NetConversation, List<string>>();
        private readonly Dictionary<NetMessage, PropertyStore> messages = new Dictionary<NetMessage, PropertyStore>();
        private readonly Dictionary<string, PropertyStore> participants = new Dictionary<string, PropertyStore>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, PropertyStore> videos = new Dictionary<string, PropertyStore>(StringComparer.OrdinalIgnoreCase);
        private readonly List<PropertyStore> alerts = new List<PropertyStore>();
        private readonly HashSet<string> alerted = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly NativeSetup setup = new NativeSetup();
        private uint libStatus = Keys.LIB_CONSTRUCTED;
        private uint connStatus = Keys.CONN_OFFLINE;

        /// <summary>Creates an engine and adds it to the network.</summary>
        public NativeSkyLib()
        {
            this.IsOnThePhone = !PhoneNetwork.IsCreatingRemote;
            lock (Network.Lock)
            {
                Network.Engines.Add(this);
            }
        }

        /// <summary>Gets a value indicating whether the engine runs on the phone (not on a far end's device).</summary>
        internal bool IsOnThePhone { get; }

        /// <summary>Goes offline or online with the phone's network.</summary>
        internal void FollowPhoneNetwork()
        {
            if (this.libStatus == Keys.LIB_RUNNING)
            {
                this.SetConnStatus(PhoneNetwork.Available ? Keys.CONN_ONLINE : Keys.CONN_OFFLINE);
            }
        }

        /// <summary>Gets the engine's listener.</summary>
        internal ISkyLibListener Listener { get; private set; }

        /// <summary>Gets the engine's general listener.</summary>
        internal IGIListener GIListener { get; private set; }

        /// <summary>Gets the account signed in on this engine, or null.</summary>
        internal NetAccount Me { get; private set; }

        /// <summary>Gets the signed-in account's name, or null.</summary>
        internal string MyName => this.Me?.Name;

        #region IGI

        public void SetListener(IGIListener listener) => this.GIListener = listener;

        public object GetSetup150() => this.setup;

        public uint GetConnStatus153() => this.connStatus;

        public uint GetLibStatus164() => this.libStatus;

        #endregion

        #region ISkyLib: engine

        public void SetListener(ISkyLibListener listener) => this.Listener = listener;

        public bool Start260(bool block)
        {
            this.libStatus = Keys.LIB_RUNNING;
            var gi = this.GIListener;
            Network.Post(() => gi?.OnLibStatusChange(Keys.LIB_RUNNING));
            // Start connects at once in this stub and ignores block; only an engine on the phone
            // follows PhoneNetwork.Available, while a far end's engine always comes online.
            this.SetConnStatus(!this.IsOnThePhone || PhoneNetwork.Available ? Keys.CONN_ONLINE : Keys.CONN_OFFLINE);
            return true;
        }

        public void Stop429(bool block)
        {
            // Stop also ignores block here: any sign-out and the removal from the network happen
            // at once under the lock. Callbacks already posted are then dropped by Deliver.
            lock (Network.Lock)
            {
                if (this.Me != null)
                {
                    this.SignOut(Keys.LR_LOGOUT_CALLED);
                }

                this.libStatus = Keys.LIB_STOPPED;
                Network.Engines.Remove(this);
            }
        }

        public string GetDefaultAccountName302()
        {
            lock (Network.Lock)
            {
                // In this stub the default account is the first account anywhere on the in-memory
                // network that has a saved password, not one kept per device; with none it answers
                // an empty string.
                return Network.Accounts.Values.FirstOrDefault(a => a.PasswordSaved)?.Name ?? string.Empty;
            }
        }

        public uint GetContactType372(string identity)
        {
            lock (Network.Lock)
            {
                return Network.ContactType(identity);
            }
        }

        public uint NormalizeIdentity395(string original, out string normalized, bool isNewCyvotraName)
        {
            // This stub accepts every identity: it only keeps a phone number's digits or trims the
            // text, always answers IDENTITY_OK and ignores isNewCyvotraName.
            normalized = Network.IsPhoneNumber(original) ? Network.Digits(original) : original?.Trim();
            return 0; // IDENTITY_OK
        }

        public uint NormalizePSTNWithCountry365(string original, out string normalized, uint countryPrefix) => NormalizePstn(original, out normalized, countryPrefix);

        /// <summary>Normalizes a phone number with a country prefix (also the factory's static SkyLib.NormalizePSTNWithCountry).</summary>
        internal static uint NormalizePstn(string original, out string normalized, uint countryPrefix)
        {
            normalized = null;
            if (!Network.IsPhoneNumber(original))
            {
                return 5; // PSTN_NUMBER_HAS_INVALID_PREFIX
            }

            var d = Network.Digits(original);
            if (d.StartsWith("+") && d.Length <= 4)
            {
                return 4; // PSTN_NUMBER_TOO_SHORT: a country code with no number after it
            }

            normalized = d.StartsWith("+") || countryPrefix == 0 ? d : "+" + countryPrefix + d.TrimStart('0');
            return 0; // IDENTITY_OK
        }

        public string GetISOCountryCodebyPhoneNo282(string number)
        {
            // The country whose dialling prefix starts the number (the longest such prefix).
            this.GetISOCountryInfo400(out var codes, out _, out var prefixes, out _);
            var digits = Network.Digits(number ?? string.Empty).TrimStart('+');
            return codes.Zip(prefixes).Where(c => digits.StartsWith(c.Second.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                .OrderByDescending(c => c.Second.ToString(System.Globalization.CultureInfo.InvariantCulture).Length).Select(c => c.First).FirstOrDefault() ?? string.Empty;
        }

        public void GetISOCountryInfo400(out string[] countryCodeList, out string[] countryNameList, out uint[] countryPrefixList, out string[] countryDialExampleList)
        {
            // Only these three countries are known to this stub, so lookups outside them find
            // nothing: "+49 30 123456" gives the digits 4930123456, prefix 49 matches and the code
            // is "de", while a number starting 33 gives an empty string.
            countryCodeList = new[] { "gb", "de", "us" };
            countryNameList = new[] { "United Kingdom", "Germany", "United States" };
            countryPrefixList = new uint[] { 44, 49, 1 };
            countryDialExampleList = new[] { "+44 20 7946 0000", "+49 30 123456", "+1 555 0100" };
        }

        public void GetISOLanguageInfo427(out string[] languageCodeList, out string[] languageNameList)
        {
            // Only three languages are offered by this stub.
            languageCodeList = new[] { "en", "de", "fr" };
            languageNameList = new[] { "English", "German", "French" };
        }

        #endregion

        #region ISkyLib: lookups

        public bool GetAccount360(string identity, ref IAccount account)
        {
            lock (Network.Lock)
            {
                return NativeObject.BindRef(ref account, this.Account(identity), () => new NativeAccount());
            }
        }

        public bool GetAccount391(uint objectID, ref IAccount account) => this.BindById(objectID, Keys.OT_ACCOUNT, ref account, () => new NativeAccount());

        public bool GetContact345(string identity, ref IContact contact)
        {
            if (string.IsNullOrWhiteSpace(identity))
            {
                return false;
            }

            lock (Network.Lock)
            {
                return NativeObject.BindRef(ref contact, this.Contact(identity.Trim()), () => new NativeContact());
            }
        }

        public bool GetContact401(uint objectID, ref IContact contact) => this.BindById(objectID, Keys.OT_CONTACT, ref contact, () => new NativeContact());

        public bool FindContactByPstnNumber285(string number, ref IContact contact, ref uint foundInKey)
        {
            lock (Network.Lock)
            {
                // The number is matched as given against the phone contacts, without normalising
                // it first, so "+44 20..." and "+4420..." count as different numbers in this stub.
                if (!Network.IsPhoneNumber(number) || this.Me == null || !this.Me.PhoneContacts.Contains(number))
                {
                    return false;
                }

                foundInKey = Keys.CONTACT_PSTNNUMBER;
                return NativeObject.BindRef(ref contact, this.Contact(number), () => new NativeContact());
            }
        }

        public uint GetHardwiredContactGroup323(uint type)
        {
            lock (Network.Lock)
            {
                return this.Group(type).Id;
            }
        }

        public bool GetContactGroup351(uint objectID, ref IContactGroup contactGroup) => this.BindById(objectID, Keys.OT_CONTACTGROUP, ref contactGroup, () => new NativeContactGroup());

        public void CreateContactSearch266(ref IContactSearch contactSearch)
        {
            lock (Network.Lock)
            {
                var record = new PropertyStore(this, Keys.OT_SEARCH, null);
                record.Set(Keys.CONTACTSEARCH_STATUS, Keys.CS_CONSTRUCTION);
                NativeObject.BindRef(ref contactSearch, record, () => new NativeContactSearch());
            }
        }

        public bool GetConversation419(uint objectID, ref IConversation conversation) => this.BindById(objectID, Keys.OT_CONVERSATION, ref conversation, () => new NativeConversation());

        public bool GetConversationByIdentity334(string convoIdentity, ref IConversation conversation, bool matchPSTN)
        {
            lock (Network.Lock)
            {
                if (this.Me == null || string.IsNullOrWhiteSpace(convoIdentity))
                {
                    return false;
                }

                var c = convoIdentity.StartsWith("#")
                    ? Network.Conversations.FirstOrDefault(x => x.Name == convoIdentity && (x.Has(this.MyName) || x.Retired.Contains(this.MyName)))
                    : this.Dialog(convoIdentity.Trim(), true);
                return NativeObject.BindRef(ref conversation, c == null ? null : this.Conversation(c), () => new NativeConversation());
            }
        }

        public bool GetConversationByParticipants304(string[] participantIdentities, ref IConversation conversation, bool createIfNonExisting, bool ignoreBookmarkedOrNamed)
        {
            lock (Network.Lock)
            {
                var others = (participantIdentities ?? new string[0]).Select(p => p.Trim()).Where(p => p.Length > 0 && !string.Equals(p, this.MyName, StringComparison.OrdinalIgnoreCase)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                if (this.Me == null || others.Count == 0)
                {
                    return false;
                }

                NetConversation c;
                if (others.Count == 1)
                {
                    c = this.Dialog(others[0], createIfNonExisting);
                }
                else
                {
                    c = Network.Conversations.FirstOrDefault(x => x.IsConference && x.Has(this.MyName) && x.Consumers.Count == others.Count + 1 && others.All(x.Has));
                    if (c == null && createIfNonExisting)
                    {
                        c = this.NewConference(others);
                    }
                }

                return NativeObject.BindRef(ref conversation, c == null ? null : this.Conversation(c), () => new NativeConversation());
            }
        }

        public bool CreateConference392(ref IConversation conversation)
        {
            lock (Network.Lock)
            {
                return this.Me != null && NativeObject.BindRef(ref conversation, this.Conversation(this.NewConference(new List<string>())), () => new NativeConversation());
            }
        }

        public void GetConversationList440(out uint[] conversationObjectIDList, uint type)
        {
            lock (Network.Lock)
            {
                this.Refresh();
                var list = this.conversations.Where(kv => this.InList(kv.Key, type)).OrderByDescending(kv => kv.Value.GetInt(Keys.CONVERSATION_LAST_ACTIVITY_TIMESTAMP)).Select(kv => kv.Value.Id);
                conversationObjectIDList = list.ToArray();
            }
        }

        public bool GetConversationMessage353(uint objectID, ref IMessage message) => this.BindById(objectID, Keys.OT_MESSAGE, ref message, () => new NativeMessage());

        public bool GetParticipant250(uint objectID, ref IParticipant participant) => this.BindById(objectID, Keys.OT_PARTICIPANT, ref participant, () => new NativeParticipant());

        public bool GetAlert340(uint objectID, ref IAlert alert) => this.BindById(objectID, Keys.OT_ALERT, ref alert, () => new NativeAlert());

        public bool GetVideo338(uint objectID, ref IVideo video) => this.BindById(objectID, Keys.OT_VIDEO, ref video, () => new NativeVideo());

        public bool GetLocalVideo386(uint type, ref IVideo video, string deviceName, string devicePath)
        {
            lock (Network.Lock)
            {
                // Type, device name and path are ignored in this stub: every call gives the same
                // single "local" video object, and preview video is that object too.
                return NativeObject.BindRef(ref video, this.Video("local"), () => new NativeVideo());
            }
        }

        public bool GetPreviewVideo356(uint type, ref IVideo video, string deviceName, string devicePath) => this.GetLocalVideo386(type, ref video, deviceName, devicePath);

        public uint CreateLocalVideo330(uint type, string deviceName, string devicePath)
        {
            lock (Network.Lock)
            {
                return this.Video("local").Id;
            }
        }

        public uint CreatePreviewVideo299(uint type, string deviceName, string devicePath) => this.CreateLocalVideo330(type, deviceName, devicePath);

        public uint GetAvailableVideoDevices308(out string[] deviceNames, out string[] devicePaths)
        {
            // These two devices are fixed in this stub and do not depend on any hardware present.
            deviceNames = new[] { "Back camera", "Front camera" };
            devicePaths = new[] { "0", "1" };
            return 2;
        }

        public bool GetRecentAlertsOfType279(uint maxPageResults, uint Page, uint[] types, out uint[] alertObjectIDList)
        {
            lock (Network.Lock)
            {
                var list = this.alerts.Where(a => types == null || types.Length == 0 || types.Contains(a.GetInt(Keys.ALERT_MESSAGE_TYPE))).Reverse();
                if (maxPageResults > 0)
                {
                    list = list.Skip((int)(maxPageResults * Page)).Take((int)maxPageResults);
                }

                alertObjectIDList = list.Select(a => a.Id).ToArray();
                return true;
            }
        }

        #endregion

        #region Views of the network

        /// <summary>Gets (or makes) this engine's account object for a name.</summary>
        internal PropertyStore Account(string name)
        {
            if (!this.accounts.TryGetValue(name, out var record))
            {
                record = new PropertyStore(this, Keys.OT_ACCOUNT, name);
                record.Set(Keys.CONTACT_SKYPENAME, name);
                record.Set(Keys.ACCOUNT_STATUS, Keys.ST_LOGGED_OUT);
                record.Set(Keys.ACCOUNT_SKYPEOUT_BALANCE, 0u);
                record.Set(Keys.ACCOUNT_SKYPEOUT_BALANCE_CURRENCY, "EUR");
                record.Set(Keys.ACCOUNT_SKYPEOUT_PRECISION, 2u);
                this.accounts[name] = record;
                this.UpdateAccount(record);
            }

            return record;
        }

        /// <summary>Gets (or makes) this engine's contact object for an identity.</summary>
        internal PropertyStore Contact(string identity)
        {
            if (Network.IsPhoneNumber(identity))
            {
                identity = Network.Digits(identity);
            }

            if (!this.contacts.TryGetValue(identity, out var record))
            {
                record = new PropertyStore(this, Keys.OT_CONTACT, identity);
                this.contacts[identity] = record;
                this.UpdateContact(record);
            }

            return record;
        }

        /// <summary>Gets (or makes) a hard-wired contact group.</summary>
        internal PropertyStore Group(uint type)
        {
            if (!this.groups.TryGetValue(type, out var record))
            {
                record = new PropertyStore(this, Keys.OT_CONTACTGROUP, type);
                record.Set(Keys.CGROUP_TYPE, type);
                this.groups[type] = record;
                this.groupMembers[type] = new HashSet<uint>();
                this.UpdateGroup(type);
            }

            return record;
        }

        /// <summary>Gets (or makes) this engine's object for a network conversation.</summary>
        internal PropertyStore Conversation(NetConversation c)
        {
            if (!this.conversations.TryGetValue(c, out var record))
            {
                record = new PropertyStore(this, Keys.OT_CONVERSATION, c);
                this.conversations[c] = record;
                this.horizons[c] = 0;
                this.UpdateConversation(c);
                this.Post(l => l.OnConversationListChange(record.Id, Keys.LIST_ALL, true));
            }

            return record;
        }

        /// <summary>Gets (or makes) this engine's object for a network message.</summary>
        internal PropertyStore Message(NetMessage m)
        {
            if (!this.messages.TryGetValue(m, out var record))
            {
                record = new PropertyStore(this, Keys.OT_MESSAGE, m);
                this.messages[m] = record;
                record.Set(Keys.MESSAGE_CONVO_ID, this.Conversation(m.Conversation).Id);
                record.Set(Keys.MESSAGE_AUTHOR, m.Author);
                record.Set(Keys.MESSAGE_AUTHOR_DISPLAYNAME, Network.Find(m.Author)?.Profile.GetValueOrDefault(Keys.CONTACT_FULLNAME) as string ?? m.Author);
                record.Set(Keys.MESSAGE_TIMESTAMP, m.Timestamp);
                record.Set(Keys.MESSAGE_TYPE, m.Type);
                record.Set(Keys.MESSAGE_BODY_XML, m.Body);
                record.Set(Keys.MESSAGE_IDENTITIES, m.Identities);
                record.Set(Keys.MESSAGE_PARAM_KEY, m.ParamKey);
                record.Set(Keys.MESSAGE_GUID, m.Guid);
                this.UpdateMessage(m, record);
            }

            return record;
        }

        /// <summary>Gets (or makes) this engine's participant object for an identity in a conversation.</summary>
        internal PropertyStore Participant(NetConversation c, string identity)
        {
            var key = this.Conversation(c).Id + "/" + identity;
            if (!this.participants.TryGetValue(key, out var record))
            {
                record = new PropertyStore(this, Keys.OT_PARTICIPANT, Tuple.Create(c, identity));
                record.Set(Keys.PARTICIPANT_CONVO_ID, this.Conversation(c).Id);
                record.Set(Keys.PARTICIPANT_IDENTITY, identity);
                this.participants[key] = record;
                this.UpdateParticipant(c, identity, record);
            }

            return record;
        }

        /// <summary>Gets (or makes) a video object: "local" or a participant's ("conversation id/identity").</summary>
        internal PropertyStore Video(string key)
        {
            if (!this.videos.TryGetValue(key, out var record))
            {
                record = new PropertyStore(this, Keys.OT_VIDEO, key);
                record.Set(Keys.VIDEO_STATUS, Keys.VS_AVAILABLE);
                this.videos[key] = record;
            }

            return record;
        }

        /// <summary>Finds (or makes) the dialog with an identity.</summary>
        internal NetConversation Dialog(string identity, bool create)
        {
            if (Network.IsPhoneNumber(identity))
            {
                identity = Network.Digits(identity);
            }

            var c = Network.Conversations.FirstOrDefault(x => !x.IsConference && x.Has(this.MyName) && x.Has(identity));
            if (c == null && create && this.Me != null)
            {
                c = new NetConversation { Creator = this.MyName, Created = Network.Now };
                c.Consumers.Add(this.MyName);
                c.Consumers.Add(identity);
                Network.Conversations.Add(c);
            }

            return c;
        }

        /// <summary>Makes a conference of this account and others.</summary>
        internal NetConversation NewConference(IEnumerable<string> others)
        {
            var c = new NetConversation { IsConference = true, Creator = this.MyName, Created = Network.Now };
            c.Name = "#" + this.MyName + "/$" + Guid.NewGuid().ToString("N").Substring(0, 16);
            c.Consumers.Add(this.MyName);
            foreach (var o in others.Where(o => !c.Has(o)))
            {
                c.Consumers.Add(o);
            }

            Network.Conversations.Add(c);
            return c;
        }

        /// <summary>Gets the identities in a hard-wired group for the signed-in account.</summary>
        internal List<string> GroupIdentities(uint type)
        {
            var me = this.Me;
            if (me == null)
            {
                return new List<string>();
            }

            var buddies = Network.Accounts.Keys.Where(n => me.IsBuddyOf(n)).ToList();
            var listed = Network.Accounts.Keys.Where(n => me.Authorized.Contains(n)).ToList(); // the buddy list: buddies and those asked for their authorization
            var phones = me.PhoneContacts.ToList();
            switch (type)
            {
                case Keys.G_ALL_KNOWN_CONTACTS:
                    return buddies.Concat(phones).Concat(me.Requests.Keys).Concat(me.Authorized).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                case Keys.G_ALL_BUDDIES:
                case Keys.G_UNGROUPED_BUDDIES:
                    return listed.Concat(phones).ToList();
                case Keys.G_CYVOTRA_BUDDIES:
                    return listed;
                case Keys.G_SKYPEOUT_BUDDIES:
                    return phones;
                case Keys.G_ONLINE_BUDDIES:
                    return buddies.Where(b => !me.Blocked.Contains(b) && Network.Find(b).SeenAvailability(me.Name) != Keys.AV_OFFLINE).ToList();
                case Keys.G_UNKNOWN_OR_PENDINGAUTH_BUDDIES:
                    return me.Authorized.Where(a => !buddies.Contains(a, StringComparer.OrdinalIgnoreCase)).ToList();
                case Keys.G_RECENTLY_CONTACTED_CONTACTS:
                    return Network.Conversations.Where(c => !c.IsConference && c.Has(me.Name) && c.MessagesFor(me.Name).Count > 0).SelectMany(c => c.Consumers).Where(n => !string.Equals(n, me.Name, StringComparison.OrdinalIgnoreCase)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                case Keys.G_CONTACTS_WAITING_MY_AUTHORIZATION:
                    return me.Requests.Keys.Where(r => !me.Blocked.Contains(r)).ToList();
                case Keys.G_CONTACTS_AUTHORIZED_BY_ME:
                    return me.Authorized.ToList();
                case Keys.G_CONTACTS_BLOCKED_BY_ME:
                    return me.Blocked.ToList();
                default:
                    return new List<string>();
            }
        }

        /// <summary>Brings every object of this engine up to date with the network (under the lock).</summary>
        internal void Refresh()
        {
            foreach (var a in this.accounts.Values.ToList())
            {
                this.UpdateAccount(a);
            }

            foreach (var c in this.contacts.Values.ToList())
            {
                this.UpdateContact(c);
            }

            foreach (var t in this.groups.Keys.ToList())
            {
                this.UpdateGroup(t);
            }

            if (this.Me == null)
            {
                return;
            }

            foreach (var c in Network.Conversations.Where(c => c.Has(this.MyName) || this.conversations.ContainsKey(c)).ToList())
            {
                if (c.Creator == this.MyName || c.MessagesFor(this.MyName).Count > 0 || c.Live.Count > 0 || this.conversations.ContainsKey(c))
                {
                    this.Conversation(c);
                    foreach (var m in c.MessagesFor(this.MyName))
                    {
                        this.Message(m);
                    }

                    this.UpdateConversation(c);
                }
            }

            foreach (var r in this.Me.Requests.ToList())
            {
                this.Alert(r.Key, r.Value);
            }
        }

        /// <summary>Raises an alert of a contact request (once per sender).</summary>
        internal void Alert(string from, string text)
        {
            if (this.Me == null || !this.alerted.Add(from))
            {
                return;
            }

            var record = new PropertyStore(this, Keys.OT_ALERT, from);
            record.Set(Keys.ALERT_TIMESTAMP, Network.Now);
            record.Set(Keys.ALERT_PARTNER_NAME, from);
            record.Set(Keys.ALERT_IS_UNSEEN, 1u);
            record.Set(Keys.ALERT_MESSAGE_TYPE, Keys.ALERT_AUTHREQ);
            record.Set(Keys.ALERT_MESSAGE_CONTENT, text ?? string.Empty);
            this.alerts.Add(record);
            this.Post(l => l.OnIncomingAlert(record.Id));
        }

        /// <summary>Forgets the alert of a sender (the request was answered).</summary>
        internal void ForgetAlert(string from) => this.alerted.Remove(from);

        /// <summary>Deletes an alert: it is no longer among the recent alerts.</summary>
        internal bool DeleteAlert(PropertyStore alert) => this.alerts.Remove(alert);

        /// <summary>Delivers a new message to this engine: its object, the conversation's counts, and the callbacks.</summary>
        internal void Deliver(NetMessage m)
        {
            var c = m.Conversation;
            var firstInInbox = !this.messages.Keys.Any(x => x.Conversation == c);
            var conversation = this.Conversation(c);
            var record = this.Message(m);
            this.UpdateConversation(c);
            if (firstInInbox)
            {
                this.Post(l => l.OnConversationListChange(conversation.Id, Keys.LIST_INBOX, true));
            }

            this.Post(l => l.OnMessage(record.Id, true, 0, conversation.Id));
            this.PostTo<NativeConversation>(conversation, h => h.ConversationListener?.OnMessage(record.Id));
        }

        /// <summary>Tells the participant objects of an identity about a DTMF tone.</summary>
        internal void IncomingDtmf(NetConversation c, string from, uint dtmf)
        {
            this.PostTo<NativeParticipant>(this.Participant(c, from), h => h.ParticipantListener?.OnIncomingDTMF(dtmf));
        }

        /// <summary>Tells a spawned conference to the conversation's listeners.</summary>
        internal void Spawned(NetConversation from, NetConversation spawned)
        {
            var id = this.Conversation(spawned).Id;
            this.PostTo<NativeConversation>(this.Conversation(from), h => h.ConversationListener?.OnSpawnConference(id));
        }

        /// <summary>Sets the consumption horizon of a conversation.</summary>
        internal void SetHorizon(NetConversation c, uint timestamp)
        {
            this.horizons[c] = timestamp;
            this.UpdateConversation(c);
        }

        /// <summary>Gets the ids of a conversation's participants by filter (Conversation.PARTICIPANTFILTER).</summary>
        internal uint[] Participants(NetConversation c, uint filter)
        {
            IEnumerable<string> ids = c.Consumers;
            if (filter == Keys.PF_MYSELF)
            {
                ids = ids.Where(i => string.Equals(i, this.MyName, StringComparison.OrdinalIgnoreCase));
            }
            else if (filter == Keys.PF_OTHER_CONSUMERS)
            {
                ids = ids.Where(i => !string.Equals(i, this.MyName, StringComparison.OrdinalIgnoreCase));
            }
            else if (filter == Keys.PF_APPLICANTS)
            {
                // This stub has no applicants, so that filter always gives an empty list.
                ids = new string[0];
            }

            return ids.Select(i => this.Participant(c, i).Id).ToArray();
        }

        /// <summary>Gets the message ids of a conversation, the consumed and the unconsumed ones, since a time.</summary>
        internal void LastMessages(NetConversation c, uint since, out uint[] consumed, out uint[] unconsumed)
        {
            var list = c.MessagesFor(this.MyName).Where(m => m.Timestamp >= since).Select(m => this.Message(m)).ToList();
            consumed = list.Where(r => r.GetInt(Keys.MESSAGE_CONSUMPTION_STATUS) == Keys.CONSUMED).Select(r => r.Id).ToArray();
            unconsumed = list.Where(r => r.GetInt(Keys.MESSAGE_CONSUMPTION_STATUS) != Keys.CONSUMED).Select(r => r.Id).ToArray();
        }

        /// <summary>Signs in, with the usual status steps on the engine thread.</summary>
        internal void SignIn(string name, string password, bool savePassword, uint availability)
        {
            // Each step runs after the callbacks of the one before, so listeners see every status in turn.
            var record = this.Account(name);
            record.Set(Keys.ACCOUNT_STATUS, Keys.ST_CONNECTING_TO_SERVER);
            Network.PostWork(() =>
            {
                record.Set(Keys.ACCOUNT_STATUS, Keys.ST_LOGGING_IN);
                Network.PostWork(() =>
                {
                    var account = Network.Find(name);
                    // This stub reports only two failures, a blank name as an invalid name and
                    // anything else as an incorrect password; there is no network or server error.
                    if (account == null || password == null || account.Password != password)
                    {
                        record.Set(Keys.ACCOUNT_LOGOUTREASON, string.IsNullOrWhiteSpace(name) ? Keys.LR_INVALID_SKYPENAME : Keys.LR_INCORRECT_PASSWORD);
                        record.Set(Keys.ACCOUNT_STATUS, Keys.ST_LOGGED_OUT);
                        return;
                    }

                    if (account.Engine != null && account.Engine != this)
                    {
                        account.Engine.SignOut(16); // the server ends the other session: PASSWORD_HAS_CHANGED, as the app knows a server-side logout
                    }

                    record.Set(Keys.ACCOUNT_STATUS, Keys.ST_INITIALIZING);
                    this.Me = account;
                    account.Engine = this;
                    account.Availability = availability == 0 || availability == Keys.AV_OFFLINE ? Keys.AV_ONLINE : availability;
                    account.PasswordSaved = savePassword;
                    Network.PostWork(() =>
                    {
                        if (!string.Equals(this.Me?.Name, name, StringComparison.OrdinalIgnoreCase))
                        {
                            return;
                        }

                        record.Set(Keys.ACCOUNT_CBLSYNCSTATUS, 4u); // CBL_IN_SYNC
                        record.Set(Keys.ACCOUNT_STATUS, Keys.ST_LOGGED_IN);
                        Network.RefreshAll();
                    });
                });
            });
        }

        /// <summary>Signs in with the saved password.</summary>
        internal void SignInSaved(string name, uint availability)
        {
            var account = Network.Find(name);
            this.SignIn(name, account != null && account.PasswordSaved ? account.Password : null, true, availability);
        }

        /// <summary>Signs out at once (under the lock), with a logout reason.</summary>
        internal void SignOut(uint reason)
        {
            var me = this.Me;
            if (me == null)
            {
                return;
            }

            foreach (var c in Network.Conversations.Where(c => c.Live.Contains(me.Name) || c.Ringing.Contains(me.Name)).ToList())
            {
                Calls.Leave(c, me.Name);
            }

            var record = this.Account(me.Name);
            me.Engine = null;
            this.Me = null;
            this.alerted.Clear();
            record.Set(Keys.ACCOUNT_LOGOUTREASON, reason);
            record.Set(Keys.ACCOUNT_STATUS, Keys.ST_LOGGED_OUT);
            Network.RefreshAll();
        }

        /// <summary>Posts a callback to the engine's listener.</summary>
        internal void Post(Action<ISkyLibListener> call)
        {
            var listener = this.Listener;
            if (listener != null)
            {
                Network.Post(() => this.Deliver(() => call(listener)));
            }
        }

        /// <summary>Posts a callback to the typed listeners of the handles bound to a record.</summary>
        internal void PostTo<T>(PropertyStore record, Action<T> call) where T : NativeObject
        {
            var handles = record.Handles().OfType<T>().ToList();
            Network.Post(() => this.Deliver(() => handles.ForEach(call)));
        }

        /// <summary>Runs a callback unless the engine has been stopped since it was posted: a stopped engine calls back no more.</summary>
        private void Deliver(Action callback)
        {
            if (this.libStatus != Keys.LIB_STOPPED)
            {
                callback();
            }
        }

        /// <summary>Updates all objects of a conversation in the engines of its members.</summary>
        internal static void UpdateEverywhere(NetConversation c)
        {
            foreach (var e in Network.Engines.Where(e => e.Me != null && (c.Has(e.MyName) || c.Ringing.Contains(e.MyName) || e.conversations.ContainsKey(c))).ToList())
            {
                e.Conversation(c);
                e.UpdateConversation(c);
            }
        }

        private bool BindById<T>(uint objectID, uint type, ref T handle, Func<T> create) where T : class
        {
            var record = Network.Get(objectID);
            return NativeObject.BindRef(ref handle, record != null && record.ObjectType == type && record.Engine == this ? record : null, create);
        }

        private void SetConnStatus(uint status)
        {
            if (this.connStatus != status)
            {
                this.connStatus = status;
                var gi = this.GIListener;
                Network.Post(() => gi?.OnConnStatusChange(status));
            }
        }

        private bool InList(NetConversation c, uint type)
        {
            switch (type)
            {
                case Keys.LIST_INBOX:
                    return c.MessagesFor(this.MyName).Count > 0 && c.Has(this.MyName);
                case Keys.LIST_LIVE:
                    return c.Live.Contains(this.MyName) || c.Ringing.Contains(this.MyName);
                // This stub keeps no bookmarks or pins, so these lists are always empty.
                case Keys.LIST_BOOKMARKED:
                case Keys.LIST_PINNED:
                    return false;
                case Keys.LIST_ALL:
                    return c.Has(this.MyName);
                default:
                    return true;
            }
        }

        private void UpdateAccount(PropertyStore record)
        {
            var name = (string)record.Tag;
            var account = Network.Find(name);
            if (account == null)
            {
                return;
            }

            foreach (var p in account.Profile)
            {
                record.Set(p.Key, p.Value);
            }

            record.Set(Keys.CONTACT_AVAILABILITY, account.Engine == this ? account.Availability : Keys.AV_OFFLINE);
        }

        private void UpdateContact(PropertyStore record)
        {
            var identity = (string)record.Tag;
            var me = this.Me;
            var type = Network.ContactType(identity);
            record.Set(Keys.CONTACT_TYPE, type);
            this.givenNames.TryGetValue(identity, out var given);
            record.Set(Keys.CONTACT_GIVEN_DISPLAYNAME, given);
            if (type == Keys.TYPE_PSTN || type == Keys.TYPE_EMERGENCY_PSTN)
            {
                record.Set(Keys.CONTACT_PSTNNUMBER, identity);
                record.Set(Keys.CONTACT_DISPLAYNAME, given ?? identity);
                record.Set(Keys.CONTACT_AVAILABILITY, me != null && me.Blocked.Contains(identity) ? 11u : Keys.AV_SKYPEOUT);
                return;
            }

            record.Set(Keys.CONTACT_SKYPENAME, identity);
            var account = Network.Find(identity);
            if (account != null)
            {
                foreach (var p in account.Profile)
                {
                    record.Set(p.Key, p.Value);
                }
            }

            uint availability = Keys.AV_UNKNOWN, authLevel = Keys.AUTH_NONE;
            string request = null;
            if (me != null)
            {
                if (me.Blocked.Contains(identity))
                {
                    availability = Keys.AV_BLOCKED;
                    authLevel = Keys.AUTH_BLOCKED_BY_ME;
                }
                else if (account == me)
                {
                    availability = me.Availability;
                }
                else if (account != null && me.IsBuddyOf(identity))
                {
                    availability = account.SeenAvailability(me.Name);
                }
                else if (me.Authorized.Contains(identity))
                {
                    availability = Keys.AV_PENDINGAUTH;
                }

                if (authLevel == Keys.AUTH_NONE && me.Authorized.Contains(identity))
                {
                    authLevel = Keys.AUTH_AUTHORIZED_BY_ME;
                }

                me.Requests.TryGetValue(identity, out request);
            }

            record.Set(Keys.CONTACT_AVAILABILITY, availability);
            record.Set(Keys.CONTACT_GIVEN_AUTHLEVEL, authLevel);
            record.Set(Keys.CONTACT_RECEIVED_AUTHREQUEST, request);
            if (request != null && !record.Has(Keys.CONTACT_AUTHREQ_TIMESTAMP))
            {
                record.Set(Keys.CONTACT_AUTHREQ_TIMESTAMP, Network.Now);
            }

            record.Set(Keys.CONTACT_DISPLAYNAME, given ?? account?.Profile.GetValueOrDefault(Keys.CONTACT_FULLNAME) as string ?? identity);
        }

        /// <summary>Gives a contact a display name of this engine's own.</summary>
        internal void GiveName(string identity, string name)
        {
            this.givenNames[identity] = string.IsNullOrEmpty(name) ? null : name;
            this.UpdateContact(this.Contact(identity));
        }

        private void UpdateGroup(uint type)
        {
            var record = this.groups[type];
            var ids = new HashSet<uint>(this.GroupIdentities(type).Select(i => this.Contact(i).Id));
            var old = this.groupMembers[type];
            this.groupMembers[type] = ids;
            foreach (var changed in ids.Except(old).Concat(old.Except(ids)).ToList())
            {
                this.PostTo<NativeContactGroup>(record, h => h.GroupListener?.OnChange(changed));
            }

            record.Set(Keys.CGROUP_NROFCONTACTS, (uint)ids.Count);
            record.Set(Keys.CGROUP_NROFCONTACTS_ONLINE, (uint)ids.Count(i => Network.Get(i)?.GetInt(Keys.CONTACT_AVAILABILITY) is uint a && a != Keys.AV_OFFLINE && a != Keys.AV_UNKNOWN && a != Keys.AV_SKYPEOUT && a != Keys.AV_BLOCKED));
        }

        /// <summary>Gets the contact ids of a hard-wired group.</summary>
        internal uint[] GroupMembers(uint type)
        {
            this.Group(type);
            return this.groupMembers[type].ToArray();
        }

        private void UpdateConversation(NetConversation c)
        {
            var record = this.Conversation(c);
            var me = this.MyName;
            var others = c.Consumers.Where(x => !string.Equals(x, me, StringComparison.OrdinalIgnoreCase)).ToList();
            record.Set(Keys.CONVERSATION_TYPE, c.IsConference ? Keys.CT_CONFERENCE : Keys.CT_DIALOG);
            record.Set(Keys.CONVERSATION_IDENTITY, c.IsConference ? c.Name : others.FirstOrDefault() ?? me);
            record.Set(Keys.CONVERSATION_CREATOR, c.Creator);
            record.Set(Keys.CONVERSATION_CREATION_TIMESTAMP, c.Created);
            record.Set(Keys.CONVERSATION_META_TOPIC, c.Topic);
            record.Set(Keys.CONVERSATION_META_NAME, c.Topic);
            var names = others.Select(o => this.Contact(o).GetStr(Keys.CONTACT_DISPLAYNAME) ?? o).ToList();
            record.Set(Keys.CONVERSATION_DISPLAYNAME, !string.IsNullOrEmpty(c.Topic) ? c.Topic : names.Count > 0 ? string.Join(", ", names) : me);
            record.Set(Keys.CONVERSATION_MY_STATUS, c.Has(me) ? Keys.MY_CONSUMER : Keys.MY_RETIRED_VOLUNTARILY);
            var seen = c.MessagesFor(me);
            var last = seen.Count > 0 ? seen[seen.Count - 1].Timestamp : 0u;
            record.Set(Keys.CONVERSATION_LAST_ACTIVITY_TIMESTAMP, last);
            record.Set(Keys.CONVERSATION_INBOX_TIMESTAMP, seen.Count > 0 ? last : 0u);
            var horizon = this.horizons.TryGetValue(c, out var h) ? h : 0u;
            record.Set(Keys.CONVERSATION_CONSUMPTION_HORIZON, horizon);

            var oldLive = record.GetInt(Keys.CONVERSATION_LOCAL_LIVESTATUS);
            var live = Calls.LocalLiveStatus(c, me);
            record.Set(Keys.CONVERSATION_LIVE_HOST, live == Keys.LIVE_NONE ? null : c.Host);
            record.Set(Keys.CONVERSATION_LIVE_START_TIMESTAMP, live == Keys.LIVE_NONE ? 0u : c.LiveStart);
            record.Set(Keys.CONVERSATION_LIVE_IS_MUTED, c.Muted.Contains(me ?? string.Empty) ? 1u : 0u);
            record.Set(Keys.CONVERSATION_LOCAL_LIVESTATUS, live);
            if (oldLive == Keys.LIVE_NONE && live != Keys.LIVE_NONE)
            {
                this.Post(l => l.OnConversationListChange(record.Id, Keys.LIST_LIVE, true));
            }

            foreach (var m in seen)
            {
                this.Message(m);
                this.UpdateMessage(m, this.messages[m]);
            }

            var unconsumed = seen.Count(m => this.messages[m].GetInt(Keys.MESSAGE_CONSUMPTION_STATUS) != Keys.CONSUMED);
            record.Set(Keys.CONVERSATION_UNCONSUMED_NORMAL_MESSAGES, (uint)unconsumed);

            var list = c.Consumers.ToList();
            foreach (var p in list.Concat(c.LeaveReasons.Keys).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                this.UpdateParticipant(c, p, this.Participant(c, p));
            }

            if (this.participantLists.TryGetValue(c, out var oldList) && !oldList.SequenceEqual(list))
            {
                this.PostTo<NativeConversation>(record, x => x.ConversationListener?.OnParticipantListChange());
            }

            this.participantLists[c] = list;
        }

        private void UpdateMessage(NetMessage m, PropertyStore record)
        {
            var mine = string.Equals(m.Author, this.MyName, StringComparison.OrdinalIgnoreCase);
            // Sending status is simulated only for this account's posted text, from the network
            // message's Sent flag; other messages get no sending status.
            record.Set(Keys.MESSAGE_SENDING_STATUS, mine && m.Type == Keys.MT_POSTED_TEXT ? (m.Sent ? Keys.SEND_SENT : Keys.SEND_SENDING) : (uint?)null);
            var horizon = this.horizons.TryGetValue(m.Conversation, out var h) ? h : 0u;
            var counts = m.Type == Keys.MT_POSTED_TEXT && !mine && m.Timestamp > horizon;
            record.Set(Keys.MESSAGE_CONSUMPTION_STATUS, counts ? Keys.UNCONSUMED_NORMAL : Keys.CONSUMED);
        }

        private void UpdateParticipant(NetConversation c, string identity, PropertyStore record)
        {
            record.Set(Keys.PARTICIPANT_RANK, c.Has(identity) ? (string.Equals(identity, c.Creator, StringComparison.OrdinalIgnoreCase) ? Keys.RANK_CREATOR : Keys.RANK_SPEAKER) : Keys.RANK_RETIRED);
            // Text status is fixed at TEXT_NA in this stub; typing is not simulated.
            record.Set(Keys.PARTICIPANT_TEXT_STATUS, 1u); // TEXT_NA
            record.Set(Keys.PARTICIPANT_VOICE_STATUS, Calls.VoiceStatus(c, identity));
            record.Set(Keys.PARTICIPANT_VIDEO_STATUS, c.Video.Contains(identity) ? Keys.VIDEO_STREAMING : c.Live.Contains(identity) ? Keys.VIDEO_AVAILABLE : Keys.VIDEO_NA);
            record.Set(Keys.PARTICIPANT_LIVE_IDENTITY, c.Live.Contains(identity) || c.Ringing.Contains(identity) ? identity : null);
            record.Set(Keys.PARTICIPANT_LIVE_START_TIMESTAMP, c.Live.Contains(identity) ? c.LiveStart : 0u);
            record.Set(Keys.PARTICIPANT_LAST_LEAVEREASON, c.LeaveReasons.TryGetValue(identity, out var reason) ? reason : Keys.LEAVE_NONE);
            var video = this.Video(record.Id.ToString());
            video.Set(Keys.VIDEO_CONVO_ID, this.Conversation(c).Id);
            if (c.Video.Contains(identity))
            {
                video.Set(Keys.VIDEO_STATUS, Keys.VS_RUNNING);
            }
            else if (video.GetInt(Keys.VIDEO_STATUS) == Keys.VS_RUNNING)
            {
                // A running video stops through STOPPING, as the engine's does.
                video.Set(Keys.VIDEO_STATUS, Keys.VS_STOPPING);
                Network.PostWork(() => video.Set(Keys.VIDEO_STATUS, c.Video.Contains(identity) ? Keys.VS_RUNNING : Keys.VS_AVAILABLE));
            }
            else if (video.GetInt(Keys.VIDEO_STATUS) != Keys.VS_STOPPING)
            {
                video.Set(Keys.VIDEO_STATUS, Keys.VS_AVAILABLE);
            }
        }

        #endregion
    }
}
