using DALSALIN.MAUI.Utilities;
using System.Threading.Tasks;

using DALSALIN.MAUI.Models.Sitecore;

namespace DALSALIN.MAUI.Services
{
    /// <summary>
    /// Loads site content from the server and keeps it in the cache for offline use.
    /// </summary>
    public interface ISitecoreContentService
    {
        Task<bool> LoadAndStoreServerBasedContentAsync();

        /// <summary>
        /// Storm content is loaded on its own, apart from the regular site content.
        /// </summary>
        Task<bool> LoadStormBasedContentAsync();

        /// <summary>
        /// Loads the locally stored sitecore content from cache.If There is no cache available downloads from server baesd SiteConfiguration JSON and stores in cache
        /// and the loads and deserialize the sitecore content from cache.
        /// </summary>
        /// <returns></returns>

        Task<DALSALIN.MAUI.Models.Sitecore.SiteCoreRepositoryModel> GenerateStaticSitecoreContentAsync();


        /// <summary>
        /// Reads the stored content model; GenerateStaticSitecoreContentAsync is the one that fills
        /// it when empty.
        /// </summary>
        Task<DALSALIN.MAUI.Models.Sitecore.SiteCoreRepositoryModel> GetContentAsync();

        /// <summary>
        /// Returns the outage page item directly as well as storing it.
        /// </summary>
        Task<OmsOutagePageItem> LoadAndStoreOmsOutageContentAsync();

    }
}
