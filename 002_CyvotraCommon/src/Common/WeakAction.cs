namespace Cyvotra.Common
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// This class holds allows to create a weak delegate.
    /// </summary>
    /// <typeparam name="TPayload">Payload type.</typeparam>
    public class WeakAction<TPayload>
    {
        /// <summary>
        /// The weak reference object for the target object.
        /// </summary>
        private readonly WeakReference reference;

        /// <summary>
        /// The action.
        /// </summary>
        private readonly ConditionalWeakTable<object, Action<TPayload>> action = new ConditionalWeakTable<object, Action<TPayload>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="WeakAction{TPayload}"/> class.
        /// </summary>
        /// <param name="target">The target object.</param>
        /// <param name="action">The action.</param>
        public WeakAction(object target, Action<TPayload> action)
        {
            VerifyArgument.IsNotNull(target, nameof(target));
            VerifyArgument.IsNotNull(action, "action");

            // The table holds the action only while the target lives, so even a closure that
            // captures the target does not keep it alive. Each instance has its own table, so this
            // is its only entry.
            this.action.Add(target, action);

            this.reference = new WeakReference(target);
        }

        /// <summary>
        /// Gets a value indicating whether the Target is alive.
        /// </summary>
        /// <value>The value is <see langword="true"/> if the Target is alive;
        /// otherwise <see langword="false"/>.</value>
        public bool IsAlive => this.reference.IsAlive;

        /// <summary>
        /// Gets the Target of the TAction delegate.
        /// </summary>
        /// <value><see langword="null"/> if the object has been reclaimed by Garbage
        /// Collector, otherwise a reference to the target object.</value>
        public object Target => this.reference.Target;

        /// <summary>
        /// Gets the action.
        /// </summary>
        /// <value>The action.</value>
        public Action<TPayload> Action
        {
            get
            {
                Action<TPayload> result;
                object target = this.reference.Target;
                // Reading the target once into a local keeps it alive for the lookup; null when
                // the target was collected or never found.
                return target != null && this.action.TryGetValue(target, out result) ? result : null;
            }
        }
    }
}
