using System;
using System.Globalization;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    /// <summary>
    /// Writes a date and time out in words for a screen reader, e.g. "Monday, March 3, 2025 at 4:05 PM".
    /// </summary>
    public class AccessibilityDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime dateTime || (value is string text && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime)))
            {
                return dateTime.ToString("dddd, MMMM d, yyyy 'at' h:mm tt", CultureInfo.InvariantCulture);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
