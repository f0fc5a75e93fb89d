/*
 * Exercises PremiseCheck, which turns a premise's installations into failure types, and for
 * move-out also reads the account and contract items. Each test builds installations through the
 * Electric and Gas helpers and sets the flags a rule reads. It then asserts either the single
 * result of PerformPremiseCheck or the ordered list from PerformMoveOutPremiseCheck.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services.DTO;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Tests;

public class PremiseCheckTests
{
    /// <summary>
    /// The second credential value, "1001", is the business partner that the dunning test treats as
    /// the signed-in one.
    /// </summary>
    private readonly PremiseCheck premiseCheck = new(StoredCredentials.Of("token", "1001"));

    /// <summary>
    /// These tests treat division "10" as electric and "20" as gas; a null status keeps the service
    /// out of every disconnect case.
    /// </summary>
    private static Installation Electric(string disconnectStatus = null) => new() { DivisionId = "10", DisconnectStatus = disconnectStatus };

    private static Installation Gas(string disconnectStatus = null) => new() { DivisionId = "20", DisconnectStatus = disconnectStatus };

    /// <summary>
    /// Storm mode only picks the StormMode_ variant, and the last row shows that an electric "DUNN"
    /// beside a gas "DISC" still counts as dual-fuel in storm mode.
    /// </summary>
    [Theory]
    [InlineData(null, null, false, PremiseCheckFailureType.None)]
    [InlineData("DISC", null, false, PremiseCheckFailureType.ElectricDisconnect)]
    [InlineData(null, "DISC", false, PremiseCheckFailureType.GasDisconnect)]
    [InlineData("DISC", "DISC", false, PremiseCheckFailureType.DualFuelDisconnect)]
    [InlineData("DISC", null, true, PremiseCheckFailureType.StormMode_ElectricDisconnect)]
    [InlineData(null, "DISC", true, PremiseCheckFailureType.StormMode_GasDisconnect)]
    [InlineData("DUNN", "DISC", true, PremiseCheckFailureType.StormMode_DualFuelDisconnect)]
    public void DisconnectsNameTheServicesAndStormMode(string electric, string gas, bool stormMode, PremiseCheckFailureType expected)
    {
        Assert.Equal(expected, premiseCheck.PerformPremiseCheck(new List<Installation> { Electric(electric), Gas(gas) }, stormMode));
    }

    [Fact]
    public void PremiseRulesComeBeforeDisconnects()
    {
        // Precedence traced below: "SRC" beats an electric "DISC" even in storm mode, fraud beats
        // "SRC", and move-in ineligibility beats fraud.
        var atSource = Gas("SRC");
        var fraud = Electric("DISC");
        fraud.FraudExists = true;
        var ineligible = Gas();
        ineligible.IneligibleForMovein = true;

        Assert.Equal(PremiseCheckFailureType.DisconnectedAtSource, premiseCheck.PerformPremiseCheck(new List<Installation> { Electric("DISC"), atSource }, true));
        Assert.Equal(PremiseCheckFailureType.FraudExists, premiseCheck.PerformPremiseCheck(new List<Installation> { fraud, atSource }, false));
        Assert.Equal(PremiseCheckFailureType.PremiseIneligible, premiseCheck.PerformPremiseCheck(new List<Installation> { fraud, ineligible }, false));
    }

    [Fact]
    public void AnElectricDunningDisconnectDependsOnWhoWasCutOffAndWhen()
    {
        // Builds one electric "DUNN" installation, cut off daysAgo days before today, for the
        // given partner.
        PremiseCheckFailureType Check(string businessPartnerId, int daysAgo)
        {
            var dunning = Electric("DUNN");
            dunning.BusinessPartnerId = businessPartnerId;
            dunning.DisconnectDate = DateTime.Today.AddDays(-daysAgo);
            return premiseCheck.PerformPremiseCheck(new List<Installation> { dunning }, false);
        }

        // The same partner gets SameBP even after 30 days; for another partner, today falls within
        // five business days and ten days ago does not.
        Assert.Equal(PremiseCheckFailureType.ElectricDunnDisconnSameBP, Check("1001", 30));
        Assert.Equal(PremiseCheckFailureType.ElectricDunnDisconnLessThanFiveBussDaysDiffBP, Check("2002", 0));
        Assert.Equal(PremiseCheckFailureType.ElectricDunnDisconnMoreThanFiveBussDaysDiffBP, Check("2002", 10));
    }

    [Fact]
    public void MoveOutListsEveryFailingRule()
    {
        // Move-out is allowed from today to 30 days on; the bare ContractItem in the second call
        // has no window.
        var open = new ContractItem { AllowMODteFrom = DateTime.Today, AllowMODteTo = DateTime.Today.AddDays(30) };
        var fraud = Electric("DISC");
        fraud.FraudExists = true;

        // A gas-only "DISC" with a plain account gives no failures, while fraud with both services
        // "DISC" adds FullDisconnect, in the listed order.
        Assert.Empty(premiseCheck.PerformMoveOutPremiseCheck(new AccountInfo(), new List<Installation> { Electric(), Gas("DISC") }, new List<ContractItem> { open }));
        Assert.Equal(
            new[] { PremiseCheckFailureType.PremiseIneligible, PremiseCheckFailureType.FraudExists, PremiseCheckFailureType.DunningLevel35, PremiseCheckFailureType.FullDisconnect },
            premiseCheck.PerformMoveOutPremiseCheck(new AccountInfo { DunningStatus = "35" }, new List<Installation> { fraud, Gas("DISC") }, new List<ContractItem> { new() }));
    }
}
