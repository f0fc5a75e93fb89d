using DALSALIN.MAUI.Validations.Helpers;

namespace DALSALIN.MAUI.Validations.CreateAccount;

// (firstName, LastName) -> rules for numbers is violated, so use this rule instead for it.
public class NameAsPerBillValidationRule<T> : IValidationRule<T>
{
    public string ValidationMessage { get; set; }

    /// <summary>
    /// Rejects any value containing a digit. Letters, spaces and punctuation are accepted, for
    /// example "O'Neil-Smith" passes and "Ann2" fails.
    /// </summary>
    public bool Check(T value)
    {

        if (value == null)
        {
            // to make fields required.
            return false;
        }

        // ^\D+$ - This will ensure that string, shouldn't contain any 
        // numbers, but alphabets and special characters are allowed.
        return RegexPatternChecker.IsMatched(value as string, "^\\D+$");
    }
}
