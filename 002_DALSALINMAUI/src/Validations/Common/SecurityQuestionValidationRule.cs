namespace DALSALIN.MAUI.Validations.Common;

/// <summary>
/// Fails when the value equals an entry of ValidatableQuestions and passes otherwise; null fails.
/// </summary>
public class SecurityQuestionValidationRule<T> : IValidationRule<T>
{
    /// <summary>
    /// Looked up with the list's default string equality, which is exact and case-sensitive.
    /// </summary>
    public List<string> ValidatableQuestions;
    public string ReferenceFieldOneValue { get; set; }
    public string ReferenceFieldTwoValue { get; set; }
    public string ReferenceFieldThreeValue { get; set; }
    public string ReferenceFieldFourValue { get; set; }
    public string ValidationMessage { get; set; }

    public bool Check(T value)
    {
        if (value == null)
        {
            return false;
        }

        // An empty string skips the lookup and passes.
        if (value != null && !String.IsNullOrEmpty(value as string) && ValidatableQuestions.Contains(value as string))
        {
            return false;
        }

        return true;
    }
}
