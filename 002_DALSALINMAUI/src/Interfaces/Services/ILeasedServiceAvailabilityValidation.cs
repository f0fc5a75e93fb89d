/*
 * Picks leased installations in the customer's name for an account, and decides whether the stop
 * flow may reach the no-balance page.
 */
using DALSALIN.MAUI.Models;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Interfaces.Services
{
    public interface ILeasedServiceAvailabilityValidation
    {
        List<Installation> GetInstallationOfLeasedAndInCustomerName(List<Installation> installations, string contractAccountId);
        bool CanStopFlowNavigateToNoBalancePage(List<Installation> installations);
    }
}
