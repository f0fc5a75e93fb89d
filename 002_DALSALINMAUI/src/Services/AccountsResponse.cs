/*
 * Deserialization target for the full account list, along with an untyped notification payload.
 */
namespace DALSALIN.MAUI.Services
{
    public class AccountsResponse
    {
        public List<DALSALIN.MAUI.Models.AccountInfo> Accounts { get; set; }
        public object Notification { get; set; }
    }
}
