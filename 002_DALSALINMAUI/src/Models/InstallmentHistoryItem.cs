/*
 * One event in a payment arrangement's history: when it happened, which arrangement id it belongs
 * to, and the action text.
 */
namespace DALSALIN.MAUI.Models
{
    public class InstallmentHistoryItem
    {
        private DateTime eventTime;
        private int paymentArrangementId;
        private string action;

        public DateTime EventTime
        {
            get { return eventTime; }
            set { eventTime = value; }
        }

        public int PaymentArrangementId
        {
            get { return paymentArrangementId; }
            set { paymentArrangementId = value; }
        }

        public string Action
        {
            get { return action; }
            set { action = value; }
        }
    }
}
