/*
 * Gathers the content items into one object, with one property per item type. lastUpdated and
 * usesStaticContent carry JsonIgnore, so Newtonsoft neither writes nor reads them, and whatever
 * sets them must do so after deserialization.
 */
using System;
using Newtonsoft.Json;

namespace DALSALIN.MAUI.Models.Sitecore
{
    public class SiteCoreRepositoryModel
    {
        [JsonIgnore]
        public DateTime lastUpdated { get; set; }
        [JsonIgnore]
        public bool usesStaticContent { get; set; }

        public FAQPageItem FAQPageItem { get; set; }

        public MobContactPageItem MobContactPageItem { get; set; }

        public HomePageItem HomePageItem { get; set; }

        public StartSvcLandingPageItem StartSvcLandingPageItem { get; set; }

        public BillingDetailPageItem BillingDetailPageItem { get; set; }

        public MobileErrorMessagesItem MobileErrorMessagesItem { get; set; }

        public OutageMapItem OutageMapItem { get; set; }

        public PaymentArrangementItem PaymentArrangementItem { get; set; }

        public PartialStartServiceApplicationItem PartialStartServiceApplicationItem { get; set; }

        public SSTRenewablesSelection SSTRenewablesSelection { get; set; }

        /// <summary>
        /// A single RenewablesItem kept next to the list inside SSTRenewablesSelection.
        /// </summary>
        public RenewablesItem RenewablesItem { get; set; }
    }
}
