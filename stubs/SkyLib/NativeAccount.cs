// Stand-in for the native engine's account object (SkyLibInterop.IAccount): sign-in, sign-out, availability and profile.
namespace SkyLibInterop
{
    /// <summary>An account object of an engine.</summary>
    public sealed class NativeAccount : NativeObject, IAccount
    {
        private string Name => this.Record?.Tag as string;

        public void LoginWithPassword14(string password, bool savePwd, bool saveDataLocally) => this.Do(r => { r.Engine.SignIn(this.Name, password, savePwd, Keys.AV_ONLINE); return true; });

        public void Login18(uint setAvailabilityTo) => this.Do(r => { r.Engine.SignInSaved(this.Name, setAvailabilityTo); return true; });

        public void Logout31(bool clearSavedPwd) => this.Do(r =>
        {
            var engine = r.Engine;
            if (!string.Equals(engine.MyName, this.Name, System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (clearSavedPwd)
            {
                engine.Me.PasswordSaved = false;
            }

            r.Set(Keys.ACCOUNT_STATUS, Keys.ST_LOGGING_OUT);
            Network.PostWork(() => engine.SignOut(Keys.LR_LOGOUT_CALLED));
            return true;
        });

        public void SetAvailability16(uint availability) => this.Do(r =>
        {
            var me = r.Engine.Me;
            if (me == null || !string.Equals(me.Name, this.Name, System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            me.Availability = availability;
            Network.RefreshAll();
            return true;
        });

        public void SetPasswordSaved17(bool savePwd) => this.Do(r => r.Engine.Me != null && (r.Engine.Me.PasswordSaved = savePwd) == savePwd);

        public bool SetStrProperty25(uint propKey, string value) => this.SetProfile(propKey, value);

        public bool SetIntProperty30(uint propKey, uint value) => this.SetProfile(propKey, value);

        public bool SetBinProperty20(uint propKey, byte[] value) => this.SetProfile(propKey, value);

        public bool SetServersideStrProperty9(uint propKey, string value) => this.SetProfile(propKey, value);

        public bool SetServersideIntProperty13(uint propKey, uint value) => this.SetProfile(propKey, value);

        public bool SetProfileAttachment8(string attachmentID, byte[] attachment) => this.Do(r =>
        {
            var account = Network.Find(this.Name);
            if (account != null)
            {
                account.Attachments[attachmentID] = attachment;
            }

            return account != null;
        });

        public uint GetContactObjectID24()
        {
            lock (Network.Lock)
            {
                return this.Record == null ? 0 : this.Engine.Contact(this.Name).Id;
            }
        }

        public uint GetStatusWithProgress28(out uint progress)
        {
            progress = 0;
            return this.GetIntProperty198(Keys.ACCOUNT_STATUS);
        }

        public uint GetCapabilityStatus33(uint capability, out uint expiryTimestamp)
        {
            expiryTimestamp = 0;

            // Voicemail (0) and calls to phones (1) are paid for, and the billing answers unpaid.
            return capability <= 1 ? 0u : 1u; // NO_CAPABILITY or CAPABILITY_EXISTS
        }

        private bool SetProfile(uint propKey, object value) => this.Do(r =>
        {
            var account = Network.Find(this.Name);
            if (account == null)
            {
                return false;
            }

            account.Profile[propKey] = value;
            if (propKey == Keys.CONTACT_MOOD_TEXT)
            {
                account.Profile[Keys.CONTACT_MOOD_TIMESTAMP] = Network.Now;
            }
            else if (propKey == Keys.CONTACT_AVATAR_IMAGE)
            {
                account.Profile[Keys.CONTACT_AVATAR_TIMESTAMP] = Network.Now;
            }

            r.Set(propKey, value);
            Network.RefreshAll();
            return true;
        });
    }
}
