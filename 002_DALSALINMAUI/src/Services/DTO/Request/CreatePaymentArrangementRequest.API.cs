/*
 * Payment arrangement body with channel, arrangement type, TestRun, frequency, permitted payment
 * count and an InstallmentRequest list. Null strings and a null list are omitted, while
 * NoOfPaymentsPermitted, being an int, is always written.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using DALSALIN.MAUI.Services.DTO.Request;

namespace DALSALIN.MAUI.Services.DTO.Request
{
	public class CreatePaymentArrangementRequest
	{
        #region Fields

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Channel { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string ArrangementType { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string TestRun { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Frequency { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public int NoOfPaymentsPermitted { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public List<InstallmentRequest> Installments { get; set; }

        #endregion
	}
}
