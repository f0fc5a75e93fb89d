namespace DALSALIN.MAUI.Services
{
    using DALSALIN.MAUI.Models.Sitecore;
    using System.Threading.Tasks;

    /// <summary>
    /// Contract for app page text: serves in-memory content, falls back to cached or bundled
    /// copies, and loads storm and outage text separately.
    /// Loads site content from the server and keeps it in the cache for offline use.
    /// </summary>
    public interface ISitecoreContentService
    {
        /// <summary>
        /// Reads the stored content model; GenerateStaticSitecoreContentAsync is the one that fills
        /// it when empty.
        /// </summary>
        Task<SiteCoreRepositoryModel> GetContentAsync();

        SiteCoreRepositoryModel Content { get; }

        public Task<bool> LoadAndStoreServerBasedContentAsync();

        /// <summary>
        /// Storm content is loaded on its own, apart from the regular site content.
        /// </summary>
        public Task<bool> LoadStormBasedContentAsync();

        /// <summary>
        /// Returns the outage page item directly as well as storing it.
        /// </summary>
        public Task<OmsOutagePageItem> LoadAndStoreOmsOutageContentAsync();

        Task<bool> StoreSitecoreContentInCache(SiteCoreRepositoryModel model);

        /// <summary>
        /// Loads the locally stored sitecore content from cache.If There is no cache available downloads from server baesd SiteConfiguration JSON and stores in cache
        /// and the loads and deserialize the sitecore content from cache.
        /// </summary>
        /// <returns></returns>
        Task<SiteCoreRepositoryModel> GenerateStaticSitecoreContentAsync();


    }
}
