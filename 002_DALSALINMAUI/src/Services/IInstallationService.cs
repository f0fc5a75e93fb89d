using DALSALIN.MAUI.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace DALSALIN.MAUI.Services
{
    /// <summary>
    /// Reads installations by premise id; both calls cache by default.
    /// </summary>
    public interface IInstallationService
    {
        /// <summary>
        /// Gets active premise installation
        /// </summary>
        /// <param name="premiseId"></param>
        /// <param name="useCache"></param>
        /// <returns></returns>
        Task<Models.PremiseInstallation> GetPremiseInstallations(long premiseId, bool useCache = true);
        /// <summary>
        /// History is a separate call from the active installation, so each can be cached and
        /// refreshed on its own.
        /// </summary>
        Task<List<InstallationHistoryItem>> GetPremiseInstallationHistory(long premiseId, bool useCache = true);
    }
}
