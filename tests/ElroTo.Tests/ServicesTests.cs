namespace ElroTo.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Cyvotra.Model;
    using Cyvotra.Services;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.Services.Interfaces.CallManagement;
    using PhoneHost;
    using Xunit;
    using static TestAccounts;

    /// <summary>
    /// The services (003) as ServiceLocator composes them over the engine, with far ends on engines of their own.
    /// </summary>
    public class ServicesTests
    {
        [Fact]
        public void RightPasswordSignsInAndWrongOneFails()
        {
            AuthenticationState? failure = null;
            using (var wrong = new ServiceLocator())
            using (var done = new ManualResetEventSlim())
            {
                wrong.LoginService.Login("ann", "nope", () => { }, () => done.Set(), state => { failure = state; done.Set(); });
                Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            }

            Assert.Equal(AuthenticationState.UserNameOrPasswordIncorrect, failure);
            using (SignIn("ann", "annpass"))
            {
            }
        }

        [Fact]
        public void OneToOneMessagesTravelBothWaysAndUnreadCountFollows()
        {
            var ben = FarEnd.Login("ben");
            using (var ann = SignIn("ann", "annpass"))
            {
                var messages = ann.MessagesService;
                var received = new List<string>();
                messages.RegisterForNewContactMessagesAsync("ben", m => { lock (received) { received.Add(m.Text); } }, m => { });
                messages.SendMessageOneToOneAsync(new TextMessage { Text = "hello ben", Timestamp = DateTime.UtcNow }, "ben", m => { });
                Assert.True(Eventually(() => ben.Received.Contains("ann: hello ben")));

                ben.Say("ann", "hello ann");
                Assert.True(Eventually(() => { lock (received) { return received.Contains("hello ann"); } }));
                uint conversation = messages.GetConversationOidForContact("ben");
                int unread = -1;
                messages.RegisterForUnreadMessageCountUpdates(conversation, (oid, count) => unread = count);
                Assert.True(Eventually(() => unread == 1));

                messages.TrySetAllMessagesToRead(conversation);

                Assert.True(Eventually(() => unread == 0));
            }
        }

        [Fact]
        public void GroupIsCreatedWithATopicAndLeft()
        {
            using (var ann = SignIn("ann", "annpass"))
            using (var cat = SignIn("cat", "catpass"))
            {
                var catSees = new List<Conversation>();
                cat.MessagesService.ObserveConversationsAsync(all => { lock (catSees) { catSees.AddRange(all); } }, added => { lock (catSees) { catSees.Add(added); } }, updated => { });
                uint group = ann.MessagesService.CreateGroupConversation(new[] { "ann", "ben", "cat" });
                ann.MessagesService.SetTopic(group, "Lunch");
                uint catsGroup = 0;
                Assert.True(Eventually(() =>
                {
                    lock (catSees)
                    {
                        catsGroup = catSees.Where(c => cat.MessagesService.GetConversationDisplayName(c.Oid) == "Lunch").Select(c => c.Oid).FirstOrDefault();
                    }

                    return catsGroup != 0;
                }));
                Assert.Contains("ann", cat.MessagesService.GetConversationParticipants(catsGroup));

                ann.MessagesService.LeaveConversation(group);

                Assert.True(Eventually(() => !cat.MessagesService.GetConversationParticipants(catsGroup).Contains("ann")));
            }
        }

        [Fact]
        public void CallRingsTheFarEndGoesLiveWhenAnsweredAndEndsForBoth()
        {
            var gus = FarEnd.Login("gus");
            using (var ann = SignIn("ann", "annpass"))
            {
                uint call = ann.CallService.StartOneToOneAudioCallAsync("gus");
                Assert.True(Eventually(() => gus.CallStatusWith("ann") == ComSkyLib.Conversation.LOCAL_LIVESTATUS.RINGING_FOR_ME));

                gus.Answer();
                Assert.True(Eventually(() => ann.CallService.GetCallState(call) == CallState.AudioCall));

                gus.Hangup();
                Assert.True(Eventually(() => !ann.CallService.GetIsInCall(call)));
                Assert.True(Eventually(() => gus.CallStatusWith("ann") == ComSkyLib.Conversation.LOCAL_LIVESTATUS.NONE));
            }
        }

        [Fact]
        public void AcceptedContactRequestMovesTheContactOutOfWaiting()
        {
            var dan = FarEnd.Login("dan");
            using (var eve = SignIn("eve", "evepass"))
            {
                eve.ContactsService.SendContactRequest("dan", "add me please");
                Assert.True(Eventually(() => eve.ContactsService.IsWaitingForAuthorizationByOther("dan")));

                dan.Accept("eve");

                Assert.True(Eventually(() => !eve.ContactsService.IsWaitingForAuthorizationByOther("dan") && eve.ContactsService.IsBuddy("dan")));
            }
        }

        [Fact]
        public void DirectorySearchFindsAnAccountByPartOfItsName()
        {
            using (var fay = SignIn("fay", "faypass"))
            {
                var found = new List<string>();
                bool complete = false;
                fay.SearchService.SearchDirectory("Daws", id => found.Add(id), () => complete = true);

                Assert.True(Eventually(() => complete));
                Assert.Equal(new[] { "dan" }, found);
            }
        }

        internal static ServiceLocator SignIn(string name, string password)
        {
            var locator = new ServiceLocator();
            using (var done = new ManualResetEventSlim())
            {
                bool ok = false;
                locator.LoginService.Login(name, password, () => { }, () => { ok = true; done.Set(); }, state => done.Set());
                Assert.True(done.Wait(TimeSpan.FromSeconds(10)) && ok, name + " did not sign in");
            }

            locator.EarlyTasks.StartAsyncLoad();
            return locator;
        }
    }
}
