namespace Cyvotra.Common
{
    using System;

    /// <summary>
    /// This class allows to create a weak delegate without a payload.
    /// </summary>
    public class WeakAction
    {
        /// <summary>
        /// The weak reference object for the target object.
        /// </summary>
        private readonly WeakReference reference;

        /// <summary>
        /// The action.
        /// </summary>
        private readonly Action action;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeakAction"/> class.
        /// </summary>
        /// <param name="target">The target object.</param>
        /// <param name="action">The action.</param>
        public WeakAction(object target, Action action)
        {
            VerifyArgument.IsNotNull(target, nameof(target));
            VerifyArgument.IsNotNull(action, "action");

            this.action = action;
            this.reference = new WeakReference(target);
        }

        /// <summary>
        /// Gets a value indicating whether the Target is alive.
        /// </summary>
        public bool IsAlive => this.reference.IsAlive;

        /// <summary>
        /// Gets the action.
        /// </summary>
        public Action Action => this.action;
    }
}
