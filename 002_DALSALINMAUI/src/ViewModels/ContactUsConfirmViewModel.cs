using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.UserPreference;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Helpers;
using System.Resources;

namespace DALSALIN.MAUI.ViewModels
{
  /// <summary>
  /// ContactUsConfirmViewModel ViewModel Class
  /// </summary>
  public class ContactUsConfirmViewModel : ExtendedViewModelBase
    {
        /// <summary>
        /// ContactModel for Text handling from Sitecore
        /// </summary>
        private Models.Sitecore.MobContactPageItem _ContactModel = new Models.Sitecore.MobContactPageItem();
        private INotificationService _notificationService;

        /// <summary>
        /// sets value to launch homepage
        /// </summary>
        public RelayCommand LaunchHomeCommand { get; set; }
        private string _MessageText;

        /// <summary>
        /// message text shown on the page
        /// </summary>
        public string MessageText
        {
            get => _MessageText;
            set => SetProperty(ref  _MessageText, value);
        }

        /// <summary>
        /// Model holding Sitecore model Values
        /// </summary>
        public Models.Sitecore.MobContactPageItem ContactModel
        {
            get => _ContactModel;
            set => SetProperty(ref  _ContactModel, value);
        }

        /// <summary>
        /// View model shown after a contact request; the home button picks its target from sign-in
        /// state.
        /// </summary>
        public ContactUsConfirmViewModel(IDalsalinNavigationService navigationService, 
            IDialogService dialogService, INotificationService notificationService
            ) : base(navigationService, dialogService)
        {
            // Page text is taken from the Sitecore content loaded at the time of construction;
            // later content changes are not picked up unless ContactModel is set again.
            ContactModel = App.SitecoreContent.MobContactPageItem;
            // Stored but not used by navigation here, which checks the authentication service
            // instead.
            this._notificationService = notificationService;
            LaunchHomeCommand = new RelayCommand(async () =>
            {
                await this.NavigateToHomePageAsync();
            });
        }

        /// <summary>
        /// Navigates home
        /// Use authentication service instead of notification service.
        /// </summary>
        public async Task NavigateToHomePageAsync()
        {            
            // Signed-in users return to the home page; everyone else goes to the landing page.
            if(App.Locator.AuthenticationService.IsAuthenticated)
                await navigationService.NavigateToAsync("HomePage");            
            else
                await navigationService.NavigateToAsync("LandingPage");
            // Awaits an already completed task, so it adds no delay or further effect.
            await Task.FromResult(0);
        }
    }
}
