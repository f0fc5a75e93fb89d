namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// An interaction record for the customer's account; ReasonId and Channel come from Constants.InteractionRecord.
    /// </summary>
    public class CreateCustomerInteractionRequest
    {
        public string BusinessPartnerId { get; set; }

        public string BusinessAgreementId { get; set; }

        public string PremiseId { get; set; }

        public string ReasonId { get; set; }

        public string Channel { get; set; }

        public string Description { get; set; }

        public string Note { get; set; }

        public string InteractionDateTime { get; set; }
    }
}
