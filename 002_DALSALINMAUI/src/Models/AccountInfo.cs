namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// A contract account as the app shows it, mapped from the accounts and account details calls.
    /// </summary>
    public class AccountInfo : AccountBase
    {
        public DateTime DueDate { get; set; }

        public DateTime LastStatementDueDate { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime StopDate { get; set; }

        public double PayAmount { get; set; }

        public double PastDueAmount { get; set; }

        public string FeeIndicator { get; set; }

        public string DunningStatus { get; set; }

        public bool Ebill { get; set; }

        public string billConsolidator { get; set; }

        public bool IsAutoPayEnabled { get; set; }

        public bool budgetBill { get; set; }

        public bool HasCarbon { get; set; }

        public bool HasSolar { get; set; }

        public bool HasGreenPower { get; set; }

        public bool IsFixAddress { get; set; }

        public bool IsAccountActive { get; set; }

        public int numOfDaysClosed { get; set; }

        public AddressInfo MailingAddress { get; set; }

        // The same contract account, as a picker finds the saved last-viewed copy among the listed ones.
        public override bool Equals(object obj) => obj is AccountInfo other && other.AccountNumber?.Trim() == AccountNumber?.Trim();

        public override int GetHashCode() => AccountNumber?.Trim().GetHashCode() ?? 0;
    }
}
