/*
 * Checks a string against a regular expression but treats empty input as valid, which keeps the
 * field optional.
 */
using DALSALIN.MAUI.Validations.Core;
using DALSALIN.MAUI.Validations.Helpers;

namespace DALSALIN.MAUI.Validations.Common;

public class NonEmptyRegexPatterMatchRule<T> : IRegexPatternMatchRule<T>
{
    public string RegexPatternTobeMatched { get; set; }

    public string ValidationMessage { get; set; }

    public bool Check(T value)
    {
        // A null, empty or non-string value, or a missing pattern, passes without any matching.
        if (String.IsNullOrEmpty(value as string) || String.IsNullOrEmpty(RegexPatternTobeMatched))
        {
            return true;
        }
        return RegexPatternChecker.IsMatched(value as string, this.RegexPatternTobeMatched);
    }
}
