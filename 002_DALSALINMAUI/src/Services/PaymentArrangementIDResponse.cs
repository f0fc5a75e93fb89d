/*
 * Wraps a list of payment arrangements. The constructor starts the list empty.
 */
namespace DALSALIN.MAUI.Services
{
    public class PaymentArrangementIDResponse
    {
        public PaymentArrangementIDResponse()
        {
            installmentsData = new List<PaymentArrangementID>();
        }
        public List<PaymentArrangementID> installmentsData { get; set; }
    }
}
