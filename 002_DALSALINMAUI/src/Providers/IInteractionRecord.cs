using DALSALIN.MAUI.Models.Account;
using DALSALIN.MAUI.Services;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Providers
{
    /// <summary>
    /// Records customer interactions on an account.
    /// </summary>
    public interface IInteractionRecord
    {
        /// <summary>
        ///  It is called when something created
        /// </summary>
        /// <param name="data">Account Interaction Record</param>
        /// <returns>it returns the task of the creating the date</returns>
        Task<CustomerInteractionResponse> CreateAsync(AccountInteractionRecord data);

    }
}
