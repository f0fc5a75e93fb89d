namespace DALSALIN.MAUI.Validations.Common;

public class ConfirmEmailValidationRule<T> : IValidationRule<T>
{
    public string ReferenceFieldValue { get; set; }

    public string ValidationMessage { get; set; }

    public bool Check(T value)
    {
        if (value == null)
        {
            return false;
        }

        // A non-string value becomes null and matches only a null reference.
        return (value as string)?.Trim()?.ToLower() == this.ReferenceFieldValue?.Trim()?.ToLower();
    }
}
