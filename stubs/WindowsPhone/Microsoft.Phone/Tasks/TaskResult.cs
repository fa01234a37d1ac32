// Stand-in for Microsoft.Phone.Tasks.TaskResult: how a chooser ended.
namespace Microsoft.Phone.Tasks
{
    /// <summary>
    /// How a chooser ended.
    /// </summary>
    public enum TaskResult
    {
        /// <summary>The user chose something.</summary>
        OK = 1,

        /// <summary>The user cancelled.</summary>
        Cancel = 2,
    }
}
