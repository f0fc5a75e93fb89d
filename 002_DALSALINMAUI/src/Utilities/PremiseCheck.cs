using System;
using System.Collections.Generic;
using System.Linq;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services.DTO;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// The premise rules run before a start or move-in (PerformPremiseCheck) and before a stop or
    /// move-out (PerformMoveOutPremiseCheck). Installations carry the premise flags, DivisionId
    /// ("10" electric, "20" gas) and DisconnectStatus: empty when connected, "DUNN" when cut off
    /// for non-payment, "SRC" when cut off at the source, any other code for other disconnects.
    /// </summary>
    public class PremiseCheck : IPremiseCheck
    {
        private const string ElectricDivision = "10";
        private const string GasDivision = "20";
        private const string DunningDisconnect = "DUNN";
        private const string SourceDisconnect = "SRC";
        private const string DunningLevel35 = "35";
        private const int DunningReconnectBusinessDays = 5;

        private readonly ICredentialsService credentialsService;

        public PremiseCheck(ICredentialsService credentialsService)
        {
            this.credentialsService = credentialsService;
        }

        /// <summary>
        /// The first failing rule wins, in this order: ineligible premise, fraud, disconnected at
        /// source, disconnects in storm mode, an electric dunning disconnect, other disconnects.
        /// </summary>
        public PremiseCheckFailureType PerformPremiseCheck(List<Installation> activeInstalltions, bool isDALSALINInStormMode)
        {
            var installations = activeInstalltions ?? new List<Installation>();

            if (installations.Any(i => i.IneligibleForMovein))
                return PremiseCheckFailureType.PremiseIneligible;

            if (installations.Any(i => i.FraudExists))
                return PremiseCheckFailureType.FraudExists;

            if (installations.Any(i => i.DisconnectStatus == SourceDisconnect))
                return PremiseCheckFailureType.DisconnectedAtSource;

            var electric = installations.Where(i => i.DivisionId == ElectricDivision && !string.IsNullOrEmpty(i.DisconnectStatus)).ToList();
            bool gasDisconnected = installations.Any(i => i.DivisionId == GasDivision && !string.IsNullOrEmpty(i.DisconnectStatus));

            if (isDALSALINInStormMode && (electric.Count > 0 || gasDisconnected))
            {
                return electric.Count == 0 ? PremiseCheckFailureType.StormMode_GasDisconnect
                    : gasDisconnected ? PremiseCheckFailureType.StormMode_DualFuelDisconnect
                    : PremiseCheckFailureType.StormMode_ElectricDisconnect;
            }

            var dunning = electric.FirstOrDefault(i => i.DisconnectStatus == DunningDisconnect);
            if (dunning != null)
            {
                // The customer who was cut off cannot start again at the same premise; someone
                // else may, with a reconnection fee once five business days have passed.
                if (!string.IsNullOrEmpty(dunning.BusinessPartnerId) && dunning.BusinessPartnerId == credentialsService.BPID)
                    return PremiseCheckFailureType.ElectricDunnDisconnSameBP;

                return BusinessDaysSince(dunning.DisconnectDate) < DunningReconnectBusinessDays
                    ? PremiseCheckFailureType.ElectricDunnDisconnLessThanFiveBussDaysDiffBP
                    : PremiseCheckFailureType.ElectricDunnDisconnMoreThanFiveBussDaysDiffBP;
            }

            if (electric.Count > 0)
                return gasDisconnected ? PremiseCheckFailureType.DualFuelDisconnect : PremiseCheckFailureType.ElectricDisconnect;

            return gasDisconnected ? PremiseCheckFailureType.GasDisconnect : PremiseCheckFailureType.None;
        }

        /// <summary>
        /// Lists every failing rule; an empty list means the stop or move-out may go on.
        /// </summary>
        public List<PremiseCheckFailureType> PerformMoveOutPremiseCheck(AccountInfo account, List<Installation> installations, List<ContractItem> contractItems)
        {
            var failures = new List<PremiseCheckFailureType>();
            installations ??= new List<Installation>();

            // A premise whose contracts offer no move-out date cannot be stopped online.
            if (contractItems == null || contractItems.All(c => c.AllowMODteFrom == DateTime.MinValue && c.AllowMODteTo == DateTime.MinValue))
                failures.Add(PremiseCheckFailureType.PremiseIneligible);

            if (installations.Any(i => i.FraudExists))
                failures.Add(PremiseCheckFailureType.FraudExists);

            if (account?.DunningStatus == DunningLevel35)
                failures.Add(PremiseCheckFailureType.DunningLevel35);

            if (installations.Any(i => i.DisconnectStatus == SourceDisconnect))
                failures.Add(PremiseCheckFailureType.DisconnectedAtSource);

            // Nothing is left to stop when every installation is already disconnected.
            if (installations.Count > 0 && installations.All(i => !string.IsNullOrEmpty(i.DisconnectStatus)))
                failures.Add(PremiseCheckFailureType.FullDisconnect);

            return failures;
        }

        /// <summary>
        /// Weekdays after the given date up to and including today.
        /// </summary>
        private static int BusinessDaysSince(DateTime date)
        {
            int days = 0;
            for (var day = date.Date.AddDays(1); day <= DateTime.Today; day = day.AddDays(1))
            {
                if (day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday)
                    days++;
            }

            return days;
        }
    }
}
