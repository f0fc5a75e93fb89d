namespace DALSALIN.MAUI.Models.Outage
{
    /// <summary>
    /// One service location of the signed-in customer in the my-outage picker: Text is the
    /// location's address and AccountNumber its contract account.
    /// </summary>
    public class OutageAddressPickerItem
    {
        public string AccountNumber { get; set; }
        public string Text { get; set; }

        public override string ToString() => AccountNumber;
    }
}
