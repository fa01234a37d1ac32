// Stand-in for Microsoft.Phone.Tasks.PhotoChooserTask: the host names the picture (PhoneStandIn.ChoosePhoto), or null to cancel.
namespace Microsoft.Phone.Tasks
{
    using System;
    using System.IO;
    using System.Windows;
    using WindowsPhone;

    /// <summary>
    /// Lets the user choose a picture from the phone.
    /// </summary>
    public class PhotoChooserTask
    {
        /// <summary>
        /// Raised on the UI thread when the user has chosen a picture or cancelled.
        /// </summary>
        public event EventHandler<PhotoResult> Completed;

        /// <summary>
        /// Gets or sets a value indicating whether the user may take a new picture with the camera.
        /// </summary>
        public bool ShowCamera { get; set; }

        /// <summary>
        /// Gets or sets the width of the crop frame.
        /// </summary>
        public int PixelWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the crop frame.
        /// </summary>
        public int PixelHeight { get; set; }

        /// <summary>
        /// Shows the chooser: the host is told "PhotoChooserTask", names the picture, and Completed follows on the UI thread.
        /// </summary>
        public void Show()
        {
            PhoneStandIn.TaskShown("PhotoChooserTask");
            string file = PhoneStandIn.ChoosePhoto();

            PhotoResult result;
            if (file == null)
            {
                result = new PhotoResult(TaskResult.Cancel, null, null);
            }
            else if (!File.Exists(file))
            {
                result = new PhotoResult(TaskResult.Cancel, null, new FileNotFoundException("No such picture.", file));
            }
            else
            {
                result = new PhotoResult(TaskResult.OK, Path.GetFullPath(file), null);
            }

            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                var handler = this.Completed;
                if (handler != null)
                {
                    handler(this, result);
                }
            });
        }
    }
}
