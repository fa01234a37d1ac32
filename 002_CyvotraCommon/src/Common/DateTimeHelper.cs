namespace Cyvotra.Common
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Helper class pertaining to date time conversion accross the application.
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// Gets the default 0 (Zero) value for the UnixTimestamp.
        /// </summary>
        public static DateTime UnixTimestampMinValue => new DateTime(1970, 1, 1, 0, 0, 0, 0);

        /// <summary>
        /// UTCs the date time to timestamp.
        /// </summary>
        /// <param name="utcDateTime">The utc date time.</param>
        /// <returns>Timestamp</returns>
        public static string UTCDateTimeToTimestamp(DateTime? utcDateTime)
        {
            return GetTimestamp(utcDateTime, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// UTCs the date time to timestamp.
        /// </summary>
        /// <param name="utcDateTime">The utc date time.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Timestamp</returns>
        public static string UTCDateTimeToTimestamp(DateTime? utcDateTime, CultureInfo culture)
        {
            return GetTimestamp(utcDateTime, culture);
        }

        /// <summary>
        /// Converts a DateTime object to a UNIX timestamp.
        /// </summary>
        /// <param name="dateTime">DateTime.</param>
        /// <returns>Returns a uint containing the UNIX timestamp.</returns>
        public static uint DateTimeToUnixTimestamp(DateTime dateTime)
        {
            // Pass UTC, because the subtraction ignores Kind. Fractions are floored, so 1.9
            // seconds past the epoch gives 1 and one day gives 86400. The result fits uint up to
            // about 136 years after the epoch.
            return (uint)(Math.Floor((dateTime - UnixTimestampMinValue).TotalSeconds));
        }

        /// <summary>
        /// Converts a UNIX timestamp to a DateTime object.
        /// </summary>
        /// <param name="unixTimestamp"> Unix timestamp integer value.</param>
        /// <returns>Returns a DateTime containing the object.</returns>
        public static DateTime UnixTimestampToDateTime(this uint unixTimestamp)
        {
            // The result has Kind Unspecified even though the seconds count from UTC.
            return UnixTimestampMinValue.AddSeconds(unixTimestamp);
        }

        /// <summary>
        /// Converts a date in yyyyMMdd tokenized format to a DateTime object.
        /// </summary>
        /// <param name="yyyyMMdd">Converts Year period in yyyyMMDD tokenized format to DateTime object.</param>
        /// <returns>Returns a DateTime containing the object.</returns>
        public static DateTime FormattedUintToDateTime(this uint yyyyMMdd)
        {
            // 0 means no date and maps to DateTime.MinValue. Otherwise the decimal digits must be
            // exactly eight and form a valid year, month and day, or ParseExact throws
            // FormatException.
            if (yyyyMMdd == 0)
            {
                return DateTime.MinValue;
            }
            else
            {
                DateTime timestamp = DateTime.ParseExact(yyyyMMdd.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
                return timestamp;
            }
        }

        /// <summary>
        /// Null gives an empty string. Today gives 24-hour H:mm, yesterday gives the abbreviated
        /// day name, and anything else gives the short date without its year. ToLocalTime treats
        /// Unspecified as UTC and leaves Local untouched.
        /// </summary>
        private static string GetTimestamp(DateTime? utcDateTime, CultureInfo culture)
        {
            if (!utcDateTime.HasValue)
            {
                return string.Empty;
            }

            var localTimestamp = utcDateTime.Value.ToLocalTime();

            if (localTimestamp.Date == DateTime.Now.Date)
            {
                return localTimestamp.ToString("H:mm", culture);
            }

            var nextDayTimestamp = localTimestamp.Add(TimeSpan.FromDays(1));
            if (nextDayTimestamp.Date == DateTime.Now.Date)
            {
                var lastDayTimestamp = localTimestamp.ToString("ddd", culture);
                return lastDayTimestamp;
            }

            // Expected localized full dates
            // en-US, en-GB
            // fi-FI
            var dateTimestamp = localTimestamp.ToString(GetCustomLocalizedShortDateFormatString(culture), culture);
            return dateTimestamp;
        }

        /// <summary>
        /// Strips the year and the separator next to it from the culture's short date. For example,
        /// M/d/yyyy becomes M/d and d.M.yyyy becomes d.M. A pattern with neither separator-year nor
        /// year-separator comes back whole.
        /// </summary>
        private static string GetCustomLocalizedShortDateFormatString(CultureInfo culture)
        {
            // Expected separators . - or /
            // and yy or yyyy
            // with combination

            string separator;
            // Dot wins over dash, and dash over slash. A pattern with none of them is treated as
            // slash.
            if (culture.DateTimeFormat.ShortDatePattern.Contains("."))
            {
                separator = ".";
            }
            else if (culture.DateTimeFormat.ShortDatePattern.Contains("-"))
            {
                separator = "-";
            }
            else
            {
                separator = "/";
            }

            string year = culture.DateTimeFormat.ShortDatePattern.Contains("yyyy") ? "yyyy" : "yy";

            string formattedShortDate = culture.DateTimeFormat.ShortDatePattern;

            if (culture.DateTimeFormat.ShortDatePattern.Contains(separator + year))
            {
                formattedShortDate = culture.DateTimeFormat.ShortDatePattern.Replace(separator + year, string.Empty);
            }
            else if (culture.DateTimeFormat.ShortDatePattern.Contains(year + separator))
            {
                formattedShortDate = formattedShortDate.Replace(year + separator, string.Empty);
            }

            return formattedShortDate;
        }
    }
}
