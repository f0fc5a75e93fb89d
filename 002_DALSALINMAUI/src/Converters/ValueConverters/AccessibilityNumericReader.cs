using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    /// <summary>
    /// Spaces out the digits of a number, so a screen reader reads "1234" as "1 2 3 4" and not as
    /// one thousand two hundred thirty-four.
    /// </summary>
    public class AccessibilityNumericReader : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string text ? Regex.Replace(text, @"(?<=\d)(?=\d)", " ") : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
