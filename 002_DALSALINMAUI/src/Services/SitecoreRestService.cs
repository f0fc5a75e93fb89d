/*
 * Fetches raw server responses as SitecoreDTO objects, one method per content area, each aiming at
 * GlobalSetting's base endpoint joined with an area-specific query. All four share one request
 * provider and differ only in the query setting they append. Failures are logged to App.Telemetry
 * and returned as null, which SitecoreContentService checks before mapping.
 */
namespace DALSALIN.MAUI.Services
{
    using DALSALIN.MAUI.Models.Sitecore;
    using System;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using DALSALIN.MAUI;




    public class SitecoreRestService : ISitecoreRestService
    {
        /// <summary>
        /// Set once by the constructor; every fetch goes through it.
        /// </summary>
        IRequestProvider requestProvider;



        public SitecoreRestService(IRequestProvider requestProvider, ICache cache)
        {
            this.requestProvider = requestProvider;


        }




        /// <summary>
        /// The URL is built by plain string concatenation, so the base endpoint and query settings
        /// must join without a missing or doubled separator.
        /// </summary>
        public async Task<SitecoreDTO> GetSitecoreContentFromServerAsync(string itemID)
        {
            try
            {
                string Endpoint_secondSegmentAPQuery = GlobalSetting.Instance.SitecoreBaseEndpoint + GlobalSetting.Instance.SitecoreAPIQuery;

                var SitecoreContent = await requestProvider.GetAsync<SitecoreDTO>(Endpoint_secondSegmentAPQuery, false);

                return SitecoreContent;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(GetSitecoreContentFromServerAsync));
                return null;
            }
        }

        /// <summary>
        /// SitecoreContentService calls this both for full content loads and for storm text.
        /// </summary>
        public async Task<SitecoreDTO> GetSitecoreOutageMapFromServerAsync()
        {
            try
            {
                string outageMapAPIQuery = GlobalSetting.Instance.SitecoreBaseEndpoint + GlobalSetting.Instance.SitecoreOutageMapAPIQuery;

                var OutageMapContent = await requestProvider.GetAsync<SitecoreDTO>(outageMapAPIQuery, false);

                return OutageMapContent;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(GetSitecoreOutageMapFromServerAsync));
                return null;
            }
        }


        /// <summary>
        /// SitecoreContentService maps this response through its first Text template item.
        /// </summary>
        public async Task<SitecoreDTO> GetSitecoreOmsOutageFromServerAsync()
        {
            try
            {
                string omsAPIQuery = GlobalSetting.Instance.SitecoreBaseEndpoint + GlobalSetting.Instance.SitecoreOmsOutageAPIQuery;

                var OutageMapContent = await requestProvider.GetAsync<SitecoreDTO>(omsAPIQuery, false);

                return OutageMapContent;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(GetSitecoreOmsOutageFromServerAsync));
                return null;
            }
        }

        /// <summary>
        /// PA Schedule Selector items in this response fill PaymentArrangementSelections.
        /// </summary>
        public async Task<SitecoreDTO> GetSitecorePaymentArrangementContentFromServerAsync()
        {
            try
            {
                string paymentArrangementAPIQuery = GlobalSetting.Instance.SitecoreBaseEndpoint + GlobalSetting.Instance.SitecorePaymentArrangementAPIQuery;

                var PaymentArrangementContent = await requestProvider.GetAsync<SitecoreDTO>(paymentArrangementAPIQuery, false);

                return PaymentArrangementContent;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(GetSitecorePaymentArrangementContentFromServerAsync));
                return null;
            }
        }



    }
}
