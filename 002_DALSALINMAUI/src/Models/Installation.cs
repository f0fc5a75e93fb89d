/*
 * Holds the data of one installation with no logic of its own: ids, lease, street light and
 * disconnect details, a move-in window, meter numbers, and eligibility and fraud flags.
 */
namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// One installation of a premise. DivisionId "10" is electric and "20" gas.
    /// </summary>
    public class Installation
    {
        public long InstallationId { get; set; }

        public string DivisionId { get; set; }

        public string Lease { get; set; }

        public double LeaseAmount { get; set; }

        public string LeaseType { get; set; }

        public string StreetLight { get; set; }

        public string DisconnectStatus { get; set; }

        /// <summary>
        /// Left unset, this and the other DateTime properties read as DateTime.MinValue.
        /// </summary>
        public DateTime MoveInDateFrom { get; set; }

        public DateTime MoveInDateTo { get; set; }

        /// <summary>
        /// Null until assigned; nothing here creates the list.
        /// </summary>
        public List<string> MeterNumbers { get; set; }

        public DateTime FutureMoveInDate { get; set; }

        public bool IneligibleForMovein { get; set; }

        public bool FraudExists { get; set; }

        public string BusinessPartnerId { get; set; }

        public DateTime DisconnectDate { get; set; }
    }
}
