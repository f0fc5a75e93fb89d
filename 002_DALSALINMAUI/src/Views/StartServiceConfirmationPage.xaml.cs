/*
 * Confirmation page shown at the end of a start-service flow. The constructor keeps the move-in
 * response and binds the page to a view model taken from App.Locator. Each time the page appears,
 * OnAppearing removes earlier flow pages from the navigation stack so they are no longer in the
 * back history. It then sums the deposits into a deposit message, sets the account-number text
 * and, if the response carried a formatted message, shows it in an alert dialog.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.ViewModels;
using System;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Views
{
    public partial class StartServiceConfirmationPage : BaseContentPage
    {
        /// <summary>
        /// Taken from App.Locator rather than created here. It is also the BindingContext, so the
        /// text and visibility set in OnAppearing reach the XAML bindings.
        /// </summary>
        private StartServiceConfirmationPageViewModel startServiceConfirmationPageViewModel;
        /// <summary>
        /// Kept from the constructor so OnAppearing can read the deposits and contract account id.
        /// </summary>
        private CleanMoveInResponse cleanMoveInResponse;
        /// <summary>
        /// Holds the response's formattedMsg. A null response leaves it null, and then OnAppearing
        /// shows no alert.
        /// </summary>
        private string preferenceUpdatesFailureMessage;

        public StartServiceConfirmationPage(CleanMoveInResponse cleanMoveInResponse)
        {
            try
            {
                InitializeComponent();
                CurrentNavIcon = NavigationBarIconType.MyAccount;
                preferenceUpdatesFailureMessage = cleanMoveInResponse?.formattedMsg;
                this.cleanMoveInResponse = cleanMoveInResponse;
                startServiceConfirmationPageViewModel = App.Locator.StartServiceConfirmationPageViewModel;
                BindingContext = startServiceConfirmationPageViewModel;
                // Becomes null when App.SitecoreContent is null.
                startServiceConfirmationPageViewModel.SitecoreContent = App.SitecoreContent?.StartSvcLandingPageItem;
            }
            catch (Exception ex)
            {
                string message = ex.Message;
            }
        }


        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();               
                var navigationService = (NavigationService)App.Locator.NavigationService;
                // Matches are collected here and removed in a second loop, so the stack is not
                // changed while it is being enumerated.
                List<Page> pagesList = new List<Page>();
                foreach (Page page in navigationService.NavigationPage.Navigation.NavigationStack)
                {
                    // Each page's runtime type is compared with the type the navigation service
                    // maps to each string key. Because of the else-if chain, a page is added at
                    // most once, and pages of any other type stay on the stack.
                    if (page.GetType() == navigationService.GetTypeFromKey("StartDateChangePage"))
                    {
                        pagesList.Add(page);
                    }
                    else if (page.GetType() == navigationService.GetTypeFromKey("StartServiceAccountAdditionsPage"))
                    {
                        pagesList.Add(page);
                    }
                    else if (page.GetType() == navigationService.GetTypeFromKey("StartServiceCustomerInformationPage"))
                    {
                        pagesList.Add(page);
                    }
                    else if (page.GetType() == navigationService.GetTypeFromKey("StartServiceLeasedServicesCustomerInformationPage"))
                    {
                        pagesList.Add(page);
                    }
                    else if (page.GetType() == navigationService.GetTypeFromKey("StartServiceMailingServiceNavigationPage"))
                    {
                        pagesList.Add(page);
                    }
                    else if (page.GetType() == navigationService.GetTypeFromKey("StartServiceMailingAddressPage"))
                    {
                        pagesList.Add(page);
                    }
                    else if (page.GetType() == navigationService.GetTypeFromKey("StartServiceCreatePersonalIdentifierPage"))
                    {
                        pagesList.Add(page);
                    }
                    else if (page.GetType() == navigationService.GetTypeFromKey("StartServiceServiceAddressPage"))
                    {
                        pagesList.Add(page);
                    }
                    else if (page.GetType() == navigationService.GetTypeFromKey("StartServiceStartDateRenewablePage"))
                    {
                        pagesList.Add(page);
                    }
                    else if (page.GetType() == navigationService.GetTypeFromKey("StartServiceSummaryPage"))
                    {
                        pagesList.Add(page);
                    }
                    else if (page.GetType() == navigationService.GetTypeFromKey("LeasedServicesInstallationPage"))
                    {
                        pagesList.Add(page);
                    }
                    else if (page.GetType() == navigationService.GetTypeFromKey("TenantOwnerPage"))
                    {
                        pagesList.Add(page);
                    }
                    else if (page.GetType() == navigationService.GetTypeFromKey("ManageMyPremisesPage"))
                    {
                        pagesList.Add(page);
                    }
                }

                foreach (var page in pagesList)
                {
                    // Removal goes through this page's Navigation. This confirmation page is not
                    // in the list, so it stays.
                    Navigation.RemovePage(page);
                }

                // Stays 0 when the response or its deposit dictionary is null, which hides the
                // deposit text below.
                double amount = 0;

                if (cleanMoveInResponse != null)
                {
                    if (cleanMoveInResponse.depositsByContractId != null)
                    {
                        // A value that fails to convert ends the sum early. Values added before it
                        // are kept: if 50 comes first and then an unparsable value, amount is 50.
                        try
                        {
                            foreach (var keyValuePair in cleanMoveInResponse?.depositsByContractId)
                            {
                                amount += Convert.ToDouble(keyValuePair.Value);
                            }
                        }
                        catch (Exception ex)
                        {
                            App.Telemetry.Error(ex, this.GetType(), nameof(OnAppearing));
                        }
                    }

                    // Set only when a response exists. A null contractAccountId leaves just the
                    // prefix.
                    startServiceConfirmationPageViewModel.ContractAccountNumber = "Your account number is: " + cleanMoveInResponse?.contractAccountId;
                }

                // Only a positive total shows the deposit. A total of 150.5 displays as "$150.5",
                // because ToString applies no currency rounding.
                if (amount > 0)
                {
                    startServiceConfirmationPageViewModel.SecurityDeposit = "You have a deposit due. Deposit amount: $" + amount.ToString();
                    startServiceConfirmationPageViewModel.IsSecurityDepositVisible = true;
                }
                else
                {
                    startServiceConfirmationPageViewModel.SecurityDeposit = string.Empty;
                    startServiceConfirmationPageViewModel.IsSecurityDepositVisible = false;
                }

                if (!string.IsNullOrEmpty(preferenceUpdatesFailureMessage))
                {
                    // Awaited so that any exception thrown by the dialog is caught by the outer
                    // handler.
                    await startServiceConfirmationPageViewModel.ShowAlertDialog(preferenceUpdatesFailureMessage, "", "", null);
                }
            }
            catch (Exception ex)
            {
                // Logs any failure in OnAppearing, including a failure in the navigation-stack
                // cleanup, which then skips the deposit and alert steps.
                App.Telemetry.Error(ex, this.GetType(), nameof(OnAppearing));
            }
        }
    }
}
