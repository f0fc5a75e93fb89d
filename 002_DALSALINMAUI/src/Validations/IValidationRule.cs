/*
 * A rule tests a value with Check and holds a ValidationMessage.
 */
namespace DALSALIN.MAUI.Validations
{
    public interface IValidationRule<T>
    {
        bool Check(T value);
        string ValidationMessage { get; set; }
    }

}
