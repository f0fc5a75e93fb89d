/*
 * Outage request body; the string fields are dropped when null, but DeviceLocationId is a long and
 * is always serialized, as 0 when unset.
 */
using Newtonsoft.Json;

namespace DALSALIN.MAUI.Services.DTO.Request
{
	public class CreateOutageRequest
	{
        #region Fields
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string CallbackNumber { get; set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public long DeviceLocationId { get; set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SessionId { get; set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string TransactionId { get; set; }
        #endregion
	}
}
