/*
 * Data holder for one account interaction record: its type from the Constants InteractionRecord
 * enum, a code group, a note, identifiers and a token dictionary.
 */
using static DALSALIN.MAUI.Utilities.Constants;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Models.Account
{
    public class AccountInteractionRecord
    {
        public InteractionRecord.InteractionType InteractionType { get; set; }

        public string CodeGroup { get; set; }

        public string Note { get; set; }

        public string BusinessPartnerId { get; set; }

        public string PremiseId { get; set; }

        public string BusinessAgreementId { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Not initialised here, so it is null until assigned.
        /// </summary>
        public Dictionary<string, string> Tokens { get; set; }

    }
}
