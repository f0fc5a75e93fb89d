/*
 * Holds contract account ids and the selected account. The constructor stores the caller's list
 * reference, so later changes to that list show here.
 */
namespace DALSALIN.MAUI.Services.DTO.Request
{
    public class PaymentTokenRequest
    {
        public PaymentTokenRequest(List<string> contractAccountIds, string selectedAccount)
        {
            this.contractAccountIds = contractAccountIds;
            this.selectedAccount = selectedAccount;
        }

        public List<string> contractAccountIds { get; set; }

        public string selectedAccount { get; set; }
    }
}
