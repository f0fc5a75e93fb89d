/*
 * Lists the session's account numbers and builds redirect URLs carrying a single-sign-on token,
 * for authenticated users or guests.
 */
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Utilities;
public class PaymentusHelper : IPaymentusHelper
{
    public List<string> GetContractAccountIds()
    {
        var contractAccountIds = new List<string>();
        foreach (var item in AppSession.Accounts)
        {
            contractAccountIds.Add(item.AccountNumber);
        }
        return contractAccountIds;
    }
    public string GenerateAuthenticatedUserRedirectURL(string baseURL, string sso, string actionName)
    {
        // Nothing is placed between baseURL and actionName, so baseURL must end with any separator
        // the action needs.
        return $@"{baseURL}{actionName}?authToken={sso}";
    }

    public string GenerateGuestRedirectURL(string baseURL, string sso)
    {
        return $@"{baseURL}?itok={sso}";
    }
}
