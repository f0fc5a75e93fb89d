using System;
using System.Collections.Generic;
using System.Globalization;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    /// <summary>
    /// Red while there is an error message (a non-empty string or list of messages), grey otherwise.
    /// </summary>
    public class ErrorMessagePresenceToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool hasError = value is string message ? !string.IsNullOrEmpty(message) : value is ICollection<string> messages && messages.Count > 0;
            return (Color)Application.Current.Resources[hasError ? "ErrorRedColor" : "GreyTextColor"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
