/*
 * Passes when a string parses as a float between MinValue and MaxValue inclusive, with no more
 * than NumDecimalPlaces decimals. A failed decimal check swaps ValidationMessage for a generated
 * decimal-places message, and the next call puts the configured message back, so the instance
 * keeps state between checks.
 */
namespace DALSALIN.MAUI.Validations.Common;

public class NumericalRangeValidationRule<T> : INumericalRangeValidationRule<T>
{
    public float MinValue { get; set; }

    public float MaxValue { get; set; }

    public int NumDecimalPlaces { get; set; } = 2;

    public string ValidationMessage { get; set; }

    private string configuredValidationMessage;

    private string decimalPlacesMessage;

    public bool Check(T value)
    {
        // Restores only while the message is still the generated one, so a message set by the
        // caller in between is kept.
        if (this.decimalPlacesMessage != null && this.ValidationMessage == this.decimalPlacesMessage)
        {
            this.ValidationMessage = this.configuredValidationMessage;
        }

        if (value == null)
        {
            return false;
        }

        float? floatValue = null;

        var numberString = value as string;
        if (!string.IsNullOrEmpty(numberString))
        {
            if (float.TryParse(numberString, out var floatValueParsed))
            {
                floatValue = floatValueParsed;
                //Check decimal places
                float floatValueWithDecimalPlaces = (float)((float?)floatValue * Math.Pow(10, this.NumDecimalPlaces));
                if (floatValueWithDecimalPlaces != Math.Floor(floatValueWithDecimalPlaces))
                {
                    // This replaces ValidationMessage until the next check restores the
                    // configured message.
                    this.configuredValidationMessage = this.ValidationMessage;
                    this.decimalPlacesMessage = $"Only {this.NumDecimalPlaces} decimal places are allowed.";
                    this.ValidationMessage = this.decimalPlacesMessage;
                    return false;
                }
            }
        }
        else
        {
            // An empty string fails.
            return false;
        }

        // Also reached when parsing fails, and then floatValue is still null, so the result is
        // false.
        return floatValue.HasValue && floatValue.Value >= this.MinValue && floatValue.Value <= this.MaxValue;
    }
}
