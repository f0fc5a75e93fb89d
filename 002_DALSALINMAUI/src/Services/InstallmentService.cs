using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Extensions;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services.DTO.Response;
using DALSALIN.MAUI.Services.DTO.Request;

namespace DALSALIN.MAUI.Services
{
    public class InstallmentService : IInstallmentService
    {
        #region Private variable
        private readonly IRequestProvider requestProvider;
        #endregion Private varables
        #region Constructor
        public InstallmentService(IRequestProvider requestProvider)
        {
            this.requestProvider = requestProvider;
        }
        #endregion Constructor
        #region Public methods

        /// <summary>
        /// Cancels an existing payment arrangement for the specified contract account.
        /// </summary>
        /// <param name="contractAccountId">The unique identifier of the contract account associated with the payment arrangement.</param>
        /// <param name="paymentArrangementId">The unique identifier of the payment arrangement to be canceled.</param>
        /// <returns>A <see cref="PACancellationResponse"/> object containing the details of the cancellation operation.</returns>
        public async Task<PACancellationResponse> CancelPaymentArrangement(string contractAccountId, long paymentArrangementId)
        {
            // The endpoint template takes the contract account at {0} and the arrangement id at
            // {1}; the POST has no body.
            var uri = new UriBuilder(string.Format(GlobalSetting.Instance.PaymentArragement_CancelEndpoint, contractAccountId, paymentArrangementId)).ToString();
            PACancellationResponse paymentArrangementCancellation = await requestProvider.PostAsync<PACancellationResponse>(uri);
            return paymentArrangementCancellation;
        }

        /// <summary>
        /// Creates a payment arrangement for a specified contract account.
        /// </summary>
        /// <param name="contractAccountId">The unique identifier of the contract account associated with the payment arrangement.</param>
        /// <param name="paymentArrangement">The payment arrangement details, including installment information and due dates.</param>
        /// <param name="paymentFrequency">The frequency of payments (e.g., monthly, biweekly).</param>
        /// <param name="numberOfInstallments">The total number of installments to be paid.</param>
        /// <param name="useCache">Not used by this operation. Defaults to <see langword="true"/>.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a <see cref="PaymentArrangement"/> object  representing the created payment arrangement, or <see langword="null"/> if the operation fails.</returns>
        public async Task<Models.PaymentArrangement> CreatePaymentArrangement(string contractAccountId, Models.PaymentArrangement paymentArrangement, string paymentFrequency, int numberOfInstallments, bool useCache = true)
        {
            Models.PaymentArrangement paymentArrangementMappedToModel = new Models.PaymentArrangement();
            var paymentArrangementRequest = new CreatePaymentArrangementRequest();
            {
                // Fixed request values: channel "Mob" and arrangement type "05", matching the plan
                // type used by the eligibility query.
                paymentArrangementRequest.Channel = "Mob";
                paymentArrangementRequest.ArrangementType = "05";
                // TestRun is sent as an empty string on every request.
                paymentArrangementRequest.TestRun = string.Empty;
                paymentArrangementRequest.Frequency = paymentFrequency;
                paymentArrangementRequest.NoOfPaymentsPermitted = numberOfInstallments;
                paymentArrangementRequest.Installments = new List<DTO.Request.InstallmentRequest>();


                // Zero-amount rows are dropped, so the request can carry fewer instalments than
                // numberOfInstallments, and it is empty when every row is zero.
                foreach (var i in paymentArrangement.ArrangementDetails.Installments.Where(x => x.AmountDue != 0))
                {
                    paymentArrangementRequest.Installments.Add(new DTO.Request.InstallmentRequest()
                    {
                        Payment = i.AmountDue,
                        DueDate = DateTimeExtensions.ConvertToDateTimeWithCulture(i.DueDate, null, "en-US").ConvertToStringWithCulture("yyyy-MM-dd", "en-US")
                    });
                }
            }

            var uri = new UriBuilder(string.Format(GlobalSetting.Instance.CreatePaymentArrangement_MicroAPI, contractAccountId)).ToString();
            PaymentArrangementResponse paymentArrangement1 = await requestProvider.PostAsync<PaymentArrangementResponse>(uri, paymentArrangementRequest);

            // Mapping failures are logged and swallowed, so callers get a partly filled or empty
            // model instead of an exception; a null response lands here too.
            try
            {
                // Instalments win over reason fields: a response with both maps the instalments
                // plus Reason and ReasonCode, while one with neither returns an empty model rather
                // than null.
                if (paymentArrangement1.installments != null && paymentArrangement1.installments.Count > 0)
                {
                    paymentArrangementMappedToModel.PaymentArrangementId = paymentArrangement1.PaymentArrangementId;
                    var arrangementDetails = new ArrangementDetails();
                    var installments = new List<DALSALIN.MAUI.Models.Installment>();

                    paymentArrangement1.installments.ForEach(q =>
                    {
                        installments.Add(new Installment
                        {
                            AmountDue = Convert.ToDouble(q.payment),
                            DueDate = q.dueDate.ToString("MM/dd/yyyy", new System.Globalization.CultureInfo("en-US"))
                        });
                    });

                    arrangementDetails.Installments = installments;
                    paymentArrangementMappedToModel.ArrangementDetails = arrangementDetails;
                    paymentArrangementMappedToModel.Reason = paymentArrangement1.Reason;
                    paymentArrangementMappedToModel.ReasonCode = paymentArrangement1.ReasonCode;
                }
                else if (!string.IsNullOrEmpty(paymentArrangement1.Reason) || !string.IsNullOrEmpty(paymentArrangement1.ReasonCode))
                {
                    paymentArrangementMappedToModel.Reason = paymentArrangement1.Reason;
                    paymentArrangementMappedToModel.ReasonCode = paymentArrangement1.ReasonCode;
                    // Callers can tell a rejected request from a created plan by
                    // ArrangementDetails being null with a reason set.
                    paymentArrangementMappedToModel.ArrangementDetails = null;
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error("PaymentArrangement Creation object mapping failed with details", ex, GetType(), nameof(CreatePaymentArrangement));
            }
            return paymentArrangementMappedToModel;
        }

        /// <summary>
        /// Retrieves the payment arrangement details for the specified contract account.
        /// </summary>
        /// <param name="contactAccountId">The unique identifier of the contract account for which to retrieve payment arrangements.</param>
        /// <param name="useCache">A value indicating whether to use cached data. Defaults to <see langword="true"/>.</param>
        /// <returns>A list of <see cref="PaymentArrangement"/> objects representing the payment arrangements for the specified contract account.</returns>
        public async Task<List<Models.PaymentArrangement>> GetPaymentArrangement(string contactAccountId, bool useCache = true)
        {
            var uri = new UriBuilder(string.Format(GlobalSetting.Instance.PaymentArragment_ArrangementsEndpoint, contactAccountId)).ToString();
            // The response is deserialized straight into the app models with no mapping step, so
            // no telemetry is reported here on a shape mismatch.
            List<Models.PaymentArrangement> paymentArrangments = await requestProvider.GetAsync<List<Models.PaymentArrangement>>(uri, useCache);
            return paymentArrangments;
        }

        /// <summary>
        /// Retrieves the installment eligibility information for a specified contract account and installment plan.
        /// </summary>
        /// <param name="contractAccountId">The unique identifier of the contract account for which eligibility is being checked.</param>
        /// <param name="installmentPlanType">The type of installment plan being evaluated. For the default plan type the frequency and number of installments are sent with the request.</param>
        /// <param name="frequency">The payment frequency for the installment plan (e.g., "Weekly", "BiWeekly", "Monthly").</param>
        /// <param name="numberOfInstallments">The number of installments to include in the eligibility check.</param>
        /// <param name="useCache">A value indicating whether to use cached data for the request. Defaults to <see langword="true"/>.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the <see cref="InstallmentEligibility"/> object, which includes details about the eligibility status, installment plan type, and associated installments.</returns>
        public async Task<InstallmentEligibility> GetEligibility(string contractAccountId, InstallmentPlanType installmentPlanType, string frequency, int numberOfInstallments, bool useCache = true)
        {
            InstallmentEligibility installmentEligibilities = new InstallmentEligibility();
            var endpoint = string.Format(GlobalSetting.Instance.PaymentArrangement_EligibilityEndpoint, contractAccountId);
            // Only the default plan type gets the query string with plan type "05", frequency and
            // instalment count; any other value calls the bare eligibility endpoint, so frequency
            // and numberOfInstallments are ignored.
            if (installmentPlanType == default(InstallmentPlanType))
            {
                endpoint = string.Format("{0}?installmentPlanType={1}&frequency={2}&numberOfInstallments={3}", endpoint, "05", frequency, numberOfInstallments);
            }
            var uri = new UriBuilder(endpoint).ToString();
            var paymentStatus = await requestProvider.GetAsync<PAEligibilityResponse>(uri, useCache);
            // As with creation, mapping errors are reported to telemetry and the partly filled
            // object is returned.
            try
            {
                installmentEligibilities.Status = paymentStatus.status;
                installmentEligibilities.InstallmentPlanType = paymentStatus.installmentPlanType;
                installmentEligibilities.Frequency = paymentStatus.frequency;
                installmentEligibilities.Eligibility = paymentStatus.eligibility;
                installmentEligibilities.ReasonCode = paymentStatus.reasonCode;
                installmentEligibilities.Reason = paymentStatus.reason;
                installmentEligibilities.NumberOfInstallmentPermitted = paymentStatus.numberOfInstallmentPermitted;
                // SerialId numbers the instalments from 1 in response order; it restarts for every
                // call.
                int countIndex = 1;                
                // A null installments list leaves the model's list as the constructor made it, so
                // the eligibility fields still return without instalments.
                paymentStatus.installments?.ForEach(q =>
                {
                    installmentEligibilities.Installments.Add(new Models.Installment
                    {
                        SerialId = countIndex,
                        AmountDue = Convert.ToDouble(q.payment),
                        DueDate = q.dueDate.ToString("MM/dd/yyyy", new System.Globalization.CultureInfo("en-US"))
                    });
                    countIndex++;
                });
            }
            catch (Exception ex)
            {
                App.Telemetry.Error("PaymentArrangement Eligibility object mapping failed with details", ex, GetType(), nameof(GetEligibility));
            }

            return installmentEligibilities;
        }
        #endregion Public methods
    }
}
