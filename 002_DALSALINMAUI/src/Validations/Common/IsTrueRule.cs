/*
 * Passes exactly when the boolean it is given is true.
 */
namespace DALSALIN.MAUI.Validations.Common;

public class IsTrueRule<T> : IValidationRule<bool>
{
    public string ValidationMessage { get; set; }

    public bool Check(bool value)
    {
        return value;
    }
}
