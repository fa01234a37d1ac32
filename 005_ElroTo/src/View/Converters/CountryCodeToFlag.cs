/*
 * Binding converters for country data. One prefixes a dialling code with a plus sign. The other
 * maps a country code to the path of a bundled flag image, checking that the image exists as an
 * application resource and falling back to a default flag when the code is missing or has no
 * image.
 */
namespace Cyvotra.View.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class AddPlusToDiallingPrefix : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Cyvotra.Common.VerifyArgument.IsNotNull(value);
            string diallingCode = value.ToString();
            // Example: a bound value of 44 becomes "+44".
            return string.Format("+{0}", diallingCode);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class CountryCodeToFlag : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string countryCode = null;

            if (value != null)
            {
                countryCode = value.ToString();
            }

            // Example: "fr" gives /Images/flags/fr.png if that resource exists. A null, empty or
            // unknown code gives the default flag path.
            if (string.IsNullOrEmpty(countryCode) || !FileExist(string.Format("Images/flags/{0}.png", countryCode)))
            {
                countryCode = "_country"; //Default Flag
            }

            var flagImagePath = string.Format("/Images/flags/{0}.png", countryCode);

            return flagImagePath;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private bool FileExist(string fileRelativePath)
        {
            // A missing resource makes GetResourceStream return null rather than throw.
            return Application.GetResourceStream(new Uri(fileRelativePath, UriKind.Relative)) != null;
        }
    }
}
