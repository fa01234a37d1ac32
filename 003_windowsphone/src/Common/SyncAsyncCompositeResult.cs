using System;

namespace Cyvotra.Common
{
    /// <summary>
    /// The result of a call that answers at once and subscribes for later answers:
    /// the present value and the subscription to dispose.
    /// </summary>
    /// <typeparam name="T">Type of the value.</typeparam>
    public sealed class SyncAsyncCompositeResult<T>
    {
        private readonly T resultData;
        private readonly IDisposable disposable;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncAsyncCompositeResult{T}"/> class.
        /// </summary>
        /// <param name="resultData">The present value.</param>
        /// <param name="disposable">The subscription for later values.</param>
        public SyncAsyncCompositeResult(T resultData, IDisposable disposable)
        {
            // Only the subscription is required; the present value may be null or default(T).
            VerifyArgument.IsNotNull(disposable, "disposable");

            this.resultData = resultData;
            this.disposable = disposable;
        }

        /// <summary>
        /// Gets the present value.
        /// </summary>
        public T ResultData
        {
            get { return this.resultData; }
        }

        /// <summary>
        /// Gets the subscription for later values; dispose it to unsubscribe.
        /// </summary>
        public IDisposable Disposable
        {
            // This class never disposes the subscription, so the caller must dispose it to
            // unsubscribe.
            get { return this.disposable; }
        }
    }
}
