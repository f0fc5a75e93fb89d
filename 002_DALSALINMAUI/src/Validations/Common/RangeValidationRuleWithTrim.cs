/*
 * Works like the length range check, but it trims surrounding whitespace first, so "  ab  " counts
 * as 2 characters; null fails.
 */
using System;

namespace DALSALIN.MAUI.Validations.Common;

public class RangeValidationRuleWithTrim<T> : IRangeValidationRule<T>
{
    public int MinimumLength { get; set; }

    public int MaxLength { get; set; }

    public string ValidationMessage { get; set; }

    public bool Check(T value)
    {
        if (value == null)
        {
            return false;
        }

        var val = (value as string)?.Trim();
        // Both bounds are inclusive.
        return val.Length >= MinimumLength && val.Length <= MaxLength;
    }
}
