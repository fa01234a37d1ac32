// Stand-in for System.Windows.Interactivity's TriggerAction: an action that a trigger invokes on its object.
namespace System.Windows.Interactivity
{
    /// <summary>An action that a trigger invokes.</summary>
    public abstract class TriggerAction : DependencyObject
    {
        protected abstract void Invoke(object parameter);
    }

    /// <summary>An action attached to an object of type T.</summary>
    public abstract class TriggerAction<T> : TriggerAction
        where T : DependencyObject
    {
    }
}
