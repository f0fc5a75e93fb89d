/*
 * Content model for a start-service landing page, holding titles, header labels, three option
 * title-and-description pairs, popup text and assistance fields, all as strings. No property has a
 * JsonProperty attribute despite the Newtonsoft import, so content keys must equal the property
 * names.
 */
using Newtonsoft.Json;

namespace DALSALIN.MAUI.Models.Sitecore
{
    public class StartSvcLandingPageItem : SiteCoreBaseItem
    {
        #region " SERIALISE PROPERTIES "
        public string StartSvcLandPageTitle { get; set; }

        public string StartSvcHeaderLabel1 { get; set; }

        public string StartSvcHeaderLabel2 { get; set; }

        public string StartSvcHeaderLabel3 { get; set; }

        /// <summary>
        /// The options are numbered fields, so a fourth option needs new properties and matching
        /// content keys.
        /// </summary>
        public string StartSvcOption1Title { get; set; }

        public string StartSvcOption1Desc { get; set; }

        public string StartSvcOption2Title { get; set; }

        public string StartSvcOption2Desc { get; set; }

        public string StartSvcOption3Title { get; set; }

        public string StartSvcOption3Desc { get; set; }

        public string ExistingCustomerPopupTitle { get; set; }

        public string ExistingCustomerPopupMessage { get; set; }

        public string CTA1Title { get; set; }

        public string CTA2LinkTitle { get; set; }

        /// <summary>
        /// GoToWebUrl and AssistanceLink are plain strings; nothing here validates them as URIs.
        /// </summary>
        public string GoToWebUrl { get; set; }

        public string AssistanceContent { get; set; }

        public string AssistanceLinkLabel { get; set; }

        public string AssistanceLink { get; set; }

        public string AssistanceHeader { get; set; }

        public string AssistanceTabName { get; set; }
        #endregion
    }
}
