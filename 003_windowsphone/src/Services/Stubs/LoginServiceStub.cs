/*
 * Simulates ILoginService. Login and logout callbacks fire after fixed delays on thread-pool
 * threads, and the outcome depends only on the user name, with "fail1" and "fail2" mapping to
 * failures. Completion observers are invoked at once on the caller's thread rather than stored.
 * Cancellation, exclusive-logout-completing observation and server-side logout registration throw
 * NotImplementedException.
 */
using System;
using System.Threading;

using Cyvotra.Services.Interfaces;
using Cyvotra.Common;
using Microsoft.Phone.Reactive;

namespace Cyvotra.Services.Stubs
{
    public class LoginServiceStub : ILoginService
    {
        public IDisposable ObserveLoginCompletion(Action completedAction)
        {
            VerifyArgument.IsNotNull(completedAction, "completedAction");

            // Runs immediately and only once, so callers behave as if login had already finished.
            completedAction();

            return Disposable.Empty;
        }

        public void ObserveExclusiveLogoutCompletingAction(Action completingAction)
        {
            // Throws, while the Completed variant below runs its action at once.
            throw new NotImplementedException();
        }
        
        public IDisposable SetServerSideLogoutHandlerAction(Action serverSideLogoutAction)
        {
            throw new NotImplementedException();
        }
        
        public void ObserveExclusiveLogoutCompletedAction(Action completedAction)
        {
            VerifyArgument.IsNotNull(completedAction, "completedAction");

            completedAction();
        }

        public void Login(string userName, string password, Action startedAction, Action completedAction, Action<AuthenticationState> failedAction)
        {
            VerifyArgument.IsNotNullOrEmpty(userName, "userName");
            VerifyArgument.IsNotNullOrEmpty(password, "password");
            VerifyArgument.IsNotNull(startedAction, "startedAction");
            VerifyArgument.IsNotNull(completedAction, "completedAction");
            VerifyArgument.IsNotNull(failedAction, "failedAction");

            // startedAction runs synchronously on the calling thread; the result callback comes
            // later from a pool thread, about 3 seconds on.
            startedAction();

            ThreadPool.QueueUserWorkItem(
                a =>
                    {
                        Thread.Sleep(3000);

                        // The password is only checked for being non-empty. For example, "fail1"
                        // with any password gives UserNameOrPasswordIncorrect, "fail2" gives
                        // NetworkError, and any other name completes.
                        if (userName == "fail1")
                        {
                            failedAction(AuthenticationState.UserNameOrPasswordIncorrect);
                        }
                        else if (userName == "fail2")
                        {
                            failedAction(AuthenticationState.NetworkError);
                        }
                        else
                        {
                            completedAction();
                        }
                    });
        }

        public void DefaultLogin(string userName, Action startedAction, Action completedAction, Action<AuthenticationState> failedAction)
        {
            VerifyArgument.IsNotNullOrEmpty(userName, "userName");
            VerifyArgument.IsNotNull(startedAction, "startedAction");
            VerifyArgument.IsNotNull(completedAction, "completedAction");
            VerifyArgument.IsNotNull(failedAction, "failedAction");

            startedAction();

            ThreadPool.QueueUserWorkItem(
                a =>
                {
                    Thread.Sleep(3000);

                    // Only "fail1" fails here; "fail2" completes normally in this method.
                    if (userName == "fail1")
                    {
                        failedAction(AuthenticationState.UserNameOrPasswordIncorrect);
                    }
                    else
                    {
                        completedAction();
                    }
                });
        }

        public void Logout(Action completedAction)
        {
            VerifyArgument.IsNotNull(completedAction, "completedAction");

            ThreadPool.QueueUserWorkItem(
                a =>
                {
                    // Completion follows after about 100 ms, on a pool thread rather than the
                    // caller's thread.
                    Thread.Sleep(100);

                    completedAction();
                });
        }

        public void CancelLogin()
        {
            // Throws, so a login started above cannot be cancelled.
            throw new NotImplementedException();
        }
    }
}
