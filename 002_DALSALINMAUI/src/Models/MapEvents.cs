/*
 * Outage event data: id, start, estimated restore and planned start times, customers affected as a
 * string, cause, status, centre coordinates, area name, outline Points, a BoundingBox, planned
 * flag and order type. OutageMapEvent has each of these too, as observable properties and with
 * CustomersAffected as an int.
 */
using System;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Models
{
    public class MapEvents
    {
        public string OutageEventId { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EstimatedRestoreDateTime { get; set; }
        public DateTime PlannedStartDateTime { get; set; }
        public string CustomersAffected { get; set; }
        public string Cause { get; set; }
        public string Status { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string AreaName { get; set; }
        public DateTime LastUpdated { get; set; }
        public List<Point> Points { get; set; }
        public bool Planned { get; set; }
        public string OrderType { get; set; }
        public BoundingBox BoundingBox { get; set; }
    }
}
