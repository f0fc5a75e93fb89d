/*
 * Content model holding a list of payment arrangement selections, each a SiteCoreBaseItem whose
 * heading, description, installment counts and key are mapped with JsonProperty. Clone returns a
 * shallow copy made with MemberwiseClone.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Models.Sitecore
{
    public class PaymentArrangementItem : SiteCoreBaseItem
    {
        #region "PaymentArrangement"

        public List<PaymentArrangementSelection> PaymentArrangementSelections { get; set; }

        #endregion
    }

    public class PaymentArrangementSelection : SiteCoreBaseItem, ICloneable
    {
        #region "PaymentArrangement"

        [JsonProperty("PASelectorHeading")]
        public string Heading { get; set; }

        [JsonProperty("PASelectorDescription")]
        public string Description { get; set; }

        /// <summary>
        /// Read as an int, so the JSON value must convert to a number; no check against
        /// MaximumInstallmentCount is made here.
        /// </summary>
        [JsonProperty("Default Selected Installment")]
        public int DefaultIntallmentCount { get; set; }

        [JsonProperty("Maximum Payments")]
        public int MaximumInstallmentCount { get; set; }

        [JsonProperty("No Of Payments Text")]
        public string NumberOfPaymentText { get; set; }

        [JsonProperty("PASelectorKeyValue")]
        public string SelectionKeyValue { get; set; }

        /// <summary>
        /// A string, not a bool, so callers compare its text.
        /// </summary>
        [JsonProperty("Is Default Selected Key")]
        public string IsSelected { get; set; }

        #endregion

        #region methods

        public object Clone()
        {
            // Shallow copy: any reference-type fields are shared with the original, while
            // reassigning a string on the copy leaves the original unchanged.
            return MemberwiseClone();
        }
        #endregion
    }
}
