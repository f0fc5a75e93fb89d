/*
 * Chooses the password error to show from a bound list of validation messages, always skipping the
 * three help strings. The Entry passed as parameter decides whether the range message is skipped
 * too.
 */
using System;
using System.Globalization;
using DALSALIN.MAUI.Exceptions;
using System.Collections.Generic;
using System.Linq;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    public class PasswordNonDisplayedErrorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var passedValue = value as List<string>;

            // When the Entry's text is shorter than PasswordMinimumLength, the range message is
            // also dropped. A null Entry or null text makes the lifted comparison false, so only
            // the help strings are skipped.
            if ((parameter as Entry)?.Text?.Length < Constants.PasswordMinimumLength)
            {
                return passedValue?.FirstOrDefault(q => q != Constants.AtleastOneLetterHelpString && q != Constants.AtleastOneNumberHelpString && q != Constants.AtleastEightCharactersHelpString && q != Constants.PasswordRangeValidationErrorMessage);
            }
            return passedValue?.FirstOrDefault(q => q != Constants.AtleastOneLetterHelpString && q != Constants.AtleastOneNumberHelpString && q != Constants.AtleastEightCharactersHelpString);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new ExtendedNotImplementedException(string.Format("ConvertBack method not implmented in class: {0}, targetType is: {1} and parameter is: {2}", nameof(PasswordNonDisplayedErrorConverter), targetType, parameter));
        }
    }
}
