using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Cyvotra.Common
{
    /// <summary>
    /// Fills the application's product id into resource strings that name installed files
    /// (such as \Applications\Install\{0}\Install\Sounds\...).
    /// </summary>
    public static class StringResourceHelper
    {
        /// <summary>
        /// The product id used when the application manifest cannot be read.
        /// </summary>
        private const string DefaultProductId = "{00000000-0000-0000-0000-000000000000}";

        /// <summary>
        /// The application manifest, read from the current directory (as ApplicationVersion reads it) or beside the application.
        /// </summary>
        private const string ManifestFileName = "WMAppManifest.xml";

        /// <summary>
        /// Read at most once, on first use of ProductId. Lazy's default mode lets only one thread
        /// run ReadProductId.
        /// </summary>
        private static readonly Lazy<string> productId = new Lazy<string>(ReadProductId);

        /// <summary>
        /// Gets the application's product id, as WMAppManifest.xml gives it (the App element's ProductID).
        /// </summary>
        public static string ProductId
        {
            get { return productId.Value; }
        }

        /// <summary>
        /// Fills the product id into a resource string in place of {0}.
        /// </summary>
        /// <param name="resource">The resource string.</param>
        /// <returns>The string with the product id.</returns>
        public static string NormalizeStringResource(string resource)
        {
            // Strings without {0} are returned unchanged, so they need no brace escaping.
            if (string.IsNullOrEmpty(resource) || !resource.Contains("{0}"))
            {
                return resource;
            }

            // Any other placeholder, such as {1}, or a lone brace throws FormatException here.
            // Literal braces must be doubled.
            return string.Format(CultureInfo.InvariantCulture, resource, ProductId);
        }

        private static string ReadProductId()
        {
            try
            {
                // A relative name resolves against the current directory, which is tried first;
                // the application's base directory is the fallback.
                var path = File.Exists(ManifestFileName) ? ManifestFileName : Path.Combine(AppContext.BaseDirectory, ManifestFileName);
                if (File.Exists(path))
                {
                    // Matched by local name, so the manifest's XML namespace does not matter. Only
                    // direct children of the root are searched.
                    var app = XDocument.Load(path).Root.Elements().FirstOrDefault(element => element.Name.LocalName == "App");
                    var attribute = app == null ? null : app.Attribute("ProductID");
                    if (attribute != null && !string.IsNullOrEmpty(attribute.Value))
                    {
                        return attribute.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing file, bad XML or a missing root element all end here, and the default
                // id is used.
                ExceptionLogger.Instance.LogExceptionThatMustNotCrash(ex);
            }

            return DefaultProductId;
        }
    }
}
