using System.Globalization;

namespace DALSALIN.MAUI.Extensions
{
    /// <summary>
    /// Date text in a given culture (the current one when none is named), and display in Pacific
    /// time, the utility's time zone.
    /// </summary>
    public static class DateTimeExtensions
    {
        private static readonly TimeZoneInfo PacificTimeZone = TimeZoneInfo.FindSystemTimeZoneById("America/Los_Angeles");

        /// <summary>
        /// Without a format the culture's general date and time pattern is used, which
        /// ConvertToDateTimeWithCulture reads back.
        /// </summary>
        public static string ConvertToStringWithCulture(this DateTime dateTime, string format = null, string culture = null)
        {
            return dateTime.ToString(format, GetCulture(culture));
        }

        /// <summary>
        /// Without a format any date text the culture understands is read; with one, the text
        /// must match it exactly.
        /// </summary>
        public static DateTime ConvertToDateTimeWithCulture(this string dateTime, string format = null, string culture = null)
        {
            return format == null
                ? DateTime.Parse(dateTime, GetCulture(culture))
                : DateTime.ParseExact(dateTime, format, GetCulture(culture));
        }

        /// <summary>
        /// The time in Pacific time as "MM/dd h:mm tt", the form the outage details show.
        /// </summary>
        public static string DateTimeToPSTConvertion(this DateTime dateTime)
        {
            return dateTime.DateTimeToPSTConvertionForAccessibility().ToString("MM/dd h:mm tt");
        }

        /// <summary>
        /// The same moment in Pacific time. A time of unspecified kind is taken as local time.
        /// </summary>
        public static DateTime DateTimeToPSTConvertionForAccessibility(this DateTime dateTime)
        {
            return TimeZoneInfo.ConvertTime(dateTime, PacificTimeZone);
        }

        private static CultureInfo GetCulture(string culture)
        {
            return culture == null ? CultureInfo.CurrentCulture : new CultureInfo(culture);
        }
    }
}
