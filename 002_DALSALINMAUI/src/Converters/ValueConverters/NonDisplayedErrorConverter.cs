/*
 * Picks one validation message to show from a bound list of strings, skipping any message equal to
 * the converter parameter. A non-list value or an empty result gives null.
 */
using System;
using System.Globalization;
using DALSALIN.MAUI.Exceptions;
using System.Collections.Generic;
using System.Linq;
namespace DALSALIN.MAUI.Converters.ValueConverters
{
    public class NonDisplayedErrorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var passedValue = value as List<string>;

            if (parameter != null)
            {
                // The parameter is compared in its Convert.ToString form; for example, the list
                // ["A","B"] with parameter "A" yields "B".
                return passedValue?.FirstOrDefault(q => q != System.Convert.ToString(parameter));
            }
            return passedValue?.FirstOrDefault();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new ExtendedNotImplementedException(string.Format("ConvertBack method not implmented in class: {0}, targetType is: {1} and parameter is: {2}", nameof(NonDisplayedErrorConverter), targetType, parameter));
        }
    }
}
