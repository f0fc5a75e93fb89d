using System.Text.RegularExpressions;

namespace DALSALIN.MAUI.Validations.Helpers;

public static class RegexPatternChecker
{
    /// <summary>
    /// Regex.IsMatch throws on a null input or pattern, so callers must pass non-null strings.
    /// </summary>
    public static bool IsMatched(string validatableValue, string pattern)
    {
        return Regex.IsMatch(validatableValue, pattern);
    }

    public static string GetDigitsFromString(string validatableValue)
    {
        // if empty string, return back
        if (string.IsNullOrEmpty(validatableValue))
        {
            return validatableValue;
        }
        // regex to get only digits from a string
        var removeNonDigits = @"[^\d]";

        var validateRegex = new Regex(removeNonDigits);

        // Strips every non-digit, for example "(555) 123-4567" becomes "5551234567".
        return validateRegex.Replace(validatableValue, "");
    }
}
