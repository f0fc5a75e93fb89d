/*
 * View model for a leased-services terms screen in a start-service flow. It records whether the
 * terms were accepted into the shared StartServiceManager singleton. If they were declined, it
 * drops every lease installation and shows an alert before moving on. Routing then depends on the
 * workflow: anything but Move pops this page and opens the customer information page. A Move
 * copies residential data from the StopServiceManager singleton, sets contact preferences through
 * another view model, runs a premise check over the active installations and branches on the
 * result to the start-date page, a confirm dialog, or EndWorkFlow.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Resx;
using System.Linq;

namespace DALSALIN.MAUI.ViewModels
{
    public class LeasedServiceTermsAndConditionViewModel : ExtendedViewModelBase
    {
        /// <summary>
        /// Bound lease model; InitializeWithData creates it on first use and updates it in place
        /// afterwards.
        /// </summary>
        private TypeOfLeaseAndCharge typeOfLeaseAndCharge;
        private bool canHideBackButton;
        private IHelper helper;
        private IPremiseCheck premiseCheck;
        /// <summary>
        /// Raised only by OnTapTermsAndConditionText; nothing here sets it back to false.
        /// </summary>
        private bool canVisibleTermsAndConditionsPopup;
        public ICommand OnNextCommand { get; set; }
        public ICommand TapTermsAndConditionText { get; set; }
        public ICommand TapDalsalinLink { get; set; }

        public TypeOfLeaseAndCharge TypeOfLeaseAndCharge
        {
            get => typeOfLeaseAndCharge;
            set
            {
                SetProperty(ref typeOfLeaseAndCharge, value);
            }
        }
        public bool CanHideBackButton
        {
            get => canHideBackButton;
            set
            {
                SetProperty(ref canHideBackButton, value);
            }
        }
        public bool CanVisibleTermsAndConditionsPopup
        {
            get => canVisibleTermsAndConditionsPopup;
            set
            {
                SetProperty(ref canVisibleTermsAndConditionsPopup, value);
            }
        }

        /// <summary>
        /// Starts enabled; only EndWorkFlow turns it off, so once the flow is ended this screen
        /// stays blocked.
        /// </summary>
        private bool canEnableSubmitButton = true;
        public bool CanEnableSubmitButton
        {
            get => canEnableSubmitButton;
            set
            {
                SetProperty(ref canEnableSubmitButton, value);
            }
        }

        /// <summary>
        /// Commands are wired once here; the async lambdas are fire-and-forget from the command's
        /// point of view, so each handler catches its own exceptions.
        /// </summary>
        public LeasedServiceTermsAndConditionViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IHelper helper, IPremiseCheck premiseCheck) : base(navigationService, dialogService)
        {
            this.helper = helper;
            this.premiseCheck = premiseCheck;
            TapTermsAndConditionText = new Command(() => { OnTapTermsAndConditionText(); });
            OnNextCommand = new Command(async (x) => { await ExecuteNextCommand(x); });
            TapDalsalinLink = new Command(async () =>
            {
                await ExecuteTapDalsalinLinkAsync();
            });
        }

        /// <summary>
        /// Any failure opening the URL is only logged to telemetry; the user sees no message.
        /// </summary>
        public async Task ExecuteTapDalsalinLinkAsync()
        {
            try
            {
                // Navigate to the leased services link
                await helper.OpenUrlAsync("https://utility.example/leasedservices");
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "ExecuteTapDalsalinLinkAsync");
            }
        }

        private async Task ExecuteNextCommand(object obj)
        {
            try
            {
                IsActivityInProgress = true;
                // Copied into the shared screen data before branching, so both the accepted and
                // declined paths leave the choice recorded for later screens.
                StartServiceManager.Instance.LeasedServicesScreenData.IsTermsAndConditionsAccepted = TypeOfLeaseAndCharge.IsTermsAndConditionsAccepted;

                if (!TypeOfLeaseAndCharge.IsTermsAndConditionsAccepted)
                {
                    // FindAll builds a separate list, so removing items from ActiveInstallations
                    // inside the loop does not alter the collection being enumerated.
                    var leaseInstallations = StartServiceManager.Instance.ActiveInstallations.FindAll(q => q.InstallationType == InstallationType.LEASE);
                    foreach (var service in leaseInstallations)
                    {
                        StartServiceManager.Instance.RemoveActiveInstallation(service);
                    }

                    // Navigation runs in the dialog callback rather than straight away, and the
                    // return below keeps the method from navigating a second time.
                    await ShowAlertDialog(AppResources.StartServiceLeasedEquipmentDuesPopupMessage, AppResources.StartServiceLeasedEquipmentDuesPopupTitle, "", async () =>
                    {
                        await NavigateToNextScreen();
                    });
                    return;
                }

                await NavigateToNextScreen();
            }
            catch (Exception ex)
            {
                // Success paths clear the busy flag in NavigateToNextScreen; this catch clears it
                // for the failure path before telling the user.
                IsActivityInProgress = false;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                App.Telemetry.Error(ex, GetType(), "ExecuteNextCommand");
            }
        }

        private async Task NavigateToNextScreen()
        {
            IsActivityInProgress = false;

            // Only the Move workflow goes through the premise check; every other workflow goes
            // straight to contact information.
            if (StartServiceManager.Instance.Workflow != WorkflowType.Move)
            {
                await NavigatToContactInformationPage();
            }
            else
            {
                // A move reuses the residential details already gathered on the stop-service side
                // instead of asking for them again.
                StartServiceManager.Instance.ResidentialInformation = StopServiceManager.StopServiceManagerInstance.ResidentialInformation;
                await App.Locator.StartServiceAccountAdditionsViewModel.SetPreferenceContactValuesAsync();
                await CheckPremiseEligibilityForMoveServiceAndProceed();
            }
        }

        private async Task NavigatToContactInformationPage()
        {
            // The current page is popped without animation before the push, so going back from the
            // next page skips this terms screen.
            await RemoveLeasedServicesScreenFromCurrentStack();
            await navigationService.NavigateToAsync("StartServiceLeasedServicesCustomerInformationPage", false);
        }
        private async Task NavigateToStartDateAndRenewablesPage()
        {
            await RemoveLeasedServicesScreenFromCurrentStack();
            await navigationService.NavigateToAsync("StartServiceStartDateRenewablePage");
        }

        private async Task RemoveLeasedServicesScreenFromCurrentStack()
        {
            // Casts to the concrete NavigationService; if the injected service is any other
            // IDalsalinNavigationService implementation this throws InvalidCastException.
            await ((NavigationService)navigationService).NavigationPage.Navigation.PopAsync(false);
        }

        private async Task DisplayPopupForDisconnectedServicesInStormMode(PremiseCheckFailureType disconnectedServiceType)
        {
            // The callback gets true for the OK button and false for cancel; OK continues to the
            // start-date page, cancel ends the flow.
            await ShowAlertDialog(AppResources.InStormModeDisconnectedServicesMessage, AppResources.StormModeDisconnectedServicesOkBtn, AppResources.PremiseCheckCancelBtn, Constants.AlertTitle, async (status) =>
            {
                if (status)
                {
                    await NavigateToStartDateAndRenewablesPage();
                }
                else
                {
                    EndWorkFlow();
                }
            });
        }
        /// <summary>
        /// Updating the existing instance keeps the object the view is bound to; a null argument
        /// throws a NullReferenceException on either path.
        /// </summary>
        public void InitializeWithData(TypeOfLeaseAndCharge typeOfLeaseAndCharge)
        {
            if (TypeOfLeaseAndCharge == null)
            {
                TypeOfLeaseAndCharge = new TypeOfLeaseAndCharge(typeOfLeaseAndCharge.TypeOfLease, typeOfLeaseAndCharge.Charge, typeOfLeaseAndCharge.IsTermsAndConditionsAccepted);
            }
            else
            {
                TypeOfLeaseAndCharge.Charge = typeOfLeaseAndCharge.Charge;
                TypeOfLeaseAndCharge.TypeOfLease = typeOfLeaseAndCharge.TypeOfLease;
                TypeOfLeaseAndCharge.IsTermsAndConditionsAccepted = typeOfLeaseAndCharge.IsTermsAndConditionsAccepted;
            }
        }

        public void OnTapTermsAndConditionText()
        {
            CanVisibleTermsAndConditionsPopup = true;
        }

        public async Task CheckPremiseEligibilityForMoveServiceAndProceed()
        {
            IsActivityInProgress = true;

            // Reset on each check so a value from an earlier run is not carried over; only the
            // acknowledged electric-disconnect branch sets it to true.
            StartServiceManager.Instance.IsElectricReconnectingWithFee = false;

            // Keeps the premise installations whose IDs match an active installation; with premise
            // IDs 1, 2, 3 and active IDs 2, 3, 7, only 2 and 3 are checked.
            List<Installation> installations = StartServiceManager.Instance.PremiseDetails.Installations.FindAll(q => StartServiceManager.Instance.ActiveInstallations.Any(p => p.InstallationId == q.InstallationId));
            // The storm-mode disconnect case applies only when StormModeAct is exactly "X"; any
            // other value, including null, gives false.
            var isToBeDisconnectedDuringStorm = StartServiceManager.Instance.PremiseDetails.StormModeAct == "X" ? true : false;

            var premiseCheckResult = premiseCheck.PerformPremiseCheck(installations, isToBeDisconnectedDuringStorm);

            // A result with no matching case does nothing here beyond clearing the busy flag
            // below, leaving the user on this screen.
            switch (premiseCheckResult)
            {
                // Blocking results end the flow first, so submit is already disabled and back
                // hidden when the alert appears.
                case PremiseCheckFailureType.PremiseIneligible:
                case PremiseCheckFailureType.ElectricDunnDisconnLessThanFiveBussDaysDiffBP:
                case PremiseCheckFailureType.ElectricDunnDisconnSameBP:
                    EndWorkFlow();
                    await ShowAlertDialog(AppResources.PremiseIneligibleMessageForStartService, Constants.AlertTitle, Constants.DefaultTextForAlertButton);
                    break;
                case PremiseCheckFailureType.FraudExists:
                    EndWorkFlow();
                    await ShowAlertDialog(AppResources.FraudExistsAtPremiseForStartServiceMessage, Constants.AlertTitle, Constants.DefaultTextForAlertButton);
                    break;

                // All three storm-mode results show the same confirm popup; the result value
                // passed in does not change its text.
                case PremiseCheckFailureType.StormMode_DualFuelDisconnect:
                    await DisplayPopupForDisconnectedServicesInStormMode(PremiseCheckFailureType.StormMode_DualFuelDisconnect);
                    break;
                case PremiseCheckFailureType.StormMode_GasDisconnect:
                    await DisplayPopupForDisconnectedServicesInStormMode(PremiseCheckFailureType.StormMode_GasDisconnect);
                    break;
                case PremiseCheckFailureType.StormMode_ElectricDisconnect:
                    await DisplayPopupForDisconnectedServicesInStormMode(PremiseCheckFailureType.StormMode_ElectricDisconnect);
                    break;
                case PremiseCheckFailureType.DualFuelDisconnect:
                    EndWorkFlow();
                    await ShowAlertDialog(AppResources.PremiseCheckDualFuelDisconnectMessage);
                    break;
                case PremiseCheckFailureType.DisconnectedAtSource:
                    EndWorkFlow();
                    await ShowAlertDialog(AppResources.ServiceDisconnectedAtSourceContent);
                    break;

                // Both results share one prompt; continuing marks electric as reconnecting with a
                // fee before moving to the start-date page.
                case PremiseCheckFailureType.ElectricDisconnect:
                case PremiseCheckFailureType.ElectricDunnDisconnMoreThanFiveBussDaysDiffBP:
                    await ShowAlertDialog(AppResources.OnlyElectricServiceDisconnectedContent, AppResources.PremiseCheckAcknowledgeAndContinueButton, AppResources.PremiseCheckCancelBtn, Constants.AlertTitle, async (status) =>
                    {
                        if (status)
                        {
                            StartServiceManager.Instance.IsElectricReconnectingWithFee = true;
                            await NavigateToStartDateAndRenewablesPage();
                        }
                        else
                        {
                            EndWorkFlow();
                        }
                    });
                    break;
                // Same prompt pattern as electric, but continuing leaves
                // IsElectricReconnectingWithFee false.
                case PremiseCheckFailureType.GasDisconnect:
                    await ShowAlertDialog(AppResources.OnlyGasServiceDisconnectedContent, AppResources.PremiseCheckAcknowledgeAndContinueButton, AppResources.PremiseCheckCancelBtn, Constants.AlertTitle, async (status) =>
                    {
                        if (status)
                        {
                            await NavigateToStartDateAndRenewablesPage();
                        }
                        else
                        {
                            EndWorkFlow();
                        }
                    });
                    break;
                case PremiseCheckFailureType.None:
                    await NavigateToStartDateAndRenewablesPage();
                    break;
            }

            // Cleared only after the switch finishes, so the busy indicator covers the check and
            // whichever dialog or navigation it awaited.
            IsActivityInProgress = false;
        }

        /// <summary>
        /// Changes only these two bound flags and does not navigate, so the user stays on this
        /// screen with no way forward or back.
        /// </summary>
        private void EndWorkFlow()
        {
            CanEnableSubmitButton = false; // Disabled the submit button
            CanHideBackButton = true; // Hide the back button
        }
    }
}
