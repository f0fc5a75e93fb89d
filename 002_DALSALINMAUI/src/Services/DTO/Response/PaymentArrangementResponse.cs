namespace DALSALIN.MAUI.Services.DTO.Response
{
    /// <summary>
    /// A created arrangement, or Reason and ReasonCode when it was refused.
    /// </summary>
    public class PaymentArrangementResponse
    {
        public long PaymentArrangementId { get; set; }

        public List<InstallmentResponse> installments { get; set; }

        public string Reason { get; set; }

        public string ReasonCode { get; set; }
    }
}
