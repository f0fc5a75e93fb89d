/*
 * Passes when the value equals TextTobeMatched, ignoring case under the current culture. A null
 * value or an empty target fails.
 */
using System;
using DALSALIN.MAUI.Validations.Core;

namespace DALSALIN.MAUI.Validations.Common;

public class TextMatchRule<T> : ITextMatchRule<T>
{
    public string TextTobeMatched { get; set; }

    public string ValidationMessage { get; set; }

    public bool Check(T value)
    {
        if (value == null || String.IsNullOrEmpty(TextTobeMatched))
        {
            return false;
        }

        string currentValue = value as string;
        // A non-string value becomes null, which Equals reports as no match.
        return TextTobeMatched.Equals(currentValue, StringComparison.CurrentCultureIgnoreCase);
    }
}
