/*
 * Supplies the app's version string from the platform layer.
 */
namespace DALSALIN.MAUI.Interfaces
{
    public interface IDevicePlatform
    {
        string GetAppVersion();
    }
}
