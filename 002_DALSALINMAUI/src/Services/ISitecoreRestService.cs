namespace DALSALIN.MAUI.Services
{
    using DALSALIN.MAUI.Models.Sitecore;
    using System.Threading.Tasks;


    /// <summary>
    /// Each method returns null rather than throwing when the request fails, so callers must
    /// null-check the result.
    /// </summary>
    public interface ISitecoreRestService
    {
        public Task<SitecoreDTO>  GetSitecoreContentFromServerAsync(string ItemID);


        public Task<SitecoreDTO> GetSitecoreOutageMapFromServerAsync();


        public Task<SitecoreDTO> GetSitecoreOmsOutageFromServerAsync();


        public Task<SitecoreDTO> GetSitecorePaymentArrangementContentFromServerAsync();



    }
}
