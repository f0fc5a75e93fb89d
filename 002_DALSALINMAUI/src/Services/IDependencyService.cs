/*
 * Returns an instance of reference type T on request through Get.
 */
namespace DALSALIN.MAUI.Services
{
    public interface IDependencyService
    {
        T Get<T>() where T : class;
    }
}
