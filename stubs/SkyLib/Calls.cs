// Part of the stand-in for the native engine SkyLib: the live sessions (calls) of network conversations, and the billing stand-in for calls to phone numbers.
namespace SkyLibInterop
{
    using System;
    using System.Linq;

    /// <summary>Calls: ringing, joining, holding, muting, DTMF and leaving; phone numbers meet an account with no credit.</summary>
    internal static class Calls
    {
        /// <summary>Gets a member's local live status (Conversation.LOCAL_LIVESTATUS).</summary>
        public static uint LocalLiveStatus(NetConversation c, string me)
        {
            if (me == null)
            {
                return Keys.LIVE_NONE;
            }

            if (c.Live.Contains(me))
            {
                if (c.OnHold.Contains(me))
                {
                    return Keys.LIVE_ON_HOLD_LOCALLY;
                }

                var others = c.Live.Where(x => !string.Equals(x, me, StringComparison.OrdinalIgnoreCase)).ToList();
                if (others.Count == 0)
                {
                    return Keys.LIVE_STARTING;
                }

                return others.All(c.OnHold.Contains) ? Keys.LIVE_ON_HOLD_REMOTELY : Keys.LIVE_IM_LIVE;
            }

            if (c.Ringing.Contains(me))
            {
                return Keys.LIVE_RINGING_FOR_ME;
            }

            return c.Live.Count > 0 ? Keys.LIVE_OTHERS_ARE_LIVE : c.RecentlyLive.Contains(me) ? Keys.LIVE_RECENTLY_LIVE : Keys.LIVE_NONE;
        }

        /// <summary>Gets a participant's voice status (Participant.VOICE_STATUS).</summary>
        public static uint VoiceStatus(NetConversation c, string identity)
        {
            if (c.Live.Contains(identity))
            {
                return c.OnHold.Contains(identity) ? Keys.VOICE_ON_HOLD : c.Live.Count > 1 ? Keys.VOICE_SPEAKING : Keys.VOICE_CONNECTING;
            }

            if (c.Ringing.Contains(identity))
            {
                return Keys.VOICE_RINGING;
            }

            return c.LeaveReasons.ContainsKey(identity) ? Keys.VOICE_STOPPED : Keys.VOICE_NA;
        }

        /// <summary>Rings others from a member (all other consumers when none are named): the caller goes live, the far ends ring.</summary>
        public static bool Ring(NetConversation c, string caller, string[] identities, bool video)
        {
            var targets = (identities != null && identities.Length > 0 ? identities : c.Consumers.ToArray())
                .Where(t => !string.Equals(t, caller, StringComparison.OrdinalIgnoreCase) && !c.Live.Contains(t)).ToList();
            if (targets.Count == 0)
            {
                return false;
            }

            if (c.Live.Count == 0)
            {
                c.Host = caller;
                c.LiveStart = Network.Now;
            }

            c.Live.Add(caller);
            c.LeaveReasons.Remove(caller);
            if (video)
            {
                c.Video.Add(caller);
            }

            foreach (var t in targets)
            {
                if (!c.Has(t))
                {
                    c.Consumers.Add(t);
                }

                c.LeaveReasons.Remove(t);
                c.Ringing.Add(t);

                // The call's start is reported before any failure of it, as an engine reports them.
                NativeSkyLib.UpdateEverywhere(c);
                var target = t;
                var account = Network.Find(t);
                if (Network.IsPhoneNumber(t))
                {
                    // The billing stand-in answers: no credit, so the call to a phone number fails.
                    Network.PostWork(() => Fail(c, target, Network.Find(caller)?.Credit > 0 ? Keys.LEAVE_NONE : Keys.LEAVE_LIVE_INSUFFICIENT_FUNDS));
                }
                else if (account == null || account.Blocked.Contains(caller))
                {
                    Network.PostWork(() => Fail(c, target, Keys.LEAVE_LIVE_BUSY));
                }
                else if (account.Engine == null)
                {
                    Network.PostWork(() => Fail(c, target, 0x64)); // LIVE_NO_ANSWER
                }
            }

            return true;
        }

        /// <summary>Joins the live session (answers a ringing call).</summary>
        public static bool Join(NetConversation c, string identity)
        {
            if (c.Live.Count == 0 && c.Ringing.Count == 0)
            {
                return false;
            }

            c.Ringing.Remove(identity);
            c.Live.Add(identity);
            c.LeaveReasons.Remove(identity);
            NativeSkyLib.UpdateEverywhere(c);
            return true;
        }

        /// <summary>Leaves the live session (hangs up or declines); with fewer than two left, it ends for all.</summary>
        public static bool Leave(NetConversation c, string identity)
        {
            if (!c.Live.Contains(identity) && !c.Ringing.Contains(identity))
            {
                return false;
            }

            if (c.Live.Remove(identity))
            {
                c.RecentlyLive.Add(identity);
            }

            c.Ringing.Remove(identity);
            c.OnHold.Remove(identity);
            c.Muted.Remove(identity);
            c.Video.Remove(identity);
            c.LeaveReasons[identity] = Keys.LEAVE_LIVE_MANUAL;
            if (c.Live.Count + c.Ringing.Count < 2 || c.Live.Count == 0)
            {
                End(c, Keys.LEAVE_LIVE_MANUAL);
            }

            NativeSkyLib.UpdateEverywhere(c);
            return true;
        }

        /// <summary>Holds or resumes a member's side of the call.</summary>
        public static bool Hold(NetConversation c, string identity, bool hold)
        {
            if (!c.Live.Contains(identity))
            {
                return false;
            }

            if (hold)
            {
                c.OnHold.Add(identity);
            }
            else
            {
                c.OnHold.Remove(identity);
            }

            NativeSkyLib.UpdateEverywhere(c);
            return true;
        }

        /// <summary>Mutes or unmutes a member's microphone.</summary>
        public static bool Mute(NetConversation c, string identity, bool mute)
        {
            if (mute)
            {
                c.Muted.Add(identity);
            }
            else
            {
                c.Muted.Remove(identity);
            }

            NativeSkyLib.UpdateEverywhere(c);
            return true;
        }

        /// <summary>Sends a DTMF tone to the other live members.</summary>
        public static bool Dtmf(NetConversation c, string from, uint dtmf)
        {
            if (!c.Live.Contains(from))
            {
                return false;
            }

            foreach (var e in c.Live.Where(x => !string.Equals(x, from, StringComparison.OrdinalIgnoreCase)).Select(Network.EngineOf).Where(e => e != null))
            {
                e.IncomingDtmf(c, from, dtmf);
            }

            return true;
        }

        /// <summary>Starts or stops a member's video.</summary>
        public static void Video(NetConversation c, string identity, bool on)
        {
            if (on && c.Live.Contains(identity))
            {
                c.Video.Add(identity);
            }
            else
            {
                c.Video.Remove(identity);
            }

            NativeSkyLib.UpdateEverywhere(c);
        }

        private static void Fail(NetConversation c, string target, uint reason)
        {
            if (reason == Keys.LEAVE_NONE || !c.Ringing.Contains(target))
            {
                return;
            }

            c.Ringing.Remove(target);
            c.LeaveReasons[target] = reason;
            if (c.Ringing.Count == 0 && c.Live.Count < 2)
            {
                End(c, reason);
            }

            NativeSkyLib.UpdateEverywhere(c);
        }

        private static void End(NetConversation c, uint reason)
        {
            foreach (var x in c.Live.Concat(c.Ringing).ToList())
            {
                c.LeaveReasons[x] = reason;
            }

            // Those who were in the call see it as just ended (RECENTLY_LIVE) for a second, then as none.
            c.RecentlyLive.UnionWith(c.Live);
            var ended = c.RecentlyLive.ToList();
            System.Threading.Tasks.Task.Delay(1000).ContinueWith(_ => Network.PostWork(() =>
            {
                c.RecentlyLive.ExceptWith(ended);
                NativeSkyLib.UpdateEverywhere(c);
            }));
            c.Live.Clear();
            c.Ringing.Clear();
            c.OnHold.Clear();
            c.Muted.Clear();
            c.Video.Clear();
            c.Host = null;
        }
    }
}
