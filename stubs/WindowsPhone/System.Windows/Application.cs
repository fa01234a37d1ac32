// Stand-in for Silverlight's System.Windows.Application: Current, Resources, RootVisual, Host, UnhandledException,
// GetResourceStream and LoadComponent (which builds the element tree of the embedded XAML).
namespace System.Windows
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Windows.Resources;
    using System.Windows.Threading;

    /// <summary>The running application.</summary>
    public class Application
    {
        private static Application current;

        public Application()
        {
            current = this;
            this.Resources = new ResourceDictionary { IsApplicationDictionary = true };
            Dispatcher.UnhandledException += this.OnUnhandledException;
        }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static Application Current => current;

        public ResourceDictionary Resources { get; set; }

        public UIElement RootVisual { get; set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        /// <summary>Gets the objects that live as long as the application (PhoneApplicationService), as App.xaml lists them.</summary>
        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        /// <summary>Gets or sets the names that App.xaml declares.</summary>
        internal Dictionary<string, object> NameScope { get; set; }

        /// <summary>Opens a file of the application by its relative path (an embedded resource, else a file beside the program); null if there is none.</summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            var path = uriResource.OriginalString;
            int marker = path.IndexOf(";component/", StringComparison.OrdinalIgnoreCase);
            if (marker >= 0)
            {
                path = path.Substring(marker + ";component/".Length);
            }

            // The phone's install folder (\Applications\Install\<product id>\Install\) is the app's own folder.
            path = System.Text.RegularExpressions.Regex.Replace(path.Replace('\\', '/'), "^/?Applications/Install/[^/]+/Install/", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            path = path.TrimStart('/');
            var assemblies = new List<Assembly>();
            if (current != null)
            {
                assemblies.Add(current.GetType().Assembly);
            }

            if (Assembly.GetEntryAssembly() != null)
            {
                assemblies.Add(Assembly.GetEntryAssembly());
            }

            foreach (var assembly in assemblies)
            {
                var stream = XamlLoader.OpenResource(assembly, path);
                if (stream != null)
                {
                    return new StreamResourceInfo(stream, null);
                }
            }

            var directories = new List<string> { AppContext.BaseDirectory };
            if (current != null && !string.IsNullOrEmpty(current.GetType().Assembly.Location))
            {
                directories.Add(Path.GetDirectoryName(current.GetType().Assembly.Location));
            }

            foreach (var directory in directories)
            {
                var file = Path.Combine(directory, path.Replace('/', Path.DirectorySeparatorChar));
                if (File.Exists(file))
                {
                    return new StreamResourceInfo(File.OpenRead(file), null);
                }
            }

            return null;
        }

        /// <summary>Builds the element tree of the component's embedded XAML ("/ElroTo;component/View/LoginPage.xaml") into the component.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.LoadComponent(component, resourceLocator);
        }

        private void OnUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(exception, false);
            this.UnhandledException?.Invoke(this, args);
            if (!args.Handled)
            {
                Console.Error.WriteLine("Unhandled exception (the phone would close the app): " + exception);
            }
        }
    }

    /// <summary>The arguments of Application.UnhandledException.</summary>
    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            this.ExceptionObject = ex;
            this.Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }
}
