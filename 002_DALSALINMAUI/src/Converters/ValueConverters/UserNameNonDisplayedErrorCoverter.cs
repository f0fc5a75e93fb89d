/*
 * Picks the user name error to show from a bound message list and always skips
 * AtleastSixCharactersHelpString. While the Entry passed as parameter holds fewer characters than
 * UserNameMinimumLength, the range message is skipped as well.
 */
using DALSALIN.MAUI.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    public class UserNameNonDisplayedErrorCoverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var passedValue = value as List<string>;

            // A null Entry or null text makes the lifted comparison false, so only the help string
            // is filtered. A non-list value yields null.
            if ((parameter as Entry)?.Text?.Length < Constants.UserNameMinimumLength)
            {
                return passedValue?.FirstOrDefault(q => q != Constants.AtleastSixCharactersHelpString && q != Constants.UserNameRangeValidationErrorMessage);
            }
            return passedValue?.FirstOrDefault(q => q != Constants.AtleastSixCharactersHelpString);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new Exceptions.ExtendedNotImplementedException(string.Format("ConvertBack method not implmented in class: {0}, targetType is: {1} and parameter is: {2}", nameof(Utilities.Constants.UserNameRangeValidationErrorMessage), targetType, parameter));
        }
    }
}
