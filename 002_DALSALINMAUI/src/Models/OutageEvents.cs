/*
 * Bundles map availability settings, two OutageMapEvent lists (OutageMapEvents and MapEvents) and
 * a last-updated time.
 */
using System;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Models
{
    public class OutageEvents
    {
        public OutageMapDownTime OutageMapDownTime { get; set; }
        public List<OutageMapEvent> OutageMapEvents { get; set; }
        public List<OutageMapEvent> MapEvents { get; set; }
        public DateTime LastUpdated { get; set; }
    }
}
