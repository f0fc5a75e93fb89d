/*
 * Forwards Get<T> to MAUI's static DependencyService behind the IDependencyService interface.
 */
using DALSALIN.MAUI.Interfaces;

namespace DALSALIN.MAUI.Services
{
    public class DependencyService : IDependencyService
    {
        public T Get<T>() where T : class
        {
            return Microsoft.Maui.Controls.DependencyService.Get<T>();
        }
    }
}
