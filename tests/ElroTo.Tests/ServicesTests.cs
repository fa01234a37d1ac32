namespace ElroTo.Tests
{
    using System;
    using System.Threading;
    using Cyvotra.Services;
    using PhoneHost;
    using Xunit;
    using static TestAccounts;

    /// <summary>
    /// The services (003) as ServiceLocator composes them over the engine, with far ends on engines of their own: the rule
    /// of job 16 that no page test reaches (the far end's acceptance makes the requester's contact a buddy).
    /// </summary>
    public class ServicesTests
    {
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
