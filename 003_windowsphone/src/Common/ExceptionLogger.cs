using System;
using System.Diagnostics;
using System.Windows;

namespace Cyvotra.Common
{
    /// <summary>
    /// Logs the exceptions of the application: unhandled ones, those thrown in the engine's event handlers
    /// and those that are caught so that the application goes on.
    /// </summary>
    public sealed class ExceptionLogger
    {
        /// <summary>
        /// Created by the static initializer; the private constructor makes this the only instance.
        /// </summary>
        private static readonly ExceptionLogger instance = new ExceptionLogger();

        private readonly object syncRoot = new object();
        private Application application;

        private ExceptionLogger()
        {
        }

        /// <summary>
        /// Gets the one logger of the application.
        /// </summary>
        public static ExceptionLogger Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Starts logging the unhandled exceptions of the application.
        /// </summary>
        /// <param name="app">The application.</param>
        public void Initialize(Application app)
        {
            VerifyArgument.IsNotNull(app, "app");

            // The lock makes re-initialization atomic. The old application's handler is removed
            // before the new one is added, so each unhandled exception is logged once.
            lock (this.syncRoot)
            {
                if (this.application != null)
                {
                    this.application.UnhandledException -= this.ApplicationUnhandledException;
                }

                this.application = app;
                this.application.UnhandledException += this.ApplicationUnhandledException;
            }
        }

        /// <summary>
        /// Logs an exception thrown in a handler of an engine event (the handler rethrows it).
        /// </summary>
        /// <param name="exception">The exception.</param>
        public void LogExceptionInSkyLibEventHandler(Exception exception)
        {
            this.Log("Exception in SkyLib event handler", exception);
        }

        /// <summary>
        /// Logs an exception that is caught so that the application goes on.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public void LogExceptionThatMustNotCrash(Exception exception)
        {
            this.Log("Exception that must not crash", exception);
        }

        /// <summary>
        /// Only logs; e.Handled is not set, so the application's own handling is left as it is.
        /// </summary>
        private void ApplicationUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            this.Log("Unhandled exception", e.ExceptionObject);
        }

        private void Log(string kind, Exception exception)
        {
            // Null exceptions are dropped silently, so callers may pass whatever they caught.
            if (exception == null)
            {
                return;
            }

            Debug.WriteLine(kind + ": " + exception);
        }
    }
}
