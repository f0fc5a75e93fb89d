/*
 * Colors the password range hint from the bound message list and the Entry passed as parameter. It
 * is red while the list holds the range error and the text is below the minimum length, and grey
 * otherwise. Exceptions are logged through App.Telemetry and also give grey.
 */
using System;
using Microsoft.Maui.Graphics;
using DALSALIN.MAUI.Exceptions;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    public class PasswordRangeErrorToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                var passedValue = value as List<string>;
                var entry = parameter as Entry;
                // A null list throws here and is caught below. A null Entry or null text makes the
                // comparison false, which gives grey.
                if (passedValue.Contains(Utilities.Constants.PasswordRangeValidationErrorMessage))
                    return entry?.Text?.Length < Utilities.Constants.PasswordMinimumLength ? (Color)Application.Current.Resources["ErrorRedColor"] : (Color)Application.Current.Resources["GreyTextColor"];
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
