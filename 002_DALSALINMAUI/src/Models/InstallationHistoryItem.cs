/*
 * One installation record: its premise, contract account, installation and device location ids,
 * its type and GUID string, its rate schedule, and its open and close dates.
 */
namespace DALSALIN.MAUI.Models
{
    public class InstallationHistoryItem
    {
        public long PremiseId { get; set; }

        public string InstallationGuid { get; set; }

        public string InstallationType { get; set; }

        public long ContractAccountId { get; set; }

        public long InstallationId { get; set; }

        public long DeviceLocationId { get; set; }

        public DateTime OpenDate { get; set; }

        public DateTime CloseDate { get; set; }

        public string RateSchedule { get; set; }
    }
}
