/*
 * Builds a new list of localized delivery region names from the app's resource strings, in a fixed
 * order, on every call.
 */
using DALSALIN.MAUI.Resx;

namespace DALSALIN.MAUI.Utilities;
public static class DeliveryRegionLoad
{
    public static List<string> LoadDeliveryRegionTypes()
    {
        List<string> _deliveryRegionTypes = new()
        {
            AppResources.UnitedStates,
            AppResources.PMBox,
            AppResources.PMB,
            AppResources.Foreign,
            AppResources.Military,
            AppResources.GeneralDelivery
        };
        return _deliveryRegionTypes;
    }

}
