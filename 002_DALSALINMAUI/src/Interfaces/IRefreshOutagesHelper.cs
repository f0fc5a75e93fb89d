/*
 * Loads outage map events for the signed-in user.
 */
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Interfaces
{
    public interface IRefreshOutagesHelper
    {
        Task SetAuthenticatedUserOutageMapEventsAsync();
    }
}
