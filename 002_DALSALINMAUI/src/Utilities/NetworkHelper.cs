/*
 * Reports whether the device has internet access, as a bool or as localized status text, using
 * MAUI's Connectivity.
 */
using Microsoft.Maui.Networking;
using DALSALIN.MAUI.Resx;

namespace DALSALIN.MAUI.Utilities;

public class NetworkHelper : ContentPage
{
    public static bool hasNetworkAccess()
    {
        // Only NetworkAccess.Internet counts; constrained or local-only access returns false.
        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
        {
            return true;
        }

        return false;
    }

    public static string GetNetworkAccessStatus()
    {
        if (Connectivity.Current.NetworkAccess != NetworkAccess.Internet)
            return AppResources.NetworkNotConnected;
        else
            return AppResources.NetworkConnected;
    }
}
