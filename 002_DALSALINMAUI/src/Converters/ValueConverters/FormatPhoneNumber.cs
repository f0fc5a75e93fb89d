using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    /// <summary>
    /// Shows ten digits as a phone number, e.g. "5551234567" gives "(555) 123-4567"; other text is
    /// shown unchanged.
    /// </summary>
    public class FormatPhoneNumber : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string number ? Regex.Replace(number, @"^(\d{3})(\d{3})(\d{4})$", "($1) $2-$3") : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string number ? Regex.Replace(number, @"\D", string.Empty) : value;
        }
    }
}
