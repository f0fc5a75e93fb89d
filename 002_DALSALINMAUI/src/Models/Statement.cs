/*
 * A statement summary whose dates are held as strings, so no date parsing happens here.
 */
namespace DALSALIN.MAUI.Models
{
    public class Statement
    {
        public string StatementToken { get; set; }

        public string StatementDate { get; set; }

        public string DueDate { get; set; }

        public double AmountDue { get; set; }

        public bool StatementImageAvail { get; set; }
    }
}
