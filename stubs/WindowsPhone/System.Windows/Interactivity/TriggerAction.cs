// Stand-in for System.Windows.Interactivity's TriggerAction: an action that a trigger invokes on its object.
namespace System.Windows.Interactivity
{
    /// <summary>An action that a trigger invokes.</summary>
    public abstract class TriggerAction : DependencyObject
    {
        /// <summary>Gets or sets the object the action is attached to.</summary>
        protected DependencyObject AssociatedObjectCore { get; private set; }

        /// <summary>Attaches the action to an object.</summary>
        internal void Attach(DependencyObject associatedObject)
        {
            this.AssociatedObjectCore = associatedObject;
            this.OnAttached();
        }

        /// <summary>Runs the action, as its trigger fires.</summary>
        internal void CallInvoke(object parameter)
        {
            this.Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    /// <summary>An action attached to an object of type T.</summary>
    public abstract class TriggerAction<T> : TriggerAction
        where T : DependencyObject
    {
        protected T AssociatedObject => (T)this.AssociatedObjectCore;
    }
}
