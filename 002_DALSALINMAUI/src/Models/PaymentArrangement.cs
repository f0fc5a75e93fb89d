/*
 * A payment arrangement's id and details, plus a reason code and reason text. The details stay
 * null until assigned.
 */
namespace DALSALIN.MAUI.Models
{
    public class PaymentArrangement
    {
        private long paymentArrangementId;
        private ArrangementDetails arrangementDetails;

        public long PaymentArrangementId
        {
            get { return paymentArrangementId; }
            set { paymentArrangementId = value; }
        }

        public ArrangementDetails ArrangementDetails
        {
            get { return arrangementDetails; }
            set { arrangementDetails = value; }
        }

        public string ReasonCode { get; set; }

        public string Reason { get; set; }
    }
}
