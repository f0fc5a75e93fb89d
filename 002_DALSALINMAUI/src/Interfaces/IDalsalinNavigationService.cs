/*
 * Contract for key-based page navigation with an optional parameter.
 * SetupNavigationWithDefaultPageAsync takes a MAUI Page object rather than a key.
 */
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Interfaces
{
    public interface IDalsalinNavigationService
    {
        string CurrentPageKey { get; }

        Task GoBackAsync();

        Task NavigateToAsync(string pageKey);

        Task NavigateToAsync(string pageKey, object parameter);

        int GetPageNumberForKey(string pageKey);

        Task SetupNavigationWithDefaultPageAsync(Microsoft.Maui.Controls.Page navigationPageKey);
    }
}
