/*
 * Shortens display text to a maximum length and appends an ellipsis. Non-string values pass
 * through unchanged.
 */
using System;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    public class TextTruncateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string text)
            {
                // Only a boxed int parameter sets the limit, and anything else, such as a string,
                // uses 36. With the default, a 40-character text becomes its first 36 characters
                // plus "...".
                int length = parameter is int ? (int)parameter : 36;
                if (text.Length > length)
                {
                    return text.Substring(0, length) + "...";
                }
                return text;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
