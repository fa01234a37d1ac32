// Stand-in for the native engine's contact object (SkyLibInterop.IContact): identity, requests, buddies, blocking, profile.
namespace SkyLibInterop
{
    /// <summary>A contact object of an engine: another identity as the signed-in account sees it.</summary>
    public sealed class NativeContact : NativeObject, IContact
    {
        private string Identity => this.Record?.Tag as string;

        public string GetIdentity53() => this.Identity;

        public uint GetContactType57()
        {
            lock (Network.Lock)
            {
                return Network.ContactType(this.Identity);
            }
        }

        public bool GetAvatar49(out byte[] avatar)
        {
            avatar = this.GetBinProperty_0(Keys.CONTACT_AVATAR_IMAGE);
            return avatar != null;
        }

        public bool GetProfileAttachment46(string attachmentID, out byte[] attachment)
        {
            lock (Network.Lock)
            {
                attachment = null;
                return Network.Find(this.Identity)?.Attachments.TryGetValue(attachmentID, out attachment) == true;
            }
        }

        public bool GiveDisplayName62(string name) => this.Do(r => { r.Engine.GiveName(this.Identity, name); return true; });

        public bool HasAuthorizedMe47() => this.Do(r => r.Engine.Me != null && Network.Find(this.Identity)?.Authorized.Contains(r.Engine.MyName) == true);

        public bool IsMemberOfHardwiredGroup56(uint groupType) => this.Do(r => r.Engine.GroupIdentities(groupType).Exists(i => string.Equals(i, this.Identity, System.StringComparison.OrdinalIgnoreCase)));

        public bool IsMemberOf60(uint groupObjectID) => this.Do(r => Network.Get(groupObjectID)?.Tag is uint type && this.IsMemberOfHardwiredGroup56(type));

        public bool OpenConversation40(ref IConversation conversation)
        {
            lock (Network.Lock)
            {
                var c = this.Record == null ? null : this.Engine.Dialog(this.Identity, true);
                return NativeObject.BindRef(ref conversation, c == null ? null : this.Engine.Conversation(c), () => new NativeConversation());
            }
        }

        public bool SendAuthRequest51(string message, uint extras_bitmask) => this.Do(r => Buddies.Request(r.Engine.Me, this.Identity, message ?? string.Empty));

        public bool SetBuddyStatus55(bool isMyBuddy, bool syncAuth) => this.Do(r => Buddies.SetBuddy(r.Engine.Me, this.Identity, isMyBuddy));

        public bool IgnoreAuthRequest42() => this.Do(r => Buddies.Ignore(r.Engine.Me, this.Identity));

        public bool SetBlocked45(bool blocked, bool abuse) => this.Do(r => Buddies.Block(r.Engine.Me, this.Identity, blocked));

        public bool SetPhoneNumber44(uint num, string label, string number) => this.Do(r =>
        {
            if (num < 1 || num > 3)
            {
                return false;
            }

            r.Set(Keys.CONTACT_ASSIGNED_PHONE1 + ((num - 1) * 8), number);
            r.Set(Keys.CONTACT_ASSIGNED_PHONE1_LABEL + ((num - 1) * 8), label);
            return true;
        });

        public bool CopyLocalDataFrom41(uint fromContactObjectID) => this.Do(r =>
        {
            // The local data: the given name and the assigned phone numbers with their labels.
            var from = Network.Get(fromContactObjectID);
            if (from == null || from.Engine != r.Engine || from.ObjectType != Keys.OT_CONTACT)
            {
                return false;
            }

            for (uint n = 0; n < 3; n++)
            {
                r.Set(Keys.CONTACT_ASSIGNED_PHONE1 + (n * 8), from.Get(Keys.CONTACT_ASSIGNED_PHONE1 + (n * 8)));
                r.Set(Keys.CONTACT_ASSIGNED_PHONE1_LABEL + (n * 8), from.Get(Keys.CONTACT_ASSIGNED_PHONE1_LABEL + (n * 8)));
            }

            r.Engine.GiveName(this.Identity, from.GetStr(Keys.CONTACT_GIVEN_DISPLAYNAME));
            return true;
        });

        public uint GetCapabilityStatus58(uint capability, bool queryServer) => this.GetContactType57() == Keys.TYPE_CYVOTRA ? 2u : 0u; // CAPABILITY_EXISTS or NO_CAPABILITY

        public bool HasCapability61(uint capability, bool queryServer) => this.GetCapabilityStatus58(capability, queryServer) == 2;
    }
}
