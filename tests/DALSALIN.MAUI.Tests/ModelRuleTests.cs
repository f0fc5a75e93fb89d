/*
 * Tests two model rules: which validation errors a hint field shows in its error label, and how
 * the arrangement calculator spreads or refuses an edited installment.
 */
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;

namespace DALSALIN.MAUI.Tests;

public class ModelRuleTests
{
    /// <summary>
    /// "12" breaks only the minimum length, whose message is the hint, so the label stays hidden;
    /// the test expects a single space to break the required rule as well, so the label shows.
    /// </summary>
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

    // 300 due, bill due in 40 days, bi-weekly: half now, then 50, 50 and 50 up to the bill date.
    private static (PaymentArrangementCalculator, ArrangementDetails) CreatePlan()
    {
        var calculator = new PaymentArrangementCalculator();
        var plan = calculator.CreateArrangements(300, DateTime.Now.AddDays(40), ArrangementType.BiWeekly);
        return (calculator, plan);
    }

    // The page sends a fresh copy of the rows with the edited amount, as the view model does.
    private static ArrangementDetails Edit(ArrangementDetails plan, int index, double amount) => new()
    {
        ArrangementType = plan.ArrangementType,
        Installments = plan.Installments.Select((i, n) => new Installment { DueDate = i.DueDate, AmountDue = n == index ? amount : i.AmountDue }).ToList()
    };

    [Fact]
    public void EditingAnInstallmentSpreadsTheRestOverTheLaterOnes()
    {
        var (calculator, plan) = CreatePlan();
        Assert.Equal(new[] { 150d, 50, 50, 50 }, plan.Installments.Select(i => i.AmountDue));

        var result = calculator.ReCalculateDueAmount(Edit(plan, 1, 80));

        // Row 1 goes from 50 to 80: 150 + 80 = 230 paid, leaving 70 split over the last two as 35
        // each, while the first row stays untouched.
        Assert.Equal(new[] { 150d, 80, 35, 35 }, result.Installments.Select(i => i.AmountDue));
    }

    /// <summary>
    /// The first installment must be at least half of 300, and 100 is below 150; 301 alone exceeds
    /// 300, and 150 + 200 = 350 does too.
    /// </summary>
    [Theory]
    [InlineData(0, 100, typeof(FirstInstallmentLessThanFiftyPercentException))]
    [InlineData(0, 301, typeof(SumOfInstallmentsMoreThanAmountDueException))]
    [InlineData(1, 200, typeof(SumOfInstallmentsMoreThanAmountDueException))]
    public void EditsBreakingTheArrangementRulesAreRefused(int index, double amount, Type refusal)
    {
        var (calculator, plan) = CreatePlan();

        Assert.Throws(refusal, () => calculator.ReCalculateDueAmount(Edit(plan, index, amount)));
    }
}
