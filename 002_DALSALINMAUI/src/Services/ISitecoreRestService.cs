namespace DALSALIN.MAUI.Services
{
    using DALSALIN.MAUI.Models.Sitecore;
    using System.Threading.Tasks;


    /// <summary>
    /// Raw content fetches; ISitecoreContentService builds the cached model from these.
    /// Each method returns null rather than throwing when the request fails, so callers must
    /// null-check the result.
    /// </summary>
    public interface ISitecoreRestService
    {
        /// <summary>
        /// Fetches one content item by its id.
        /// </summary>
        public Task<SitecoreDTO>  GetSitecoreContentFromServerAsync(string itemID);


        public Task<SitecoreDTO> GetSitecoreOutageMapFromServerAsync();


        public Task<SitecoreDTO> GetSitecoreOmsOutageFromServerAsync();


        public Task<SitecoreDTO> GetSitecorePaymentArrangementContentFromServerAsync();



    }
}
