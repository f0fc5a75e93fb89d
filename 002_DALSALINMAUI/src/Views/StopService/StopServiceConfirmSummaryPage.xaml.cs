/*
 * Shows the stop-service confirmation summary, bound to a view model that loads its content when
 * the page is built. Each time the page appears, it removes earlier stop-service and related flow
 * pages from the navigation stack so they are no longer on it, then shows the failure message
 * passed in, if there is one, as an alert.
 */
using DALSALIN.MAUI.ViewModels.StopService;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Services;
using Microsoft.Maui.Controls;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Views.StopService
{
    public partial class StopServiceConfirmSummaryPage : BaseContentPage
    {
        /// <summary>
        /// Not cleared after display, so a non-empty message is alerted again on every appearance.
        /// </summary>
        string FailureMessage;
        StopServiceConfirmSummaryViewModel stopServiceConfirmSummaryViewModel;
        public StopServiceConfirmSummaryPage(string message)
        {
            // Exceptions from initialization or loading are caught and not rethrown, so
            // construction still completes.
            try
            {
                InitializeComponent();
                FailureMessage = message;
                CurrentNavIcon = NavigationBarIconType.MyAccount;
                // The view model comes from the app-wide locator instead of being created here.
                this.stopServiceConfirmSummaryViewModel = App.Locator.StopServiceConfirmSummaryViewModel;
                BindingContext = stopServiceConfirmSummaryViewModel;
                stopServiceConfirmSummaryViewModel.LoadContent();
            }
            catch (System.Exception ex)
            {
                string mess = ex.Message;
            }
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            var navigationService = (NavigationService)App.Locator.NavigationService;
            // Matches are gathered first and removed afterwards, because removing while
            // enumerating the navigation stack would change the collection being iterated.
            var Pages = new List<Page>();
            foreach (var page in navigationService.NavigationPage.Navigation.NavigationStack)
            {
                // Comparison is by exact runtime type, so a subclass of a registered page type
                // does not match.
                if (page.GetType() == navigationService.GetTypeFromKey("StopServiceLeasedServiceInstallationPage"))
                {
                    Pages.Add(page);
                }
                else if (page.GetType() == navigationService.GetTypeFromKey("StopServiceLeasedEquipmentPage"))
                {
                    Pages.Add(page);
                }
                else if (page.GetType() == navigationService.GetTypeFromKey("StartServiceLeasedServicesCustomerInformationPage"))
                {
                    Pages.Add(page);
                }
                else if (page.GetType() == navigationService.GetTypeFromKey("StopServiceIntolightPage"))
                {
                    Pages.Add(page);
                }
                else if (page.GetType() == navigationService.GetTypeFromKey("StartServiceMailingAddressPage"))
                {
                    Pages.Add(page);
                }
                else if (page.GetType() == navigationService.GetTypeFromKey("StopServiceDateSelectionPage"))
                {
                    Pages.Add(page);
                }
                else if (page.GetType() == navigationService.GetTypeFromKey("StopServiceSummaryPage"))
                {
                    Pages.Add(page);
                }
                else if (page.GetType() == navigationService.GetTypeFromKey("StartServiceMailingServiceNavigationPage"))
                {
                    Pages.Add(page);
                }
                else if (page.GetType() == navigationService.GetTypeFromKey("ManageMyPremisesPage"))
                {
                    Pages.Add(page);
                }
            }
            foreach (var page in Pages)
            {
                // Removal goes through this page's Navigation, while the stack scanned above is
                // read from the navigation service's page.
                Navigation.RemovePage(page);
            }
            if (!string.IsNullOrEmpty(FailureMessage))
            {
                await stopServiceConfirmSummaryViewModel.ShowAlertDialog(FailureMessage, "Failure", "", null);
            }
        }
    }
}
