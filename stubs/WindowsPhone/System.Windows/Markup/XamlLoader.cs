// Part of the stand-in for Silverlight's XAML loading (Application.LoadComponent, DataTemplate.LoadContent):
// reads a XAML document into an element tree. Not a Silverlight type.
namespace System.Windows.Markup
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Xml.Linq;

    /// <summary>Builds the element tree of a XAML document.</summary>
    internal sealed class XamlLoader
    {
        private const string PresentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static readonly string[] PlatformNamespaces =
        {
            "System.Windows", "System.Windows.Controls", "System.Windows.Controls.Primitives", "System.Windows.Data",
            "System.Windows.Documents", "System.Windows.Media", "System.Windows.Media.Animation", "System.Windows.Media.Imaging",
            "System.Windows.Shapes", "System.Windows.Input", "System.Windows.Navigation", "System.Windows.Ink",
        };

        private static readonly Dictionary<string, Type> TypeCache = new Dictionary<string, Type>();

        private static readonly Dictionary<Assembly, ResourceDictionary> DefaultStyleCache = new Dictionary<Assembly, ResourceDictionary>();

        private readonly object component;
        private readonly Assembly localAssembly;
        private readonly Dictionary<string, object> names;
        private readonly List<object> scopes;

        private XamlLoader(object component, Assembly localAssembly, Dictionary<string, object> names, IEnumerable<object> scopes)
        {
            this.component = component;
            this.localAssembly = localAssembly;
            this.names = names;
            this.scopes = new List<object>(scopes);
        }

        /// <summary>Loads the XAML named by a component URI ("/ElroTo;component/View/LoginPage.xaml") into the component.</summary>
        internal static void LoadComponent(object component, Uri uri)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            var text = ReadXaml(component.GetType().Assembly, uri);
            if (text == null)
            {
                throw new XamlParseException("No XAML resource for " + uri + " in " + component.GetType().Assembly.GetName().Name);
            }

            var root = XDocument.Parse(text).Root;
            var names = new Dictionary<string, object>();
            var loader = new XamlLoader(component, component.GetType().Assembly, names, new object[0]);
            if (component is FrameworkElement element)
            {
                element.NameScope = names;
            }
            else if (component is Application application)
            {
                application.NameScope = names;
            }

            loader.Fill(component, root);
        }

        /// <summary>Gets the default styles of an assembly's controls by target type (its themes/generic.xaml); none when it has no such file.</summary>
        internal static ResourceDictionary DefaultStyles(Assembly assembly)
        {
            lock (DefaultStyleCache)
            {
                if (!DefaultStyleCache.TryGetValue(assembly, out var styles))
                {
                    styles = new ResourceDictionary();
                    using (var stream = OpenResource(assembly, "themes/generic.xaml"))
                    {
                        if (stream != null)
                        {
                            new XamlLoader(styles, assembly, new Dictionary<string, object>(), new object[0]).Fill(styles, XDocument.Load(stream).Root);
                        }
                    }

                    DefaultStyleCache[assembly] = styles;
                }

                return styles;
            }
        }

        /// <summary>Reads the XAML of a component URI or path from an assembly's embedded resources; null if there is none.</summary>
        internal static string ReadXaml(Assembly preferred, Uri uri)
        {
            string path = uri.OriginalString;
            int query = path.IndexOf('?');
            if (query >= 0)
            {
                path = path.Substring(0, query);
            }

            string assemblyName = null;
            int marker = path.IndexOf(";component/", StringComparison.OrdinalIgnoreCase);
            if (marker >= 0)
            {
                assemblyName = path.Substring(0, marker).TrimStart('/');
                path = path.Substring(marker + ";component/".Length);
            }

            path = path.TrimStart('/');
            // Silverlight looks for a "/Name;component/" path only in the assembly it names. Here,
            // when that assembly has no such embedded resource, the preferred, entry and every
            // other loaded assembly are tried in turn, and the first match wins.
            foreach (var assembly in CandidateAssemblies(preferred, assemblyName))
            {
                var stream = OpenResource(assembly, path);
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }

            return null;
        }

        /// <summary>Opens an embedded resource by its logical name (a component path), or null.</summary>
        internal static Stream OpenResource(Assembly assembly, string path)
        {
            if (assembly.IsDynamic)
            {
                return null;
            }

            path = path.Replace('\\', '/').TrimStart('/');
            var name = assembly.GetManifestResourceNames().FirstOrDefault(n => string.Equals(n.Replace('\\', '/'), path, StringComparison.OrdinalIgnoreCase));
            return name == null ? null : assembly.GetManifestResourceStream(name);
        }

        /// <summary>Finds the class of the page whose XAML has the given path (its x:Class), or null.</summary>
        internal static Type FindPageClass(Uri uri)
        {
            var preferred = Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly();
            var text = ReadXaml(preferred, uri);
            if (text == null)
            {
                return null;
            }

            var className = (string)XDocument.Parse(text).Root.Attribute(XName.Get("Class", XamlNamespace));
            if (className == null)
            {
                return null;
            }

            foreach (var assembly in CandidateAssemblies(preferred, null))
            {
                var type = assembly.GetType(className);
                if (type != null)
                {
                    return type;
                }
            }

            return null;
        }

        /// <summary>Converts a XAML attribute text to a type; false when it does not convert simply.</summary>
        internal static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (target == typeof(string) || target == typeof(object))
                {
                    value = text;
                }
                else if (target.IsEnum)
                {
                    value = Enum.Parse(target, text.Replace('|', ','), true);
                }
                else if (target == typeof(double))
                {
                    value = text == "Auto" ? double.NaN : double.Parse(text, CultureInfo.InvariantCulture);
                }
                else if (target == typeof(bool))
                {
                    value = bool.Parse(text);
                }
                else if (target.IsPrimitive || target == typeof(decimal))
                {
                    value = Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
                }
                else if (target == typeof(Thickness))
                {
                    var n = Numbers(text);
                    value = n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
                }
                else if (target == typeof(CornerRadius))
                {
                    var n = Numbers(text);
                    value = n.Length == 1 ? new CornerRadius(n[0]) : new CornerRadius(n[0], n[1], n[2], n[3]);
                }
                else if (target == typeof(Point))
                {
                    var n = Numbers(text);
                    value = new Point(n[0], n[1]);
                }
                else if (target == typeof(Size))
                {
                    var n = Numbers(text);
                    value = new Size(n[0], n[1]);
                }
                else if (target == typeof(GridLength))
                {
                    value = text == "Auto" ? GridLength.Auto
                        : text.EndsWith("*", StringComparison.Ordinal) ? new GridLength(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star)
                        : new GridLength(double.Parse(text, CultureInfo.InvariantCulture));
                }
                else if (target == typeof(TimeSpan))
                {
                    value = TimeSpan.Parse(text, CultureInfo.InvariantCulture);
                }
                else if (target == typeof(Duration))
                {
                    value = text == "Automatic" ? Duration.Automatic : text == "Forever" ? Duration.Forever : new Duration(TimeSpan.Parse(text, CultureInfo.InvariantCulture));
                }
                else if (target == typeof(KeyTime))
                {
                    value = KeyTime.FromTimeSpan(TimeSpan.Parse(text, CultureInfo.InvariantCulture));
                }
                else if (target == typeof(Uri))
                {
                    value = new Uri(text, UriKind.RelativeOrAbsolute);
                }
                else if (target == typeof(Color))
                {
                    value = ParseColor(text);
                }
                else if (target == typeof(Brush) || target == typeof(SolidColorBrush))
                {
                    value = new SolidColorBrush(ParseColor(text));
                }
                else if (target == typeof(ImageSource) || target == typeof(Media.Imaging.BitmapSource) || target == typeof(Media.Imaging.BitmapImage))
                {
                    value = new Media.Imaging.BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute));
                }
                else if (target == typeof(FontFamily))
                {
                    value = new FontFamily(text);
                }
                else if (target == typeof(PropertyPath))
                {
                    value = new PropertyPath(text);
                }
                else if (target == typeof(XmlLanguage))
                {
                    value = XmlLanguage.GetLanguage(text);
                }
                else
                {
                    // Named values on a "...s" class, as FontWeights.Bold or Colors.White.
                    var holder = target.Assembly.GetType(target.FullName + "s");
                    var property = holder?.GetProperty(text, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                    if (property == null || !target.IsAssignableFrom(property.PropertyType))
                    {
                        return false;
                    }

                    value = property.GetValue(null);
                }

                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (IndexOutOfRangeException)
            {
                return false;
            }
        }

        private static double[] Numbers(string text)
        {
            return text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        private static Color ParseColor(string text)
        {
            text = text.Trim();
            if (text.StartsWith("#", StringComparison.Ordinal))
            {
                var hex = text.Substring(1);
                if (hex.Length == 3 || hex.Length == 4)
                {
                    hex = string.Concat(hex.Select(c => new string(c, 2)));
                }

                if (hex.Length == 6)
                {
                    hex = "FF" + hex;
                }

                uint argb = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
            }

            var property = typeof(Colors).GetProperty(text, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (property == null)
            {
                throw new FormatException("Unknown color " + text);
            }

            return (Color)property.GetValue(null);
        }

        private static IEnumerable<Assembly> CandidateAssemblies(Assembly preferred, string assemblyName)
        {
            var seen = new HashSet<Assembly>();
            var loaded = AppDomain.CurrentDomain.GetAssemblies();
            if (assemblyName != null)
            {
                foreach (var assembly in loaded.Where(a => string.Equals(a.GetName().Name, assemblyName, StringComparison.OrdinalIgnoreCase)))
                {
                    if (seen.Add(assembly))
                    {
                        yield return assembly;
                    }
                }
            }

            if (preferred != null && seen.Add(preferred))
            {
                yield return preferred;
            }

            var entry = Assembly.GetEntryAssembly();
            if (entry != null && seen.Add(entry))
            {
                yield return entry;
            }

            foreach (var assembly in loaded)
            {
                if (seen.Add(assembly))
                {
                    yield return assembly;
                }
            }
        }

        private static bool IsPropertyElement(XElement element)
        {
            return element.Name.LocalName.Contains('.');
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0)
                {
                    return property;
                }
            }

            return null;
        }

        private static EventInfo FindEvent(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var info = t.GetEvent(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    return info;
                }
            }

            return null;
        }

        private static string ContentPropertyOf(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var attribute = t.GetCustomAttribute<ContentPropertyAttribute>(false);
                if (attribute != null)
                {
                    return attribute.Name;
                }
            }

            return null;
        }

        private static void AddToCollection(object collection, object item)
        {
            if (collection is IList list)
            {
                list.Add(item);
                return;
            }

            var add = collection.GetType().GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(item));
            if (add == null)
            {
                throw new XamlParseException("Cannot add " + item?.GetType().Name + " to " + collection.GetType().Name);
            }

            add.Invoke(collection, new[] { item });
        }

        private static bool IsCollection(Type type)
        {
            return type != typeof(string) && (typeof(IList).IsAssignableFrom(type) || (typeof(IEnumerable).IsAssignableFrom(type) && type.GetMethod("Add") != null && !typeof(IDictionary).IsAssignableFrom(type)));
        }

        private Type ResolveType(XName name)
        {
            var ns = name.NamespaceName;
            var local = name.LocalName;
            string key = ns + "|" + local;
            lock (TypeCache)
            {
                if (TypeCache.TryGetValue(key, out var cached) && (cached != null))
                {
                    return cached;
                }
            }

            Type found = null;
            if (ns == PresentationNamespace || ns.Length == 0)
            {
                var platform = typeof(XamlLoader).Assembly;
                foreach (var clrNamespace in PlatformNamespaces)
                {
                    found = platform.GetType(clrNamespace + "." + local);
                    if (found != null)
                    {
                        break;
                    }
                }
            }
            else if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                var clrNamespace = ns.Substring("clr-namespace:".Length);
                int semicolon = clrNamespace.IndexOf(';');
                if (semicolon >= 0)
                {
                    clrNamespace = clrNamespace.Substring(0, semicolon);
                }

                foreach (var assembly in CandidateAssemblies(this.localAssembly, null))
                {
                    found = assembly.GetType(clrNamespace + "." + local);
                    if (found != null)
                    {
                        break;
                    }
                }

                if (found == null)
                {
                    foreach (var reference in this.localAssembly.GetReferencedAssemblies())
                    {
                        try
                        {
                            found = Assembly.Load(reference).GetType(clrNamespace + "." + local);
                        }
                        catch (IOException)
                        {
                        }

                        if (found != null)
                        {
                            break;
                        }
                    }
                }
            }

            if (found != null)
            {
                lock (TypeCache)
                {
                    TypeCache[key] = found;
                }
            }

            return found;
        }

        private Type ResolveTypeOrThrow(XName name)
        {
            var type = this.ResolveType(name);
            if (type == null)
            {
                throw new XamlParseException("Unknown XAML type " + name.LocalName + " (" + name.NamespaceName + ")");
            }

            return type;
        }

        /// <summary>Creates the object of an element, with its attributes and children.</summary>
        private object Create(XElement element)
        {
            if (element.Name.NamespaceName == XamlNamespace)
            {
                switch (element.Name.LocalName)
                {
                    case "String": return element.Value;
                    case "Double": return double.Parse(element.Value, CultureInfo.InvariantCulture);
                    case "Int32": return int.Parse(element.Value, CultureInfo.InvariantCulture);
                    case "Boolean": return bool.Parse(element.Value);
                }
            }

            var type = this.ResolveTypeOrThrow(element.Name);
            if (type.IsEnum || type.IsPrimitive || type == typeof(string))
            {
                TryConvert(element.Value.Trim(), type, out var simple);
                return simple;
            }

            object instance;
            try
            {
                instance = Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                throw new XamlParseException("Creating " + type.FullName + " failed: " + e.InnerException?.Message, e.InnerException);
            }

            if (instance is FrameworkTemplate template)
            {
                var content = element.Elements().FirstOrDefault(e => !IsPropertyElement(e));
                var loader = new XamlLoader(this.component, this.localAssembly, new Dictionary<string, object>(), this.scopes);
                template.Factory = content == null ? (Func<DependencyObject>)null : () => loader.CreateTemplateContent(content);
                return instance;
            }

            this.Fill(instance, element);
            return instance;
        }

        private DependencyObject CreateTemplateContent(XElement content)
        {
            var names = new Dictionary<string, object>();
            var loader = new XamlLoader(this.component, this.localAssembly, names, this.scopes);
            var result = loader.Create(content);
            if (result is FrameworkElement element)
            {
                element.NameScope = names;
            }

            return result as DependencyObject;
        }

        /// <summary>Applies an element's attributes and children to an object.</summary>
        private void Fill(object instance, XElement element)
        {
            this.scopes.Add(instance);
            try
            {
                var name = (string)element.Attribute(XName.Get("Name", XamlNamespace)) ?? (string)element.Attribute("Name");
                if (name != null)
                {
                    this.names[name] = instance;
                    var nameProperty = FindProperty(instance.GetType(), "Name");
                    if (nameProperty != null && nameProperty.CanWrite && nameProperty.PropertyType == typeof(string))
                    {
                        nameProperty.SetValue(instance, name);
                    }
                }

                if (instance is Storyboard storyboard)
                {
                    storyboard.Names = this.names;
                }

                // Resources first, so that the attributes and children can use them.
                foreach (var child in element.Elements().Where(e => IsPropertyElement(e) && e.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal)))
                {
                    this.FillPropertyElement(instance, child);
                }

                foreach (var attribute in element.Attributes())
                {
                    this.ApplyAttribute(instance, element, attribute);
                }

                string contentProperty = ContentPropertyOf(instance.GetType());
                foreach (var node in element.Nodes())
                {
                    if (node is XElement child)
                    {
                        if (IsPropertyElement(child))
                        {
                            if (!child.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal))
                            {
                                this.FillPropertyElement(instance, child);
                            }
                        }
                        else
                        {
                            this.AddContent(instance, contentProperty, child, this.Create(child));
                        }
                    }
                    else if (node is XText text && !string.IsNullOrWhiteSpace(text.Value) && contentProperty != null)
                    {
                        this.SetProperty(instance, contentProperty, text.Value.Trim());
                    }
                }
            }
            finally
            {
                this.scopes.RemoveAt(this.scopes.Count - 1);
            }
        }

        private void AddContent(object instance, string contentProperty, XElement childElement, object child)
        {
            if (instance is IDictionary dictionary)
            {
                dictionary[this.KeyOf(childElement, child)] = child;
                return;
            }

            if (contentProperty == null)
            {
                if (IsCollection(instance.GetType()))
                {
                    AddToCollection(instance, child);
                    return;
                }

                throw new XamlParseException(instance.GetType().Name + " takes no content (" + childElement.Name.LocalName + ")");
            }

            var property = FindProperty(instance.GetType(), contentProperty);
            if (property != null && IsCollection(property.PropertyType) && !(child is string))
            {
                var collection = property.GetValue(instance);
                if (collection == null && property.CanWrite)
                {
                    collection = Activator.CreateInstance(property.PropertyType);
                    property.SetValue(instance, collection);
                }

                if (collection is IDictionary resources)
                {
                    resources[this.KeyOf(childElement, child)] = child;
                }
                else
                {
                    AddToCollection(collection, child);
                }

                return;
            }

            this.SetValue(instance, contentProperty, child);
        }

        private object KeyOf(XElement element, object value)
        {
            var key = (string)element.Attribute(XName.Get("Key", XamlNamespace)) ?? (string)element.Attribute(XName.Get("Name", XamlNamespace));
            if (key != null)
            {
                return key;
            }

            if (value is Style style && style.TargetType != null)
            {
                return style.TargetType;
            }

            // Silverlight's parser rejects a keyless resource that is not an implicit style. Here
            // such an entry is stored under a new random GUID string, so it loads but cannot be
            // found by key.
            return Guid.NewGuid().ToString();
        }

        private void FillPropertyElement(object instance, XElement element)
        {
            var local = element.Name.LocalName;
            int dot = local.IndexOf('.');
            var ownerName = XName.Get(local.Substring(0, dot), element.Name.NamespaceName);
            var propertyName = local.Substring(dot + 1);
            var children = element.Elements().ToList();
            var property = FindProperty(instance.GetType(), propertyName);
            var owner = this.ResolveType(ownerName);
            bool attached = property == null || (owner != null && !owner.IsInstanceOfType(instance) && owner.GetMethod("Get" + propertyName, BindingFlags.Public | BindingFlags.Static) != null);
            if (!attached)
            {
                var current = property.CanRead ? property.GetValue(instance) : null;
                if (current is IDictionary dictionary && !(children.Count == 1 && property.PropertyType.IsAssignableFrom(this.PeekType(children[0]))))
                {
                    foreach (var child in children)
                    {
                        var value = this.Create(child);
                        dictionary[this.KeyOf(child, value)] = value;
                    }

                    return;
                }

                if (current != null && IsCollection(property.PropertyType) && !(children.Count == 1 && property.CanWrite && property.PropertyType.IsAssignableFrom(this.PeekType(children[0]))))
                {
                    foreach (var child in children)
                    {
                        AddToCollection(current, this.Create(child));
                    }

                    return;
                }

                if (children.Count == 0)
                {
                    this.SetProperty(instance, propertyName, element.Value.Trim());
                }
                else
                {
                    this.SetValue(instance, propertyName, this.Create(children[0]));
                }

                return;
            }

            if (owner == null)
            {
                // An attached property element whose owner type cannot be resolved is dropped here
                // with no error. Silverlight's parser raises a XamlParseException for an unknown
                // type.
                return;
            }

            var getter = owner.GetMethod("Get" + propertyName, BindingFlags.Public | BindingFlags.Static);
            if (getter != null && IsCollection(getter.ReturnType))
            {
                var collection = getter.Invoke(null, new[] { instance });
                foreach (var child in children)
                {
                    AddToCollection(collection, this.Create(child));
                }

                return;
            }

            if (children.Count > 0)
            {
                this.SetAttached(owner, propertyName, instance, this.Create(children[0]));
            }
        }

        private Type PeekType(XElement element)
        {
            return this.ResolveType(element.Name) ?? typeof(void);
        }

        private void ApplyAttribute(object instance, XElement element, XAttribute attribute)
        {
            if (attribute.IsNamespaceDeclaration)
            {
                return;
            }

            var ns = attribute.Name.NamespaceName;
            var local = attribute.Name.LocalName;
            // Attributes in any namespace other than the presentation, x: and clr-namespace ones
            // are dropped here, whether or not mc:Ignorable lists their prefix. Silverlight's
            // parser skips only the prefixes that mc:Ignorable lists.
            if (ns == XamlNamespace || (ns.Length > 0 && ns != PresentationNamespace && !ns.StartsWith("clr-namespace:", StringComparison.Ordinal)) || local == "Name")
            {
                // x:Name, x:Key, x:Class and the designer's attributes (d:, mc:) are not properties.
                return;
            }

            int dot = local.IndexOf('.');
            if (dot >= 0)
            {
                var owner = this.ResolveType(XName.Get(local.Substring(0, dot), ns.Length == 0 ? PresentationNamespace : ns));
                if (owner != null)
                {
                    this.SetAttached(owner, local.Substring(dot + 1), instance, this.AttributeValue(instance, attribute.Value, null));
                }

                return;
            }

            var info = FindEvent(instance.GetType(), local);
            if (info != null)
            {
                this.HookEvent(instance, info, attribute.Value);
                return;
            }

            if (FindProperty(instance.GetType(), local)?.PropertyType == typeof(Type))
            {
                // A type by its XAML name (TargetType="controls:MultiplyingTextBlock").
                var parts = attribute.Value.Split(':');
                this.SetValue(instance, local, this.ResolveType(parts.Length == 2 ? element.GetNamespaceOfPrefix(parts[0]) + parts[1] : XName.Get(parts[0], PresentationNamespace)));
                return;
            }

            this.SetProperty(instance, local, attribute.Value);
        }

        private void HookEvent(object instance, EventInfo info, string methodName)
        {
            MethodInfo method = null;
            for (var t = this.component.GetType(); t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == 2);
            }

            if (method == null)
            {
                throw new XamlParseException("No handler " + methodName + " on " + this.component.GetType().Name + " for " + info.Name);
            }

            var handler = Delegate.CreateDelegate(info.EventHandlerType, this.component, method, false);
            if (handler == null)
            {
                throw new XamlParseException("Handler " + methodName + " does not fit event " + info.Name);
            }

            info.AddEventHandler(instance, handler);
        }

        /// <summary>Sets a property from attribute text: markup extensions, or a simple conversion.</summary>
        private void SetProperty(object instance, string propertyName, string text)
        {
            var trimmed = text.Trim();
            if (trimmed.StartsWith("{", StringComparison.Ordinal) && !trimmed.StartsWith("{}", StringComparison.Ordinal))
            {
                var extension = ParseExtension(trimmed);
                if (extension.Item1 == "Binding")
                {
                    this.SetBinding(instance, propertyName, this.MakeBinding(extension.Item2));
                    return;
                }

                this.SetValue(instance, propertyName, this.ExtensionValue(extension));
                return;
            }

            if (trimmed.StartsWith("{}", StringComparison.Ordinal))
            {
                text = trimmed.Substring(2);
            }

            this.SetValue(instance, propertyName, text);
        }

        private object AttributeValue(object instance, string text, Type type)
        {
            var trimmed = text.Trim();
            if (trimmed.StartsWith("{", StringComparison.Ordinal) && !trimmed.StartsWith("{}", StringComparison.Ordinal))
            {
                var extension = ParseExtension(trimmed);
                // A {Binding} in an attached-property attribute yields null here, so the attached
                // property is set to null. Silverlight binds the attached property instead.
                return extension.Item1 == "Binding" ? null : this.ExtensionValue(extension);
            }

            return text;
        }

        /// <summary>Sets a property to a value (converting text to the property's type); properties that are not there, or values that do not convert, are left alone.</summary>
        private void SetValue(object instance, string propertyName, object value)
        {
            var property = FindProperty(instance.GetType(), propertyName);
            if (property != null && property.CanWrite)
            {
                if (value is string text && property.PropertyType != typeof(string) && property.PropertyType != typeof(object))
                {
                    if (!TryConvert(text, property.PropertyType, out value))
                    {
                        // Silverlight's parser raises a XamlParseException for an attribute that
                        // names no property, or whose text cannot be converted. Here both cases
                        // are skipped silently: a missing property falls through to the
                        // dependency-property lookup, and a failed conversion returns at once.
                        return;
                    }
                }

                if (value != null && !(Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType).IsInstanceOfType(value))
                {
                    value = DependencyProperty.Coerce(property.PropertyType, value);
                    if (!(Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType).IsInstanceOfType(value))
                    {
                        return;
                    }
                }

                try
                {
                    property.SetValue(instance, value);
                }
                catch (TargetInvocationException e)
                {
                    throw new XamlParseException("Setting " + instance.GetType().Name + "." + propertyName + " failed: " + e.InnerException?.Message, e.InnerException);
                }

                return;
            }

            if (instance is DependencyObject target)
            {
                var dp = DependencyProperty.Find(instance.GetType(), propertyName);
                if (dp != null)
                {
                    target.SetValue(dp, value);
                }
            }
        }

        private void SetAttached(Type owner, string propertyName, object instance, object value)
        {
            var setter = owner.GetMethod("Set" + propertyName, BindingFlags.Public | BindingFlags.Static);
            if (setter != null && setter.GetParameters().Length == 2 && setter.GetParameters()[0].ParameterType.IsInstanceOfType(instance))
            {
                var type = setter.GetParameters()[1].ParameterType;
                if (value is string text && type != typeof(string) && type != typeof(object) && !TryConvert(text, type, out value))
                {
                    return;
                }

                setter.Invoke(null, new[] { instance, value });
                return;
            }

            var dp = DependencyProperty.Find(owner, propertyName);
            if (dp != null && instance is DependencyObject target)
            {
                target.SetValue(dp, value);
            }
        }

        private void SetBinding(object instance, string propertyName, Binding binding)
        {
            var target = instance as FrameworkElement;
            if (target == null)
            {
                return;
            }

            // Silverlight can only bind a dependency property. Here a plain writable CLR property
            // is given a registered shadow dependency property, so a {Binding} on it still pushes
            // values into the CLR setter.
            var dp = DependencyProperty.Find(instance.GetType(), propertyName) ?? ShadowProperty(instance.GetType(), propertyName);
            if (dp != null)
            {
                target.SetBinding(dp, binding);
            }
        }

        /// <summary>A dependency property standing for a plain CLR property, so that a binding can set it.</summary>
        private static DependencyProperty ShadowProperty(Type type, string propertyName)
        {
            var property = FindProperty(type, propertyName);
            if (property == null || !property.CanWrite)
            {
                return null;
            }

            lock (TypeCache)
            {
                var key = "shadow|" + type.FullName + "|" + propertyName;
                if (!ShadowCache.TryGetValue(key, out var dp))
                {
                    dp = DependencyProperty.Register(propertyName, property.PropertyType, type, new PropertyMetadata(null, (d, e) =>
                    {
                        var value = e.NewValue;
                        if (value == null && property.PropertyType.IsValueType)
                        {
                            return;
                        }

                        property.SetValue(d, DependencyProperty.Coerce(property.PropertyType, value));
                    }));
                    ShadowCache[key] = dp;
                }

                return dp;
            }
        }

        private static readonly Dictionary<string, DependencyProperty> ShadowCache = new Dictionary<string, DependencyProperty>();

        private Binding MakeBinding(Dictionary<string, string> arguments)
        {
            var binding = new Binding();
            foreach (var pair in arguments)
            {
                // Binding arguments other than the cases below, such as RelativeSource,
                // ValidatesOnExceptions or NotifyOnValidationError, are ignored here.
                // Silverlight's Binding extension applies them.
                switch (pair.Key)
                {
                    case "":
                    case "Path":
                        binding.Path = new PropertyPath(pair.Value);
                        break;
                    case "Mode":
                        binding.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), pair.Value);
                        break;
                    case "Converter":
                        binding.Converter = this.ExtensionValue(ParseExtension(pair.Value)) as IValueConverter;
                        break;
                    case "ConverterParameter":
                        binding.ConverterParameter = pair.Value.StartsWith("{", StringComparison.Ordinal) ? this.ExtensionValue(ParseExtension(pair.Value)) : pair.Value;
                        break;
                    case "ElementName":
                        binding.ElementName = pair.Value;
                        break;
                    case "Source":
                        binding.Source = pair.Value.StartsWith("{", StringComparison.Ordinal) ? this.ExtensionValue(ParseExtension(pair.Value)) : pair.Value;
                        break;
                    case "FallbackValue":
                        binding.FallbackValue = pair.Value;
                        break;
                    case "TargetNullValue":
                        binding.TargetNullValue = pair.Value;
                        break;
                    case "StringFormat":
                        binding.StringFormat = pair.Value;
                        break;
                    case "UpdateSourceTrigger":
                        binding.UpdateSourceTrigger = (UpdateSourceTrigger)Enum.Parse(typeof(UpdateSourceTrigger), pair.Value);
                        break;
                }
            }

            return binding;
        }

        private object ExtensionValue(Tuple<string, Dictionary<string, string>> extension)
        {
            var name = extension.Item1;
            int colon = name.IndexOf(':');
            if (colon >= 0)
            {
                name = name.Substring(colon + 1);
            }

            extension.Item2.TryGetValue(string.Empty, out var argument);
            switch (name)
            {
                case "StaticResource":
                    return this.FindResource(argument);
                case "Null":
                    return null;
                // Silverlight turns these into bindings to the templated parent or a relative
                // source. Here the extension gives null, and SetValue writes that null into the
                // target property.
                default:
                    // TemplateBinding, RelativeSource and the like: inert.
                    return null;
            }
        }

        /// <summary>Finds a resource: in the elements being loaded (innermost first), then the application's.</summary>
        private object FindResource(string key)
        {
            for (int i = this.scopes.Count - 1; i >= 0; i--)
            {
                var scope = this.scopes[i];
                ResourceDictionary dictionary = scope as ResourceDictionary;
                if (scope is FrameworkElement element && element.HasResources)
                {
                    dictionary = element.Resources;
                }
                else if (scope is Application application)
                {
                    dictionary = application.Resources;
                }

                if (dictionary != null && dictionary.Contains(key))
                {
                    return dictionary[key];
                }
            }

            var app = Application.Current;
            if (app != null && app.Resources.Contains(key))
            {
                return app.Resources[key];
            }

            // Theme keys come from PhoneTheme's fixed values, not from the phone's current theme
            // and accent. For example, PhoneAccentBrush is always a white brush here.
            return PhoneTheme.Find(key);
        }

        /// <summary>Splits "{Name a, K=v, K2={Inner x}}" into its name and arguments ("" for the positional one).</summary>
        private static Tuple<string, Dictionary<string, string>> ParseExtension(string text)
        {
            text = text.Trim();
            var body = text.Substring(1, text.Length - 2).Trim();
            int space = body.IndexOfAny(new[] { ' ', ',' });
            var name = space < 0 ? body : body.Substring(0, space);
            var rest = space < 0 ? string.Empty : body.Substring(space + 1);
            var arguments = new Dictionary<string, string>();
            var parts = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i < rest.Length; i++)
            {
                if (rest[i] == '{')
                {
                    depth++;
                }
                else if (rest[i] == '}')
                {
                    depth--;
                }
                else if (rest[i] == ',' && depth == 0)
                {
                    parts.Add(rest.Substring(start, i - start));
                    start = i + 1;
                }
            }

            parts.Add(rest.Substring(start));
            foreach (var part in parts.Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                int equals = part.IndexOf('=');
                int brace = part.IndexOf('{');
                if (equals > 0 && (brace < 0 || equals < brace))
                {
                    arguments[part.Substring(0, equals).Trim()] = part.Substring(equals + 1).Trim().Trim('\'');
                }
                else
                {
                    arguments[string.Empty] = part.Trim('\'');
                }
            }

            return Tuple.Create(name, arguments);
        }
    }
}
