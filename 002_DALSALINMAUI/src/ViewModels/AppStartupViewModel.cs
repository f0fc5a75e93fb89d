/*
 * Startup screen state that shows activity from the moment it is built, and each time its view
 * appears runs the base logic and then sets the GPS position.
 */
using DALSALIN.MAUI.Helpers;
using DALSALIN.MAUI.Interfaces;
using System;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.ViewModels
{
    public class AppStartupViewModel : ExtendedViewModelBase
    {
        public AppStartupViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {                        
            
            // The busy flag is on before the view first appears, and nothing in this class turns
            // it off.
            IsActivityInProgress = true;
        }
        public override async Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();
            await App.Locator.Helper.SetGpsPosition();
        }
    }
}
