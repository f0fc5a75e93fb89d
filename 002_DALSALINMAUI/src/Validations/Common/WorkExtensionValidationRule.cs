/*
 * Makes the field optional: null, empty or non-string input passes, and any other string must
 * match RegexPatternTobeMatched.
 */
using DALSALIN.MAUI.Validations.Helpers;

namespace DALSALIN.MAUI.Validations.Common;

public class WorkExtensionValidationRule<T> : IValidationRule<T>
{
    public string RegexPatternTobeMatched { get; set; }

    public string ValidationMessage { get; set; }

    public bool Check(T value)
    {
        var validatableValue = (value as string);
        if (string.IsNullOrEmpty(validatableValue))
        {
            return true;
        }

        // An empty pattern matches every string, so the rule then passes.
        return RegexPatternChecker.IsMatched(validatableValue, this.RegexPatternTobeMatched);
    }
}
