using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Services
{
    /// <summary>
    /// Payment arrangement calls, all keyed by contract account id.
    /// </summary>
    public interface IInstallmentService
    {
        /// <summary>
        /// Varify if a premise is eligible for Payment Arrangement of the given type.
        /// </summary>
        /// <param name="contractAccountId">Current premise contarct account id.</param>
        Task<InstallmentEligibility> GetEligibility(string contractAccountId, InstallmentPlanType installmentPlanType, string frequency, int numberOfInstallments, bool useCache = true);
        /// <summary>
        /// Gets payment arrangements details for a contract account.
        /// </summary>
        /// <param name="contactAccountId">Account's contract id.</param>
        /// <returns></returns>
        Task<List<PaymentArrangement>> GetPaymentArrangement(string contactAccountId, bool useCache = true);
        ///<summary>
        /// Create Payment Arrangement for specific premise.
        /// /// </summary>
        Task<PaymentArrangement> CreatePaymentArrangement(string contractAccountId, PaymentArrangement paymentArrangement, string paymentFreqency, int numberOfInstallments, bool useCache = true);
        /// <summary>
        /// Cancels one arrangement by its id within the given contract account.
        /// </summary>
        Task<PACancellationResponse> CancelPaymentArrangement(string contractAccountId, long paymentArrangementId);
    }
}
