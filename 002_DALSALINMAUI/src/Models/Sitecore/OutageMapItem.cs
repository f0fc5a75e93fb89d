/*
 * Content model for outage map and related alert text, extending SiteCoreBaseItem. Nearly every
 * property has a Newtonsoft JsonProperty attribute that maps it to a content field name containing
 * spaces, so the C# name and the JSON key differ; Content alone has no attribute and binds by its
 * own name. Several mappings are not a direct rename (PSPSOutageSummary reads DetailsBody,
 * ActiveEventsTitle reads PSPS Active Events, AlertLandingTitle reads APP Landing Page Header), so
 * search by JSON key, not property name. All values are strings, including colors, heights and
 * show flags, so any parsing happens in the code that uses them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Models.Sitecore
{
    public class OutageMapItem : SiteCoreBaseItem
    {
        #region " SERIALIZE ONLY PROPERTIES "
        /// <summary>
        /// The attribute string is the key looked up in the content JSON; if it no longer matches,
        /// Newtonsoft leaves the property null without raising an error.
        /// </summary>
        [JsonProperty("Select Location Text")]
        public string SelectLocationText { get; set; }

        [JsonProperty("Start Time Text")]
        public string StartTimeText { get; set; }

        [JsonProperty("Outage Notification Sub Heading")]
        public string OutageNotificationSubHeading { get; set; }

        [JsonProperty("Valid Phone Number")]
        public string ValidPhoneNumber { get; set; }

        [JsonProperty("Email Text")]
        public string EmailText { get; set; }

        [JsonProperty("Customer Affected Text")]
        public string CustomerAffectedText { get; set; }

        [JsonProperty("Email Address")]
        public string EmailAddress { get; set; }

        [JsonProperty("Phone Number")]
        public string PhoneNumber { get; set; }

        [JsonProperty("MyOutage Notify Text")]
        public string MyOutageNotifyText { get; set; }

        [JsonProperty("Total Outages Text")]
        public string TotalOutagesText { get; set; }

        [JsonProperty("Confirmation Summary")]
        public string ConfirmationSummary { get; set; }

        /// <summary>
        /// The key, Validate Email Address, and not the property name ValidEmailAddress, decides
        /// what fills this property.
        /// </summary>
        [JsonProperty("Validate Email Address")]
        public string ValidEmailAddress { get; set; }

        [JsonProperty("Outage Notification Title")]
        public string OutageNotificationTitle { get; set; }

        [JsonProperty("Search Help Text")]
        public string SearchHelpText { get; set; }

        /// <summary>
        /// The four tracker status texts are mapped one by one and appear out of numeric order;
        /// each key carries its own number.
        /// </summary>
        [JsonProperty("Outage Tracker Status 2 Text")]
        public string OutageTrackerStatus2Text { get; set; }

        [JsonProperty("Show Hide Text")]
        public string ShowHideText { get; set; }

        [JsonProperty("Outage Tracker Status 4 Text")]
        public string OutageTrackerStatus4Text { get; set; }

        [JsonProperty("No Outage Description")]
        public string NoOutageDescription { get; set; }

        /// <summary>
        /// The key text must be kept as written in the content, spelling included, for the binding
        /// to find it.
        /// </summary>
        [JsonProperty("My Outage Summmary Content")]
        public string MyOutageSummaryContent { get; set; }

        [JsonProperty("MyOutage Title")]
        public string MyOutageTitle { get; set; }

        [JsonProperty("Outage Details Title")]
        public string OutageDetailsTitle { get; set; }

        [JsonProperty("Bottom Info Text")]
        public string BottomInfoText { get; set; }

        [JsonProperty("Report An Outage Button Text")]
        public string ReportAnOutageButtonText { get; set; }

        [JsonProperty("Show More Text")]
        public string ShowMoreText { get; set; }

        [JsonProperty("Outage Tracker Status 1 Text")]
        public string OutageTrackerStatus1Text { get; set; }

        [JsonProperty("Last Update Text")]
        public string LastUpdateText { get; set; }

        [JsonProperty("Active Outage Summary")]
        public string ActiveOutageSummary { get; set; }

        /// <summary>
        /// DetailsBody fills PSPSOutageSummary, a property name unrelated to its key.
        /// </summary>
        [JsonProperty("DetailsBody")]
        public string PSPSOutageSummary { get; set; }
        [JsonProperty("Layer Outage Text")]
        public string LayerOutageText { get; set; }

        [JsonProperty("Outage Notification Heading")]
        public string OutageNotificationHeading { get; set; }

        [JsonProperty("My Outage Customer Affected Text")]
        public string MyOutageCustomerAffectedText { get; set; }

        [JsonProperty("No Outage")]
        public string NoOutage { get; set; }

        [JsonProperty("Outage Tracker Status 3 Text")]
        public string OutageTrackerStatus3Text { get; set; }

        [JsonProperty("Cause Text")]
        public string CauseText { get; set; }

        [JsonProperty("List View Title")]
        public string ListViewTitle { get; set; }

        [JsonProperty("Estimate Restoration Time Text")]
        public string EstimateRestorationTimeText { get; set; }

        [JsonProperty("Phone Text")]
        public string PhoneText { get; set; }

        [JsonProperty("Social Media Text")]
        public string SocialMediaText { get; set; }

        /// <summary>
        /// No attribute, so this binds to a key named Content.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Last Updated Text is a different key from Last Update Text above, and each fills its own
        /// property.
        /// </summary>
        [JsonProperty("Last Updated Text")]
        public string LastUpdatedText { get; set; }

        [JsonProperty("Cancel Text")]
        public string CancelText { get; set; }

        [JsonProperty("Notify Me Text")]
        public string NotifyMeText { get; set; }

        [JsonProperty("Close Button Text")]
        public string CloseButtonText { get; set; }

        [JsonProperty("Confirmation Text")]
        public string ConfirmationText { get; set; }

        [JsonProperty("Active Outage Title")]
        public string ActiveOutageTitle { get; set; }

        [JsonProperty("PSPS Active Events")]
        public string ActiveEventsTitle { get; set; }

        [JsonProperty("Submit Text")]
        public string SubmitText { get; set; }

        [JsonProperty("Legend Title")]
        public string LegendTitle { get; set; }

        [JsonProperty("Help Text")]
        public string HelpText { get; set; }

        /// <summary>
        /// The APP keys map to Alert-prefixed or differently named properties, so the names on the
        /// two sides do not line up.
        /// </summary>
        [JsonProperty("APP Landing Page Header")]
        public string AlertLandingTitle { get; set; }

        [JsonProperty("APP Outage Tab Header")]
        public string AlertOutageTitle { get; set; }

        [JsonProperty("APP Outage Page Body")]
        public string AlertOutageText { get; set; }

        [JsonProperty("APP Landing Page Body")]
        public string AlertLandingText { get; set; }

        /// <summary>
        /// Colors arrive as strings; nothing here checks their format.
        /// </summary>
        [JsonProperty("APP Landing Background Color")]
        public string AlertLandingHeaderColor { get; set; }

        [JsonProperty("APP Outage Tab Background Color")]
        public string AlertOutageHeaderColor { get; set; }

        /// <summary>
        /// Show flags are strings, not bools, so callers must interpret the text themselves.
        /// </summary>
        [JsonProperty("APP Show Landing Page Alert")]
        public string ShowLandingAlert { get; set; }

        [JsonProperty("APP Show Outage Tab Alert")]
        public string ShowOutageAlert { get; set; }

        /// <summary>
        /// Heights are strings too; any numeric conversion happens where they are used.
        /// </summary>
        [JsonProperty("APP Landing Page Height")]
        public string LandingAlertHeight { get; set; }

        [JsonProperty("APP Outage Tab Height")]
        public string OutageAlertHeight { get; set; }

        /// <summary>
        /// The key Outage ID Text fills OutageEventIDText.
        /// </summary>
        [JsonProperty("Outage ID Text")]
        public string OutageEventIDText { get; set; }

        /// <summary>
        /// The Event keys have no spaces, unlike most keys in this class, and must match exactly as
        /// written.
        /// </summary>
        [JsonProperty("EventFooter")]
        public string EventFooter { get; set; }

        [JsonProperty("EventHeader")]
        public string EventHeader { get; set; }

        [JsonProperty("EventWarning")]
        public string EventWarning { get; set; }

        [JsonProperty("EventImminent")]
        public string EventImminent { get; set; }

        [JsonProperty("EventInitiated")]
        public string EventInitiated { get; set; }

        [JsonProperty("EventRestoring")]
        public string EventRestoring { get; set; }

        /// <summary>
        /// The key Impact Text fills ImpactedLabel.
        /// </summary>
        [JsonProperty("Impact Text")]
        public string ImpactedLabel { get; set; }

        /// <summary>
        /// Reads PSPSAnticipatedStartTimeLabel; this is separate from StartTimeText, which reads
        /// Start Time Text.
        /// </summary>
        [JsonProperty("PSPSAnticipatedStartTimeLabel")]
        public string StartTimeLabel { get; set; }
        #endregion
    }
}
