/*
 * An outage's id, cause and subcause, its start time and its estimated restore time, as plain
 * properties without logic.
 */
namespace DALSALIN.MAUI.Services.DTO.Response
{
    public class OutageStatusResponse
    {
        public string Id { get; set; }

        public string Cause { get; set; }

        public string Subcause { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EstimatedRestoreDateTime { get; set; }
    }
}
