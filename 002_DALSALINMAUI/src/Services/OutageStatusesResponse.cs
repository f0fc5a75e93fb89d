/*
 * Outage status codes with descriptions. IsConnected in GeneralInformationService treats a
 * non-null list here as proof of connectivity.
 */
namespace DALSALIN.MAUI.Services
{
	public class OutageStatusDTO
	{
		public int Id { get; set; }
		public string Description { get; set; }
	}

	public class OutageStatusesResponse
	{
		public List<OutageStatusDTO> OutageStatuses { get; set; }
	}
}
