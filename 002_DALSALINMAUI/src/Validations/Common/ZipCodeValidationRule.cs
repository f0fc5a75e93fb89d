/*
 * Removes every non-digit from the value and matches the remaining digits against
 * RegexPatternTobeMatched. A null value or an empty pattern fails.
 */
using DALSALIN.MAUI.Validations.Helpers;

namespace DALSALIN.MAUI.Validations.Common;

public class ZipCodeValidationRule<T> : IValidationRule<T>
{
    public string RegexPatternTobeMatched { get; set; }

    public string ValidationMessage { get; set; }

    public bool Check(T value)
    {
        if (value == null || string.IsNullOrEmpty(this.RegexPatternTobeMatched))
        {
            return false;
        }
        // For example, "12345-6789" is checked as "123456789".
        var phoneNumberDigits = RegexPatternChecker.GetDigitsFromString(value as string);
        return RegexPatternChecker.IsMatched(phoneNumberDigits, this.RegexPatternTobeMatched);
    }
}
