/*
 * Wraps a bindable value together with a list of rules. Validate runs every rule against the
 * current Value, gathers the messages of the rules that fail into Errors, and sets IsValid.
 * Setting Value does not run validation, so callers must call Validate after a change. Every
 * property setter goes through the base class's SetProperty.
 */
using DALSALIN.MAUI.Exceptions;

namespace DALSALIN.MAUI.Validations;



public class ValidatableObject<T> : ExtendedBindableObject
{
    /// <summary>
    /// Null until Validate first runs.
    /// </summary>
    private bool? isValid;
    private List<string> errorsList = new List<string>();
    private T validatableValue;

    public ValidatableObject()
    {
        this.Errors = new List<string>();
        this.Validations = new List<IValidationRule<T>>();
    }

    public T Value
    {
        get { return validatableValue; }
        set
        {
            SetProperty(ref validatableValue, value);
        }
    }

    public IList<IValidationRule<T>> Validations { get; set; }

    public bool? IsValid
    {
        get { return isValid; }
        set { SetProperty(ref isValid, value); }
    }

    public List<string> Errors
    {
        get { return errorsList; }
        set { SetProperty(ref errorsList, value); }
    }

    public virtual bool Validate()
    {
        this.Errors.Clear();

        if (this.Validations == null)
        {
            new ExtendedArgumentException($"No validation rules are set for property: {this.Value}, so can't be validated");
        }

        // Failing messages keep the rules' order, and two failing rules with the same message add
        // it twice.
        var errors = this.Validations.Where(v => !v.Check(this.Value)).Select(v => v.ValidationMessage);
        this.Errors = errors.ToList();
        // True only when no rule failed, which includes an empty rule list.
        this.IsValid = !this.Errors.Any();

        return this.IsValid.HasValue && this.isValid.Value;
    }
}
