/*
 * Chooses a row template for each bound item: electric and gas installations get
 * GasElectricTemplate, and every other InstallationType gets LeasedServiceTemplate.
 */
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Utilities
{
    public class LeasedEquipmentDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate GasElectricTemplate { get; set; }
        public DataTemplate LeasedServiceTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items must be InstallationWrapper; any other object makes this null, and the next
            // line throws.
            var installationWrapper = item as InstallationWrapper;
           
            if(installationWrapper.InstallationType == InstallationType.ELECTRIC || installationWrapper.InstallationType == InstallationType.GAS)
            {
                return GasElectricTemplate;
            }
            else
            {
                return LeasedServiceTemplate;
            }
            
        }
    }
}
