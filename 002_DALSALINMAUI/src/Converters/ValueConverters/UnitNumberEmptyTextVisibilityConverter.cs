/*
 * Converts the bound value to a bool that is true only for a non-empty string.
 */
using System;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    public class UnitNumberEmptyTextVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The as cast turns non-string values into null, so numbers and other objects give
            // false, as an empty string does.
            var unitValue = value as string;
            if (!string.IsNullOrEmpty(unitValue))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
