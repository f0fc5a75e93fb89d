/*
 * A statement history entry whose dates are kept as strings, unlike StatementDetail's DateTime
 * fields.
 */
namespace DALSALIN.MAUI.Models
{
    public class StatementMS
    {
        public long statementDocumentId { get; set; }

        public string statementDate { get; set; }

        public string dueDate { get; set; }

        public double statementAmount { get; set; }
    }
}
