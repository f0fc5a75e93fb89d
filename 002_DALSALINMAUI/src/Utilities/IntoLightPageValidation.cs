using System.Collections.Generic;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// IntoLight Page Validation
    /// </summary>
    public class IntoLightPageValidation : IIntoLightPageValidation
    {
        /// <summary>
        /// Cans the stop flow navigate to into light page.
        /// </summary>
        /// <param name="installations">Collection of into light page installations</param>
        /// <returns>
        /// <c>true</c> if [can stop flow navigate to into light page];
        /// otherwise, <c>false</c>.
        /// </returns>
        public bool CanStopFlowNavigateToIntoLightPage(List<Installation> installations)
        {
            // Returns true at the first installation with a non-null, non-empty StreetLight value.
            // An empty list returns false, and a null list throws when it is enumerated.
            foreach (Installation installation in installations)
            {
                if (!string.IsNullOrEmpty(installation.StreetLight))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
