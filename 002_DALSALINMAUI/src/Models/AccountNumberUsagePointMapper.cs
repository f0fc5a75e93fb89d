/*
 * Pairs an account number with its legacy usage point record.
 */
namespace DALSALIN.MAUI.Models
{
    public class AccountNumberUsagePointMapper
    {
        public string AccountNumber { get; set; }
        public LegacyUsagePoint UsagePointValue { get; set; }
    }
}
