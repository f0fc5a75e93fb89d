namespace DALSALIN.MAUI.Services.DTO
{
    /// <summary>
    /// A contract of a contract account, with the move-out (MO) and move-in (MI) dates it allows.
    /// </summary>
    public class ContractItem
    {
        public long PremiseID { get; set; }

        public string BusinessAgreementID { get; set; }

        public double SecDepositAmt { get; set; }

        public DateTime AllowMODteFrom { get; set; }

        public DateTime AllowMODteTo { get; set; }

        public DateTime AllowMIDteFrom { get; set; }

        public DateTime AllowMIDteTo { get; set; }
    }
}
