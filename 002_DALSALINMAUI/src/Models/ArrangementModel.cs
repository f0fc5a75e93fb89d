/*
 * Groups an account number with its payment arrangement, statement details, installment
 * eligibility and balance due, so they travel together as one object.
 */
using DALSALIN.MAUI.Services.DTO.Response;

namespace DALSALIN.MAUI.Models
{
    public class ArrangementModel
    {
        public string AccountNumber { get; set; }

        public PaymentArrangement PaymentArrangement { get; set; }

        public StatementDetail StatementDetails { get; set; }

        public InstallmentEligibility InstallmentEligibility { get; set; }

        public BalanceDueResponse BalanceDue { get; set; }
    }
}
