/*
 * Deserialization target for a list of account summaries returned by the accounts service.
 */
using DALSALIN.MAUI.Models.Account;
namespace DALSALIN.MAUI.Services
{
    public class AccountMicroResponse
    {
        public List<AccountInfoMicro> accounts { get; set; }
    }
}
