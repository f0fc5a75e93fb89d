using System.Collections.Generic;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Lease Service Availability check.
    /// </summary>
    public class LeasedServiceAvailabilityValidation : ILeasedServiceAvailabilityValidation
    {
        /// <summary>
        /// Installations of leased and in customer names.
        /// </summary>
        List<Installation> installationsInOwnersName;

        /// <summary>
        /// Installation details with lease amount.
        /// </summary>
        public static List<Installation> InstallationWithLeaseAmount;

        /// <summary>
        /// Gets the installation of leased and in customer name.
        /// </summary>
        /// <param name="installations">The installations.</param>
        /// <param name="contractAccountId">The contract account identifier.</param>
        /// <returns>List of installation details.</returns>
        public List<Installation> GetInstallationOfLeasedAndInCustomerName(List<Installation> installations, string contractAccountId)
        {
            // Each call builds a new list, so later calls do not change a list returned earlier.
            // Only a non-null, non-empty Lease value selects an installation.
            installationsInOwnersName = new List<Installation>();
            foreach (Installation installation in installations)
            {
                //if the lease indicator is not empty it means we are dealing with leased service
                if (!string.IsNullOrEmpty(installation.Lease))
                {
                    installationsInOwnersName.Add(installation);
                }
            }

            return installationsInOwnersName;
        }

        /// <summary>
        /// To check user navigates to No Balance page or Make payment page.
        /// </summary>
        /// <param name="installations">Collection of installations.</param>
        /// <returns>
        /// <c>true</c> if [can stop flow navigate to no balance page];
        /// otherwise, <c>false</c>.
        /// </returns>
        public bool CanStopFlowNavigateToNoBalancePage(List<Installation> installations)
        {
            // InstallationWithLeaseAmount is static, so each call replaces the list shared by
            // every instance. It holds only the installations from the latest call.
            InstallationWithLeaseAmount = new List<Installation>();

            bool isInstallationWithLeaseAmount = false;
            foreach (Installation installation in installations)
            {
                // Only strictly positive amounts count; zero or negative amounts are left out. The
                // loop always runs to the end, so the static list collects every matching
                // installation, not just the first.
                if (installation.LeaseAmount > 0.0)
                {
                    InstallationWithLeaseAmount.Add(installation);

                    //At least one installation lease amount should be greater than zero to navigate no balance page
                    isInstallationWithLeaseAmount = true;
                }
            }

            // An empty list gives false and leaves the static list empty.
            return isInstallationWithLeaseAmount;
        }
    }
}
