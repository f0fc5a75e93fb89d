/*
 * Exposes a single call, closeApplication, for closing the running application.
 */
namespace DALSALIN.MAUI.Services.Dependency
{
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
