/*
 * An installment plan eligibility result: status, plan type, frequency, eligibility, a reason code
 * and reason, how many installments are permitted, and the installments themselves. Each property
 * just reads and writes its backing field.
 */
namespace DALSALIN.MAUI.Models
{
    public class InstallmentEligibility
    {
        private string _status;
        private string _installmentPlanType;
        private string _frequency;
        private string _eligibility;
        private string _reasonCode;
        private string _reason;
        /// <summary>
        /// Stays 0 until something assigns it.
        /// </summary>
        private int _numberOfInstallmentPermitted;
        private List<Installment> _installments;

        /// <summary>
        /// A new object starts with an empty, non-null Installments list. The setter can still
        /// assign null afterward, so code reading the list later can't count on it being non-null.
        /// </summary>
        public InstallmentEligibility()
        {
            if (Installments == null) {
                Installments = new List<Installment>();
            }       
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string InstallmentPlanType
        {
            get { return _installmentPlanType; }
            set { _installmentPlanType = value; }
        }

        public string Frequency
        {
            get { return _frequency; }
            set { _frequency = value; }
        }

        public string Eligibility
        {
            get { return _eligibility; }
            set { _eligibility = value; }
        }
        
        public string ReasonCode
        {
            get { return _reasonCode; }
            set { _reasonCode = value; }
        }

        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }

        public int NumberOfInstallmentPermitted
        {
            get { return _numberOfInstallmentPermitted; }
            set { _numberOfInstallmentPermitted = value; }
        }

        public List<Installment> Installments
        {
            get { return _installments; }
            set { _installments = value; }
        }
    }
}
