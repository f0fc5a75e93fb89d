using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Utilities;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Services
{
    /// <summary>
    /// Raw content fetches; ISitecoreContentService builds the cached model from these.
    /// </summary>
    public interface ISitecoreRestService
    {
        /// <summary>
        /// Fetches one content item by its id.
        /// </summary>
        Task<SitecoreDTO> GetSitecoreContentFromServerAsync(string itemID);
        
        Task<SitecoreDTO> GetSitecoreOutageMapFromServerAsync();

        Task<SitecoreDTO> GetSitecoreOmsOutageFromServerAsync();

        Task<SitecoreDTO> GetSitecorePaymentArrangementContentFromServerAsync();
    }
}
