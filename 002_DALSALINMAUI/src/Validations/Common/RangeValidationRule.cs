/*
 * Passes when the string length lies between MinimumLength and MaxLength inclusive; null fails.
 */
namespace DALSALIN.MAUI.Validations.Common;

public class RangeValidationRule<T> : IRangeValidationRule<T>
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

        var val = (value as string);
        // With bounds 2 and 5, "abc" passes and "abcdef" fails.
        return val.Length >= this.MinimumLength && val.Length <= this.MaxLength;
    }
}
