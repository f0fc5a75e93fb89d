namespace DALSALIN.MAUI.Validations.Common;

/// <summary>
/// Passes when the value is there: not null and, as text, not empty or only white space.
/// </summary>
public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
{
    public string ValidationMessage { get; set; }

    public bool Check(T value)
    {
        return value != null && !string.IsNullOrWhiteSpace(value.ToString());
    }
}
