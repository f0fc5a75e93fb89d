/*
 * Passes when the string matches RegexPatternTobeMatched. A null value or an empty pattern fails,
 * unlike the non-empty variant that lets empty input through.
 */
using DALSALIN.MAUI.Validations.Core;
using DALSALIN.MAUI.Validations.Helpers;

namespace DALSALIN.MAUI.Validations.Common;

public class RegexPatternMatchRule<T> : IRegexPatternMatchRule<T>
{
    public string RegexPatternTobeMatched { get; set; }

    public string ValidationMessage { get; set; }

    public bool Check(T value)
    {
        if (value == null || string.IsNullOrEmpty(this.RegexPatternTobeMatched))
        {
            return false;
        }

        return RegexPatternChecker.IsMatched(value as string, this.RegexPatternTobeMatched);
    }
}
