using System;
using System.Collections;
using System.Globalization;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    /// <summary>
    /// Reads the entry that the converter parameter names from a bound dictionary; null when absent.
    /// </summary>
    public class ObjectDictionaryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IDictionary dictionary && parameter != null && dictionary.Contains(parameter) ? dictionary[parameter] : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
