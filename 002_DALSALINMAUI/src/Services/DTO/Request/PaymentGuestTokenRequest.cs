/*
 * Holds an account number, zip code, session id and transaction id. The constructor sets all four
 * together, stores null arguments unchanged, and leaves every property writable afterwards.
 */
namespace DALSALIN.MAUI.Services.DTO.Request
{
    public class PaymentGuestTokenRequest
    {
        public PaymentGuestTokenRequest(string accountNumber, string zipcode, string sessionId, string transactionId)
        {
            this.accountNumber = accountNumber;
            this.zipcode = zipcode;
            this.sessionId = sessionId;
            this.transactionId = transactionId;
        }

        public string accountNumber { get; set; }

        public string zipcode { get; set; }

        public string sessionId { get; set; }

        public string transactionId { get; set; }
    }
}
