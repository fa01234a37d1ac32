// Stand-in for Microsoft.Phone.Tasks.PhotoResult: the photo chooser's answer.
namespace Microsoft.Phone.Tasks
{
    using System;
    using System.IO;

    /// <summary>
    /// The result of the photo chooser: how it ended and the picture chosen.
    /// </summary>
    public class PhotoResult : EventArgs
    {
        private Stream chosenPhoto;

        /// <summary>
        /// Initializes a new instance of the <see cref="PhotoResult"/> class.
        /// </summary>
        /// <param name="taskResult">How the chooser ended.</param>
        /// <param name="originalFileName">The full path of the chosen picture, or null.</param>
        /// <param name="error">What went wrong, or null.</param>
        internal PhotoResult(TaskResult taskResult, string originalFileName, Exception error)
        {
            this.TaskResult = taskResult;
            this.OriginalFileName = originalFileName;
            this.Error = error;
        }

        /// <summary>
        /// Gets how the chooser ended.
        /// </summary>
        public TaskResult TaskResult { get; private set; }

        /// <summary>
        /// Gets what went wrong, or null.
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// Gets the full path of the chosen picture.
        /// </summary>
        public string OriginalFileName { get; private set; }

        /// <summary>
        /// Gets the chosen picture's bytes (opened on first use).
        /// </summary>
        public Stream ChosenPhoto
        {
            get
            {
                if (this.chosenPhoto == null && this.OriginalFileName != null)
                {
                    this.chosenPhoto = File.OpenRead(this.OriginalFileName);
                }

                return this.chosenPhoto;
            }
        }
    }
}
