/*
 * Passes when the value, read as a string, equals ReferenceFieldValue exactly, with case and
 * spaces counted; null fails.
 */
namespace DALSALIN.MAUI.Validations.CreateAccount;

public class ConfirmFieldValidationRule<T> : IValidationRule<T>
{
    public string ReferenceFieldValue { get; set; }

    public string ValidationMessage { get; set; }

    public bool Check(T value)
    {
        if (value == null)
        {
            return false;
        }

        return (value as string) == this.ReferenceFieldValue;
    }
}
