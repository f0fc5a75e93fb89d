using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;

namespace DALSALIN.MAUI.Tests;

public class ModelRuleTests
{
    [Theory]
    [InlineData("12", false)]
    [InlineData(" ", true)]
    public void HintFieldShowsItsErrorLabelOnlyForNonHintErrors(string value, bool labelShown)
    {
        const string hint = "Enter 10 digits";
        var field = new ValidatableObjectForHintFields<string>(new List<string> { hint }) { Value = value };
        field.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Phone number is required" });
        field.Validations.Add(new MinimumLengthValidationRule<string> { MinimumLength = 10, ValidationMessage = hint });

        Assert.False(field.Validate());
        Assert.Equal(labelShown, field.CanShowHiddenErrorMessage);
    }
}
