/*
 * Holds a payment arrangement's type name and its installments. The constructor starts the list
 * empty, but the setter can still replace it with null.
 */
namespace DALSALIN.MAUI.Models
{
    public class ArrangementDetails
    {
        private string _arrangementType;
        private List<Installment> _installments;

        public ArrangementDetails()
        {
            Installments = new List<Installment>();
        }

        public string ArrangementType
        {
            get { return _arrangementType; }
            set { _arrangementType = value; }
        }

        public List<Installment> Installments
        {
            get { return _installments; }
            set { _installments = value; }
        }
    }
}
