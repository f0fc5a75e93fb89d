/*
 * Bundles twelve visibility flags for the outage map screen into one value, so a single object
 * describes which panels, buttons and bars show in a given mode. The flags are public mutable
 * fields with no change notification, and the constructor sets all twelve from its arguments.
 */
namespace DALSALIN.MAUI.Models
{
    public class OutageMapScreenMode
    {
        public bool isSearchBarVisible;
        public bool isUserOutageDetailsVisible;
        public bool isOutageDetailsVisible;
        public bool isMyOutageVisible;
        public bool isStormOutageButtonVisible;
        public bool isBottomScreenTabBarVisible;
        public bool isSearchBarNameVisible;
        public bool isReportOutageButtonVisible;
        public bool isActiveOutagesButtonVisible;
        public bool isPSPSEventVisible;
        public bool isPSPSSummaryVisible;
        public bool isPlannedOutageSummaryVisible;

        /// <summary>
        /// All arguments are positional bools, so order is the only guard: isPSPSEventVisible comes
        /// fourth, ahead of isMyOutageVisible, unlike the field order above; new
        /// OutageMapScreenMode(true, false, false, true, ...) turns on the search bar and the PSPS
        /// event, not My Outage.
        /// </summary>
        public OutageMapScreenMode(
            bool isSearchBarVisible, 
            bool isUserOutageDetailsVisible, 
            bool isOutageDetailsVisible, 
            bool isPSPSEventVisible,
            bool isMyOutageVisible, 
            bool isStormOutageButtonVisible, 
            bool isBottomScreenTabBarVisible,
            bool isSearchBarNameVisible,
            bool isReportOutageButtonVisible,
            bool isActiveOutagesButtonVisible,
            bool isPSPSSummaryVisible,
            bool isPlannedOutageSummaryVisible)
        {
            this.isUserOutageDetailsVisible = isUserOutageDetailsVisible;
            this.isOutageDetailsVisible = isOutageDetailsVisible;
            this.isMyOutageVisible = isMyOutageVisible;
            this.isPSPSEventVisible = isPSPSEventVisible;
            this.isStormOutageButtonVisible = isStormOutageButtonVisible;
            this.isBottomScreenTabBarVisible = isBottomScreenTabBarVisible;
            this.isSearchBarNameVisible = isSearchBarNameVisible;
            this.isSearchBarVisible = isSearchBarVisible;
            this.isReportOutageButtonVisible = isReportOutageButtonVisible;
            this.isActiveOutagesButtonVisible = isActiveOutagesButtonVisible;
            this.isPSPSSummaryVisible = isPSPSSummaryVisible;
            this.isPlannedOutageSummaryVisible = isPlannedOutageSummaryVisible;
        }
    }
}
