/*
 * One outage event: times, cause, affected customer count, coordinates, planned flag and status.
 * The DateTime fields are not nullable, so any time missing from the payload stays at
 * DateTime.MinValue. The customer count and coordinates are kept as strings and are not parsed
 * here.
 */
using System;
namespace DALSALIN.MAUI.Services
{
    public class OutageStatusMicroModel
	{
        public DateTime etr { get; set; }
        public DateTime startTime { get; set; }
        public string cause { get; set; }
        public string subCause { get; set; }
        public string outageEventToken { get; set; }
        public string customersAffected { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public DateTime lastUpdated { get; set; }
        public bool planned { get; set; }
        public string orderType { get; set; }
        public string outageEventId { get; set; }
        public string mapCategory { get; set; }
        public string status { get; set; }
        public DateTime plannedStartDateTime { get; set; }
    }
}
