using System;
using System.Globalization;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    /// <summary>
    /// Turns a link's address into a Uri to open; anything that is not an absolute address gives null.
    /// </summary>
    public class ConnectionLinkConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Uri.TryCreate(value as string, UriKind.Absolute, out Uri link) ? link : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as Uri)?.ToString();
        }
    }
}
