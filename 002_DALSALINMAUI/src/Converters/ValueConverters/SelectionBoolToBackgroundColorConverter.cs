/*
 * Turns a selection flag into a background color: white when false and RGB 211,211,211 when true.
 */
using System;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    public class SelectionBoolToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws on a null or non-bool value.
            return (bool)value == false ?
                Colors.White :
                Color.FromRgb(211, 211, 211);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
