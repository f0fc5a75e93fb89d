/*
 * Holds a due-date change eligibility result with its reason, reason code and a list of allowed
 * date ranges whose bounds stay strings.
 */
using System.Collections.Generic;

namespace DALSALIN.MAUI.Models.Account
{
    public class ChangeBillDueDate
    {
        public bool isEligible { get; set; }

        public string reason { get; set; }

        public string reasonCode { get; set; }

        public List<EligibleDateRanges> eligibleDateRanges { get; set; }
    }

    public class EligibleDateRanges
    {
        public string Fromdate { get; set; }
        public string Todate { get; set; }
    }
}
