/*
 * Passes when the string has exactly the configured account-number length and holds only the
 * digits 0-9; null fails.
 */
using DALSALIN.MAUI.Validations.Helpers;

namespace DALSALIN.MAUI.Validations.CreateAccount;

public class AccountNumberValidationRule<T> : IValidationRule<T>
{
    public string ValidationMessage { get; set; }

    public bool Check(T value)
    {
        if (value == null)
        {
            return false;
        }

        var val = value as string;
        // The length test runs first, so the regex only runs on strings of the right length.
        return val.Length == Utilities.Constants.AccountNumberLength && RegexPatternChecker.IsMatched(val, "^[0-9]+$");
    }
}
