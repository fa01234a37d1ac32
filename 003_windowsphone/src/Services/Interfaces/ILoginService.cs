using System;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Provides user login methods.
    /// </summary>
    public interface ILoginService
    {
        /// <summary>
        /// Observes the login completion.
        /// </summary>
        /// <param name="completedAction">The completed action.</param>
        IDisposable ObserveLoginCompletion(Action completedAction);

        /// <summary>
        /// Observes the exclusive logout completed.
        /// </summary>
        /// <param name="completedAction">The completed action.</param>
        void ObserveExclusiveLogoutCompletedAction(Action completedAction);

        /// <summary>
        /// Performs login using specified credentials and executes appropriate actions on success or fail.
        /// </summary>
        /// <param name="userName">Username.</param>
        /// <param name="password">Password.</param>
        /// <param name="startedAction">Action executed on the start of login.</param>
        /// <param name="completedAction">Action executed when login completed successfuly</param>
        /// <param name="failedAction">Action executed when login failed.</param>
        void Login(
            string userName,
            string password,
            Action startedAction,
            Action completedAction,
            Action<AuthenticationState> failedAction);

        /// <summary>
        /// Takes the same callbacks as Login but no password; failure still reports an
        /// AuthenticationState.
        /// </summary>
        void DefaultLogin(
            string userName,
            Action startedAction,
            Action completedAction,
            Action<AuthenticationState> failedAction);

        /// <summary>
        /// Logout the user.
        /// </summary>
        /// <param name="completedAction">The completed action.</param>
        void Logout(Action completedAction);

        /// <summary>
        /// Cancels login.
        /// </summary>
        void CancelLogin();

        /// <summary>
        /// Observes the exclusive logout completing.
        /// </summary>
        /// <param name="completingAction">The completing action.</param>
        void ObserveExclusiveLogoutCompletingAction(Action completingAction);

        /// <summary>
        /// Sets the server side logout handler action.
        /// </summary>
        /// <param name="serverSideLogoutAction">The logout action.</param>
        IDisposable SetServerSideLogoutHandlerAction(Action serverSideLogoutAction);
    }
}
