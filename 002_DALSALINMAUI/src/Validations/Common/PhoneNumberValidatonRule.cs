using DALSALIN.MAUI.Validations.Helpers;

namespace DALSALIN.MAUI.Validations.Common;

public class PhoneNumberValidatonRule<T> : IValidationRule<T>
{
    public string ValidationMessage { get; set; }

    public int PhoneNumberLength { get; set; }

    public bool Check(T value)
    {
        // in case of phone number, we make it optional.
        // so, making sure the phone field is empty -> return true
        // if there are any characters user entered
        // use the rule set for it.
        var validatableValue = value as string;
        if (string.IsNullOrEmpty(validatableValue))
        {
            return true;
        }

        // Separators such as '-' are ignored, so with a PhoneNumberLength of 10, "555-123-4567"
        // counts 10 digits and passes.
        try
        {
            // only checking for digits
            // characters like '-' shouldn't be counted. Only numbers should.
            var phoneNumberDigits = RegexPatternChecker.GetDigitsFromString(validatableValue);
            return phoneNumberDigits.Length == this.PhoneNumberLength;
        }
        catch (Exception ex)
        {
            // Any exception is logged and the number is treated as invalid.
            App.Telemetry.Error(ex, GetType(), nameof(Check));
        }
        return false;
    }
}
