/*
 * Builds payment redirect URLs from a base URL and SSO value, for signed-in users or guests.
 */
using System.Collections.Generic;

namespace DALSALIN.MAUI.Interfaces
{
    public interface IPaymentusHelper
    {
        List<string> GetContractAccountIds();
        string GenerateAuthenticatedUserRedirectURL(string baseURL, string sso, string actionName);
        string GenerateGuestRedirectURL(string baseURL, string sso);
    }
}
