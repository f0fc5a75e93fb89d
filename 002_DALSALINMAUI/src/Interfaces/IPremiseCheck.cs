/*
 * Runs premise checks over installations: one failure type for a start check with storm mode taken
 * into account, or a list for a move-out check.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services.DTO;

namespace DALSALIN.MAUI.Interfaces
{
    public interface IPremiseCheck
    {
        public PremiseCheckFailureType PerformPremiseCheck(List<Installation> activeInstalltions, bool isDALSALINInStormMode);

        public List<PremiseCheckFailureType> PerformMoveOutPremiseCheck(AccountInfo account, List<Installation> installations, List<ContractItem> contractItems);
    }
}
