/*
 * Passes when the value, read as a string, has at least MinimumLength characters; null fails.
 */
using DALSALIN.MAUI.Validations.Core;

namespace DALSALIN.MAUI.Validations.Common;

public class MinimumLengthValidationRule<T> : IMinimumLengthValidationRule<T>
{
    public int MinimumLength { get; set; }

    public string ValidationMessage { get; set; }

    public bool Check(T value)
    {
        if (value == null)
        {
            return false;
        }

        // A non-string value gives a null length, and comparing null with a number yields false.
        return (value as string)?.Length >= this.MinimumLength;
    }
}
