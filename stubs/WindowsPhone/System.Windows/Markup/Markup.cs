// Stand-in for Silverlight's System.Windows.Markup: ContentPropertyAttribute, XmlLanguage, XamlParseException.
namespace System.Windows.Markup
{
    using System.Collections.Generic;

    /// <summary>Names the property that a XAML element's children go to.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }

    /// <summary>A language tag (the element's Language).</summary>
    public class XmlLanguage
    {
        private static readonly Dictionary<string, XmlLanguage> Languages = new Dictionary<string, XmlLanguage>(StringComparer.OrdinalIgnoreCase);

        private XmlLanguage(string ietfLanguageTag)
        {
            this.IetfLanguageTag = ietfLanguageTag;
        }

        public string IetfLanguageTag { get; }

        public static XmlLanguage GetLanguage(string ietfLanguageTag)
        {
            lock (Languages)
            {
                if (!Languages.TryGetValue(ietfLanguageTag, out var language))
                {
                    language = new XmlLanguage(ietfLanguageTag);
                    Languages[ietfLanguageTag] = language;
                }

                return language;
            }
        }
    }

    /// <summary>A XAML document that cannot be loaded.</summary>
    public class XamlParseException : Exception
    {
        public XamlParseException(string message)
            : base(message)
        {
        }

        public XamlParseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
