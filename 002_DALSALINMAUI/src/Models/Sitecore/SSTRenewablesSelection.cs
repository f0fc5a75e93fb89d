/*
 * Holds renewable option content: two list strings and a list of RenewablesItem, each item
 * carrying display text and a TermsAndConditionsType.
 */
using DALSALIN.MAUI.Enums;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Models.Sitecore
{
    public class SSTRenewablesSelection
    {
        public string ElectricRenewablesList { get; set; }
        public string GasRenewablesList { get; set; }
        /// <summary>
        /// A public field, not a property; Newtonsoft still serializes public fields, and it is
        /// null until assigned.
        /// </summary>
        public List<RenewablesItem> RenewablesItems;
    }

    public class RenewablesItem
    {
        public string ItemID { get; set; }
        public string RenewablesDescription { get; set; }
        public string DisplayName { get; set; }
        public string RenewablesHeadline { get; set; }
        public string RenewableTypeTitle { get; set; }
        public TermsAndConditionsType RenewableTCType { get; set; }
    }
}
