namespace Cyvotra.Common
{
    using System;
    using System.Reflection;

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
        /// The method to invoke on the target object, when the action is bound to it.
        /// </summary>
        private readonly MethodInfo method;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeakAction"/> class.
        /// </summary>
        /// <param name="target">The target object.</param>
        /// <param name="action">The action.</param>
        public WeakAction(object target, Action action)
        {
            VerifyArgument.IsNotNull(target, nameof(target));
            VerifyArgument.IsNotNull(action, "action");

            // When the action is bound to the target, only its method is kept, so this object
            // holds no strong reference to the target. Any other action, a static one or a
            // closure, is held strongly.
            if (action.Target == target)
            {
                this.method = action.Method;
            }
            else
            {
                this.action = action;
            }

            this.reference = new WeakReference(target);
        }

        /// <summary>
        /// Gets a value indicating whether the Target is alive.
        /// </summary>
        public bool IsAlive => this.reference.IsAlive;

        /// <summary>
        /// Gets the action.
        /// </summary>
        public Action Action
        {
            get
            {
                if (this.action != null)
                {
                    return this.action;
                }

                var target = this.reference.Target;
                // The delegate is rebuilt on every read, so two reads return different but equal
                // delegates; null once the target has been collected.
                return target == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), target, this.method);
            }
        }
    }
}
