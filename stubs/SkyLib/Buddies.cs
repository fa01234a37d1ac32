// Part of the stand-in for the native engine SkyLib: contact requests, buddies and blocks between accounts of the network.
namespace SkyLibInterop
{
    /// <summary>Contact requests (an alert and a waiting contact at the far end), accepting (buddies on both sides), ignoring, removing, blocking.</summary>
    internal static class Buddies
    {
        /// <summary>Sends a contact request: the sender authorizes the other; the other gets the request and an alert.</summary>
        public static bool Request(NetAccount me, string identity, string text)
        {
            if (me == null)
            {
                return false;
            }

            var other = Network.Find(identity);
            if (other == null)
            {
                return SetBuddy(me, identity, true);
            }

            me.Authorized.Add(other.Name);
            me.Requests.Remove(other.Name);
            if (!other.Authorized.Contains(me.Name) && !other.Blocked.Contains(me.Name))
            {
                other.Requests[me.Name] = text;
                other.Engine?.Alert(me.Name, text);
            }

            Network.RefreshAll();
            return true;
        }

        /// <summary>Adds (accepting a request when there is one, else authorizing the other) or removes a buddy; phone numbers are kept as phone contacts.</summary>
        public static bool SetBuddy(NetAccount me, string identity, bool buddy)
        {
            if (me == null)
            {
                return false;
            }

            if (Network.IsPhoneNumber(identity))
            {
                if (buddy)
                {
                    me.PhoneContacts.Add(Network.Digits(identity));
                }
                else
                {
                    me.PhoneContacts.Remove(Network.Digits(identity));
                }

                Network.RefreshAll();
                return true;
            }

            var other = Network.Find(identity);
            if (other == null)
            {
                return false;
            }

            if (!buddy)
            {
                me.Authorized.Remove(other.Name);
                Network.RefreshAll();
                return true;
            }

            if (me.Requests.Remove(other.Name))
            {
                me.Engine?.ForgetAlert(other.Name);
                me.Authorized.Add(other.Name);
                other.Authorized.Add(me.Name);
                Network.RefreshAll();
                return true;
            }

            // Adding someone who has not asked authorizes them; the request itself is SendAuthRequest.
            me.Authorized.Add(other.Name);
            Network.RefreshAll();
            return true;
        }

        /// <summary>Ignores a contact request.</summary>
        public static bool Ignore(NetAccount me, string identity)
        {
            if (me == null || !me.Requests.Remove(identity))
            {
                return false;
            }

            me.Engine?.ForgetAlert(identity);
            Network.RefreshAll();
            return true;
        }

        /// <summary>Blocks or unblocks an identity.</summary>
        public static bool Block(NetAccount me, string identity, bool blocked)
        {
            if (me == null)
            {
                return false;
            }

            if (blocked)
            {
                me.Blocked.Add(identity);
                me.Requests.Remove(identity);
            }
            else
            {
                me.Blocked.Remove(identity);
            }

            Network.RefreshAll();
            return true;
        }
    }
}
