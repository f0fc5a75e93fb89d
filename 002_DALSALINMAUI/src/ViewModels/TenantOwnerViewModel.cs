/*
 * Takes the tenant/owner choice into the start-service address step. The Verify Address command
 * replaces the shared StartServiceManager's premise details with a new empty object, stores
 * IsOwner there and opens the service address page.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels
{
    public class TenantOwnerViewModel : ExtendedViewModelBase
    {
        /// <summary>
        /// Bound from the view and read only when the command runs.
        /// </summary>
        public bool IsOwner { get; set; }

        public RelayCommand VerifyAddressCommand { get; set; }

        public TenantOwnerViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
            VerifyAddressCommand = new RelayCommand(async () =>
            {
                await NavigateToVerifyAddressPageAsync();
            });
        }

        public async Task NavigateToVerifyAddressPageAsync()
        {
            // Replacing the premise details clears any address data left from an earlier pass
            // through the flow.
            StartServiceManager.Instance.PremiseDetails = new PremiseInstallation();
            StartServiceManager.Instance.IsOwner = IsOwner;
           await navigationService.NavigateToAsync("StartServiceServiceAddressPage");
        }
    }
}
