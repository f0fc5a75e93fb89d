using System;
using System.Globalization;
using System.Linq;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    /// <summary>
    /// True when the text holds a full phone number (ten digits, formatting aside).
    /// </summary>
    public class BooleanPhoneNumberCheck : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string number && number.Count(char.IsDigit) == 10;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
