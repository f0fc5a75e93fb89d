/*
 * One payment as amount, posting date and payment method, with no logic.
 */
namespace DALSALIN.MAUI.Models
{
    public class PaymentMS
    {
        public double amount { get; set; }

        public DateTime postingDate { get; set; }

        public string paymentMethod { get; set; }
    }
}
