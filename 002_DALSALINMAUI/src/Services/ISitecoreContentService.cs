namespace DALSALIN.MAUI.Services
{
    using DALSALIN.MAUI.Models.Sitecore;
    using System.Threading.Tasks;

    /// <summary>
    /// Contract for app page text: serves in-memory content, falls back to cached or bundled
    /// copies, and loads storm and outage text separately.
    /// </summary>
    public interface ISitecoreContentService
    {
        Task<SiteCoreRepositoryModel> GetContentAsync();

        SiteCoreRepositoryModel Content { get; }

        public Task<bool> LoadAndStoreServerBasedContentAsync();

        public Task<bool> LoadStormBasedContentAsync();

        public Task<OmsOutagePageItem> LoadAndStoreOmsOutageContentAsync();

        Task<bool> StoreSitecoreContentInCache(SiteCoreRepositoryModel model);

        Task<SiteCoreRepositoryModel> GenerateStaticSitecoreContentAsync();


    }
}
