/*
 * Builds premise-specific URLs by putting the premise id into GlobalSetting endpoint templates. It
 * then fetches through the request provider, with caching on unless the caller turns it off.
 */
using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Services;

public class InstallationService : IInstallationService
{
    private readonly IRequestProvider requestProvider;
    public InstallationService(IRequestProvider requestProvider)
    {
        this.requestProvider = requestProvider;
    }

    public async Task<PremiseInstallation> GetPremiseInstallations(long premiseId, bool useCache = true)
    {
        string url = new UriBuilder(string.Format(GlobalSetting.Instance.GetPremiseInstallationsEndpoint, premiseId)).ToString();
        return await requestProvider.GetAsync<PremiseInstallation>(url, useCache);
    }

    public async Task<List<InstallationHistoryItem>> GetPremiseInstallationHistory(long premiseId, bool useCache = true)
    {
        string url = new UriBuilder(string.Format(GlobalSetting.Instance.GetPremiseInstallationHistoryEndpoint, premiseId)).ToString();
        // Unwraps the history container into its installation list. The null-conditional returns
        // null when the provider returns no response.
        return (await requestProvider.GetAsync<InstallationHistory>(url, useCache))?.Installations;
    }
}
