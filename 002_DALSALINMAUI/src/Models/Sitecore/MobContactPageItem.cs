/*
 * Content model for a contact page that derives from SiteCoreBaseItem and adds only string
 * properties. None of them has a JsonProperty attribute although Newtonsoft.Json is imported, so
 * each is filled from the JSON key matching its own property name. Renaming a property therefore
 * changes which key fills it.
 */
using Newtonsoft.Json;
using DALSALIN.MAUI;
using DALSALIN.MAUI.Models.Sitecore;

namespace DALSALIN.MAUI.Models.Sitecore
{
    public class MobContactPageItem : SiteCoreBaseItem
    {
        #region " SERIALISE PROPERTIES "
        public string ContactLandingPageTitle { get; set; }

        public string ContactFormTitle { get; set; }

        public string ContactFormTitle2 { get; set; }

        public string CompleteFormLinkTitle { get; set; }

        public string CustSvcLabelTitle { get; set; }

        public string CustSvcLabelPhone { get; set; }

        /// <summary>
        /// The hours labels are three separate numbered fields rather than a list, so a fourth line
        /// needs a new property and a matching content key.
        /// </summary>
        public string CustSvcHrsLabel1 { get; set; }

        public string CustSvcHrsLabel2 { get; set; }

        public string CustSvcHrsLabel3 { get; set; }

        public string CustSvcTTYLabel { get; set; }

        public string CustSvcTTYPhone { get; set; }

        public string CustSvcTRSLabel { get; set; }

        public string CustSvcTRSPhone { get; set; }

        public string ContactFormPage2Title { get; set; }

        /// <summary>
        /// The warning labels follow the same numbered pattern; WarningLabelPhone is kept as text,
        /// not a parsed number.
        /// </summary>
        public string WarningLabel1 { get; set; }

        public string WarningLabel2 { get; set; }

        public string WarningLabel3 { get; set; }

        public string WarningLabelPhone { get; set; }

        public string InquiryLabel { get; set; }

        public string RelatedFAQLabel { get; set; }

        public string InquiryHelpLabel { get; set; }

        public string FeedbackTopicSelectLabel { get; set; }

        public string FeedbackMessageLabel { get; set; }

        public string FeedbackPlaceHolderText { get; set; }

        public string ConfirmFeedbackPageTitle { get; set; }

        public string FeedbackConfirmedLabel1 { get; set; }

        public string FeedbackConfirmedLabel2 { get; set; }

        public string FeedbackConfirmedLabel3 { get; set; }

        public string EnergyAdvisor { get; set; }

        public string CustomerCareCenter { get; set; }

        public string EnergyAdvisorPhoneNumber { get; set; }

        public string ConstructionServiceTiming { get; set; }

        /// <summary>
        /// Plain string; nothing here checks its format.
        /// </summary>
        public string ToEmail { get; set; }

        #endregion
    }
}
