/*
 * One notification preference with lowercase property names: owner ids, category and subcategory,
 * channel and contact details, subscription and terms state, a do-not-disturb window, device
 * tokens and free-form attributes. NotificationPreferenceSet groups a list of them under one
 * preferenceType string.
 */
using DALSALIN.MAUI.Enums;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Models.UserPreference
{
    public class NotificationPreference
    {
        #region Request
        /// <summary>
        /// Id widths differ: bpId is int, contractAccountId and sourceId are long, and primaryBpId
        /// is double.
        /// </summary>
        public int bpId { get; set; }

        public long contractAccountId { get; set; }
        public long sourceId { get; set; }
        public string category { get; set; }

        public string subCategory { get; set; }
        public string sourceSystem { get; set; }    
        public string preferenceType { get; set; }
        public string channel { get; set; }
        public string contactType { get; set; }
        public int contactFrequency { get; set; }
        public string contactValue { get; set; }
        public bool isSubscribed { get; set; }
        /// <summary>
        /// Terms, created and last-updated dates are strings, as are the do-not-disturb start and
        /// end, so this model does no date parsing.
        /// </summary>
        public string termsAcceptedDate { get; set; }
        public TermsAcceptedStatus termsAcceptedStatus { get; set; }
        public string createdDate { get; set; }
        public string lastUpdated { get; set; }
        public bool doNotDisturb { get; set; }
        public string doNotDisturbStart { get; set; }
        public string doNotDisturbEnd { get; set; }
        public string mobileDevice { get; set; }
        public string sapId { get; set; }
        public List<string> mobileDeviceTokens { get; set; }
        public double primaryBpId { get; set; }
        public Dictionary<string, string> attributes { get; set; }
        #endregion
    }

    public class NotificationPreferenceSet
    {
        public string preferenceType { get; set; }
        public List<NotificationPreference> preferences { get; set; }
    }
}
