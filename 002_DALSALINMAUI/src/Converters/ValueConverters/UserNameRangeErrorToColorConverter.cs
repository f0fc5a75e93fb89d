/*
 * Colors the user name range hint from a bound message list and the Entry passed as parameter.
 * ErrorRedColor is returned when the list holds the range or minimum-length message and the text
 * is shorter than UserNameMinimumLength. Every other case gives GreyTextColor, including
 * exceptions, which are logged through App.Telemetry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Graphics;
using DALSALIN.MAUI.Exceptions;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    public class UserNameRangeErrorToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                var passedValue = value as List<string>;
                var entry = parameter as Entry;
                // The list is checked for the user name range message or the minimum-length
                // message the view model's length rule adds. A null list throws and is logged below.
                if (passedValue.Contains(Utilities.Constants.UserNameRangeValidationErrorMessage) ||
                    passedValue.Contains(Utilities.Constants.UserNameMinimumLengthValidationErrorMessage))
                    return entry?.Text?.Length < Utilities.Constants.UserNameMinimumLength ? (Color)Application.Current.Resources["ErrorRedColor"] : (Color)Application.Current.Resources["GreyTextColor"];
            }
            catch (Exception exp)
            {
                App.Telemetry.Error(exp, this.GetType(), nameof(Convert));
            }

            return (Color)Application.Current.Resources["GreyTextColor"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
