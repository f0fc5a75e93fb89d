using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Services
{
    /// <summary>
    /// Holds the contract account the user has selected, shared by all screens.
    /// </summary>
    public class ContractAccountsService
    {
        public AccountInfo SelectedContractAccount { get; private set; }

        public void SelectContractAccount(AccountInfo contractAccount)
        {
            SelectedContractAccount = contractAccount;
        }
    }
}
