/*
 * Decides from installations whether the stop flow may open the IntoLight page.
 */
using DALSALIN.MAUI.Models;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Interfaces.Services
{
    public interface IIntoLightPageValidation
    {
        bool CanStopFlowNavigateToIntoLightPage(List<Installation> installations);
    }
}
