/*
 * Names a destination page and the selected navigation bar icon.
 */
using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.Models
{
    public class NavigationInfo
    {
        public string DestinagePage { get; set; }
        public NavigationBarIconType SelectedBarIcon { get; set; }
    }
}
