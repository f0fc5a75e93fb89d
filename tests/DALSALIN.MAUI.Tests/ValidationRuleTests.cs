/*
 * Checks two input validation rules through their Check method: the account-number rule should
 * accept exactly twelve digits and reject null, letters or shorter input, and the zip-code rule
 * should test only the digits against its pattern.
 */
using DALSALIN.MAUI.Validations.Common;
using DALSALIN.MAUI.Validations.CreateAccount;

namespace DALSALIN.MAUI.Tests;

public class ValidationRuleTests
{
    [Theory]
    [InlineData("123456789012", true)]
    [InlineData("12345678901", false)]
    [InlineData("12345678901a", false)]
    [InlineData(null, false)]
    public void AccountNumberMustBeTwelveDigits(string value, bool valid)
    {
        var rule = new AccountNumberValidationRule<string>();

        Assert.Equal(valid, rule.Check(value));
    }

    [Theory]
    [InlineData("94105", true)]
    [InlineData("9410", false)]
    [InlineData("94-105", true)]
    public void ZipCodeIsMatchedOnItsDigitsOnly(string value, bool valid)
    {
        // With five digits required, "94-105" is expected to pass because its dash is not counted,
        // while "9410" has only four digits.
        var rule = new ZipCodeValidationRule<string> { RegexPatternTobeMatched = "^[0-9]{5}$" };

        Assert.Equal(valid, rule.Check(value));
    }
}
