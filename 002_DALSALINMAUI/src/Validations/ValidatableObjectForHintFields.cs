namespace DALSALIN.MAUI.Validations;

/// <summary>
/// Hint messages are shown in the entry's hint area rather than as errors, so they are filtered out
/// when deciding whether the error label should appear.
/// </summary>
public class ValidatableObjectForHintFields<T> : ValidatableObject<T>
{
    private bool canShowHiddenErrorMessage;

    private List<string> HintMesages = new List<string>();
    // hint messages are the values that are assigned to the hint area of the entry field.
    // Custom validation shows the hint value, but doesn't show it as an error message.
    // So mapping the hint values to this entity, so that they can be hidden from showing in the validation message labels.
    public ValidatableObjectForHintFields(List<string> hintMessages)
    {
        this.HintMesages = hintMessages;
    }

    public bool CanShowHiddenErrorMessage
    {
        get { return canShowHiddenErrorMessage; }
        set { SetProperty(ref canShowHiddenErrorMessage, value); }
    }

    public override bool Validate()
    {
        bool isValid = base.Validate();
        // True only when validation failed and at least one error is not a hint. A failure made up
        // only of hint messages keeps the label hidden.
        this.CanShowHiddenErrorMessage = !isValid && Errors.Any(q => !this.HintMesages.Contains(q));
        return isValid;
    }
}
