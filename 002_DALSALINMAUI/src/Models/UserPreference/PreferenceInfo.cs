/*
 * Holds a subset of NotificationPreference's fields under PascalCase names; it has no subcategory,
 * source, frequency, terms status, SAP or device token fields.
 */
using System.Collections.Generic;

namespace DALSALIN.MAUI.Models.UserPreference
{
    public class PreferenceInfo
    {
        public int BpId { get; set; }
        public long ContractAccountId { get; set; }
        public string Category { get; set; }
        public string PreferenceType { get; set; }
        public string Channel { get; set; }
        public string ContactType { get; set; }
        public string ContactValue { get; set; }
        public bool IsSubscribed { get; set; }
        public string TermsAcceptedDate { get; set; }
        public string CreatedDate { get; set; }
        public string LastUpdated { get; set; }
        public bool DoNotDisturb { get; set; }
        public string DoNotDisturbStart { get; set; }
        public string DoNotDisturbEnd { get; set; }
        public Dictionary<string, string> Attributes { get; set; }
    }
}
