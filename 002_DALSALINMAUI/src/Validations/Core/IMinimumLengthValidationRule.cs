/*
 * Validation rule that also carries a settable minimum length to check against.
 */
namespace DALSALIN.MAUI.Validations.Core
{
    /// <summary>
    /// IMinimumLengthValidationRule
    /// </summary>
    public interface IMinimumLengthValidationRule<T> : IValidationRule<T>
    {
        int MinimumLength { get; set; }
    }

}
