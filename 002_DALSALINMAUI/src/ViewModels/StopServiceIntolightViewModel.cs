/*
 * Decides where the stop-service flow goes after the street-lighting step. On Next it asks the
 * leased-service validator which of the shared manager's installations are leased and in the
 * customer's name for the stored contract account. It then opens the leased-equipment page when
 * any exist, and the date-selection page otherwise.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels
{
    public class StopServiceIntolightViewModel : ExtendedViewModelBase
    {
        private ILeasedServiceAvailabilityValidation leasedServiceAvailabilityValidation;
        public StopServiceIntolightViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService,ILeasedServiceAvailabilityValidation leasedServiceAvailabilityValidation) : base(navigationService, dialogService)
        {
            this.leasedServiceAvailabilityValidation = leasedServiceAvailabilityValidation;
            OnTapNext = new RelayCommand(async () =>
            {
                await ExecuteOnTapNextAsync();
            });
        }

        public async Task ExecuteOnTapNextAsync()
        {
            try
            {
                var leasedItems = leasedServiceAvailabilityValidation.GetInstallationOfLeasedAndInCustomerName(StopServiceManager.StopServiceManagerInstance.Installations, StopServiceManager.StopServiceManagerInstance.ContractAccountID);
                // A null result fails the `?.Count > 0` test, so it is treated like an empty list
                // and leads to date selection.
                if (leasedItems?.Count > 0)
                {
                    await navigationService.NavigateToAsync("StopServiceLeasedEquipmentPage");
                }
                else
                {
                    await navigationService.NavigateToAsync("StopServiceDateSelectionPage");
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the user stays on this page and sees no message.
                App.Telemetry.Error(ex, GetType(), "ExecuteOnTapNextAsync");
            }
        }

        #region PublicProperties

        public RelayCommand OnTapNext { get; set; }

        #endregion
    }
}
