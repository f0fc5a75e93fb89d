/*
 * Backs the screen that lists the installations at a service premise during a start-service
 * application and carries the user's choice on to the next step. DisplayInstallations loads the
 * premise's installations and history into the shared StartServiceManager.Instance and turns each
 * installation into a preselected InstallationWrapper row. Both the Next and Save for Later
 * commands go through OnDoneAsync. It rebuilds the manager's active-installation list from the
 * ticked rows and writes a lease summary. It then goes to the lease terms page, the next screen,
 * or the draft save. In the Move workflow it runs a premise eligibility check whose result picks
 * between continuing, a confirm popup, or EndWorkFlow, which locks the screen.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DALSALIN.MAUI.ViewModels
{
    public class LeasedServicesInstallationViewModel : ExtendedViewModelBase
    {
        private string serviceAddress;
        private int listViewHeight;
        private IInstallationService installationService;
        /// <summary>
        /// Backing list for the rows; it is never left null after construction, because
        /// DisplayInstallations clears and refills it in place.
        /// </summary>
        private ObservableCollection<InstallationWrapper> installations;
        private InstallationWrapper selectedLeasedService;

        private bool canHideBackButton;
        public ICommand OnNextCommand { get; set; }

        public ICommand ActivatedCommand { get; set; }

        private IHelper helper;

        // Sitecore
        private PartialStartServiceApplicationItem sitecoreContent;
        private IPremiseCheck premiseCheck;
        public ICommand OnSaveForLaterCommand { get; set; }

        private ICustomerService customerService;

        public PartialStartServiceApplicationItem SitecoreContent
        {
            get => this.sitecoreContent;
            set => SetProperty(ref this.sitecoreContent, value);
        }
        /// <summary>
        /// Setting this also sets ListViewHeight to 70 per row, so 3 rows give 210 and null gives
        /// 0. The height code runs after SetProperty on every assignment, even when the same
        /// collection is assigned again.
        /// </summary>
        public ObservableCollection<InstallationWrapper> Installations
        {
            get => this.installations;
            set
            {
                SetProperty(ref this.installations, value);

                if (installations is not null)
                {
                    ListViewHeight = installations.Count * 70;
                }
                else
                {
                    ListViewHeight = 0;
                }
            }
        }

        /// <summary>
        /// Null assignments are ignored, so once a row has been chosen the selection can change but
        /// never be cleared through this setter.
        /// </summary>
        public InstallationWrapper SelectedLeasedService
        {
            get => this.selectedLeasedService;
            set
            {
                if (value != null)
                {
                    SetProperty(ref this.selectedLeasedService, value);
                }
            }
        }
        public string ServiceAddress { get => this.serviceAddress; set => SetProperty(ref this.serviceAddress, value); }

        public bool CanHideBackButton { get => this.canHideBackButton; set => SetProperty(ref this.canHideBackButton, value); }

        public bool CanEnableSubmitButton { get => this.canEnableSubmitButton; set => SetProperty(ref this.canEnableSubmitButton, value); }

        /// <summary>
        /// Starts true; only EndWorkFlow turns it off.
        /// </summary>
        private bool canEnableSubmitButton = true;
        public LeasedServicesInstallationViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IInstallationService installationService, ICustomerService customerService, IHelper helper, IPremiseCheck premiseCheck) : base(navigationService, dialogService)
        {
            this.helper = helper;
            this.installationService = installationService;
            this.premiseCheck = premiseCheck;
            this.customerService = customerService;
            // Both commands wrap async lambdas in a plain RelayCommand, so the work runs
            // fire-and-forget; OnDoneAsync catches its own exceptions for that reason.
            OnNextCommand = new RelayCommand(async () =>
            {
                await OnNextClickCommandAsync();
            });
            OnSaveForLaterCommand = new RelayCommand(async () =>
            {
                await OnSaveForLaterCommandAsync();
            });

            // Starts with an empty collection so the list height is 0 and DisplayInstallations can
            // call Clear before any data has loaded.
            Installations = new ObservableCollection<InstallationWrapper>();
            // Stays null when the app has no Sitecore content loaded.
            SitecoreContent = App.SitecoreContent?.PartialStartServiceApplicationItem;
        }
        /// <summary>
        /// Reloads the list when returning to a draft, but only when the manager already holds both
        /// lease screen data and an active-installation list. It reuses the stored PremiseId
        /// instead of parsing the address again. Being async void, it catches, shows and logs any
        /// load failure itself.
        /// </summary>
        public async void IsApplicationResumed()
        {
            if (StartServiceManager.Instance == null)
            {
                return;
            }

            if ((StartServiceManager.Instance.LeasedServicesScreenData != null && StartServiceManager.Instance.ActiveInstallations != null))
            {
                try
                {
                    await DisplayInstallations(StartServiceManager.Instance.PremiseDetails.PremiseId);
                }
                catch (Exception ex)
                {
                    await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                    App.Telemetry.Error(ex, GetType(), nameof(IsApplicationResumed));
                }
            }
        }

        private async Task OnNextClickCommandAsync()
        {
            await OnDoneAsync(false);
        }

        public async Task OnSaveForLaterCommandAsync()
        {
            await OnDoneAsync(true);
        }

        /// <summary>
        /// Shared path for Next (false) and Save for Later (true). IsActivityInProgress is reset
        /// after the catch, so the busy state clears on success and on failure alike.
        /// </summary>
        private async Task OnDoneAsync(bool IsSaveForLaterButtonClicked)
        {
            try
            {
                IsActivityInProgress = true;

                // Must run before the Clear below, because it compares the ticked rows against the
                // previous ActiveInstallations contents.
                CheckWhetherInstallationUpdatedWhileReviewingAndUpdateSession();

                StartServiceManager.Instance.ActiveInstallations.Clear();

                List<Installation> premiseInstallations = StartServiceManager.Instance.PremiseDetails.Installations;

                // Only rows whose IsTermsAndConditionsAccepted flag is set count as chosen. Every
                // row starts with the flag set, so this is empty only if all rows were unticked.
                List<InstallationWrapper> activeInstallations = Installations.Where(q => q.IsTermsAndConditionsAccepted).ToList();

                if (activeInstallations != null && activeInstallations.Count > 0)
                {
                    foreach (var item in activeInstallations)
                    {
                        StartServiceManager.Instance.AddActiveInstallation(item);
                    }

                    // Any chosen lease installation sends the flow to the lease terms page, or to
                    // the draft save, with a summary of those leases.
                    List<InstallationWrapper> optedLeasedServices = activeInstallations.Where(q => q.InstallationType == InstallationType.LEASE).ToList();

                    if (optedLeasedServices?.Count > 0)
                    {
                        string leaseAmount = string.Empty;
                        string leasetype = string.Empty;
                        // Builds comma-separated parallel lists from the premise data. For
                        // example, two leases with amounts 12.5 and 7 and types A and B give
                        // "$12.50, $7.00" and "A, B". The last item skips the trailing ", ".
                        for (int i = 0; i < optedLeasedServices.Count; i++)
                        {
                            Installation leaseInstallation = premiseInstallations.Find(q => q.InstallationId == optedLeasedServices[i].InstallationId);

                            if (i == optedLeasedServices.Count - 1)
                            {
                                leaseAmount += $"${leaseInstallation.LeaseAmount.ToString("0.00")}";
                                leasetype += leaseInstallation.LeaseType;
                            }
                            else
                            {
                                leaseAmount += $"${leaseInstallation.LeaseAmount.ToString("0.00")}, ";
                                leasetype += $"{leaseInstallation.LeaseType}, ";
                            }
                        }

                        // Keeps the earlier terms-acceptance flag. If the chosen set changed, the
                        // check above has already replaced the screen data with a new object, so
                        // the flag comes from that fresh object.
                        var acceptedTC = StartServiceManager.Instance.LeasedServicesScreenData != null ?
                            StartServiceManager.Instance.LeasedServicesScreenData.IsTermsAndConditionsAccepted : false;

                        StartServiceManager.Instance.LeasedServicesScreenData = new TypeOfLeaseAndCharge(leasetype, leaseAmount, acceptedTC);

                        if (!IsSaveForLaterButtonClicked)
                        {
                            await this.navigationService.NavigateToAsync(PageCatalog.LeasedServiceTermsAndConditionPage);
                        }
                        else
                        {

                            await SaveForLaterAsync();
                        }
                    }
                    else
                    {
                        // The premise has lease installations but none were chosen. The dues popup
                        // is shown, and its callback then continues to the same next step that the
                        // plain branch below takes.
                        if (Installations.Any(q => q.InstallationType == InstallationType.LEASE))
                        {
                            await ShowAlertDialog(AppResources.StartServiceLeasedEquipmentDuesPopupMessage, AppResources.StartServiceLeasedEquipmentDuesPopupTitle, Constants.DefaultTextForAlertButton, async () =>
                            {
                                if (!IsSaveForLaterButtonClicked)
                                {
                                    await NaviagteToNextScreen();
                                }
                                else
                                {
                                    await SaveForLaterAsync();
                                }
                            });
                        }
                        else
                        {
                            if (!IsSaveForLaterButtonClicked)
                            {
                                await NaviagteToNextScreen();
                            }
                            else
                            {
                                await SaveForLaterAsync();
                            }
                        }
                    }
                }
                else
                {

                    // Reached when every row has been unticked.
                    await this.ShowAlertDialog("No Services to Start.");
                }

            }
            catch (Exception ex)
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                App.Telemetry.Error(ex, GetType(), nameof(OnDoneAsync));
            }

            IsActivityInProgress = false;
        }

        /// <summary>
        /// Saves the application as a draft tagged with this page. On success it goes to the
        /// manage-applications page; on failure it shows the generic error. The busy flag is
        /// cleared before either outcome.
        /// </summary>
        public async Task SaveForLaterAsync()
        {
            IsActivityInProgress = true;

            bool result = await ApplicationDraftsHandler.Instance(customerService).SaveForLaterAsync(PageCatalog.LeasedServicesInstallationPage);
            IsActivityInProgress = false;

            if (result)
            {
                await this.navigationService.NavigateToAsync(PageCatalog.ManageApplicationsPage, true);
            }
            else
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            }
        }

        /// <summary>
        /// Compares the earlier active list with the currently ticked rows in both directions,
        /// using the wrapper type's equality. Any addition or removal resets the lease terms screen
        /// data and the start-date/renewables view model, so stale answers are not reused. Errors
        /// are only logged, so OnDoneAsync carries on regardless.
        /// </summary>
        private void CheckWhetherInstallationUpdatedWhileReviewingAndUpdateSession()
        {
            try
            {
                List<InstallationWrapper> previousActiveInstallation = StartServiceManager.Instance.ActiveInstallations;

                List<InstallationWrapper> currentlyActiveInstallation = Installations.Where(q => q.IsTermsAndConditionsAccepted).ToList();

                List<InstallationWrapper> removedInstallations = previousActiveInstallation.Except(currentlyActiveInstallation).ToList();

                List<InstallationWrapper> newlyAddedInstallations = currentlyActiveInstallation.Except(previousActiveInstallation).ToList();

                if (removedInstallations.Any() || newlyAddedInstallations.Any())
                {
                    StartServiceManager.Instance.LeasedServicesScreenData = new TypeOfLeaseAndCharge();

                    App.Locator.StartServiceStartDateRenewableViewModel.ResetContent();
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(CheckWhetherInstallationUpdatedWhileReviewingAndUpdateSession));
            }
        }

        /// <summary>
        /// Outside the Move workflow it goes straight to the customer-information page by name. In
        /// Move, it first copies the residential information from the stop-service manager and sets
        /// the contact preferences on the account-additions view model. It then lets the premise
        /// check decide where to go.
        /// </summary>
        private async Task NaviagteToNextScreen()
        {
            if (StartServiceManager.Instance.Workflow != WorkflowType.Move)
            {
                await this.navigationService.NavigateToAsync("StartServiceLeasedServicesCustomerInformationPage", false);
            }
            else
            {
                StartServiceManager.Instance.ResidentialInformation = StopServiceManager.StopServiceManagerInstance.ResidentialInformation;
                await App.Locator.StartServiceAccountAdditionsViewModel.SetPreferenceContactValuesAsync();
                await CheckPremiseEligibilityForMoveServiceAndProceed();
            }
        }

        /// <summary>
        /// The order of checks sets precedence: a non-empty StreetLight wins over a non-empty
        /// Lease, and only after both come the division codes. So an installation with both
        /// StreetLight and Lease set is INTOLIGHT. Division "10" maps to ELECTRIC, "20" to GAS, and
        /// anything else, including null, to OTHER.
        /// </summary>
        private InstallationType GetInstallationType(Installation installation)
        {
            InstallationType type = InstallationType.UNKNOWN;

            if (!string.IsNullOrEmpty(installation.StreetLight))
            {
                type = InstallationType.INTOLIGHT;
                return type;
            }

            if (!string.IsNullOrEmpty(installation.Lease))
            {
                type = InstallationType.LEASE;
                return type;
            }

            switch (installation.DivisionId)
            {
                case "10":
                    type = InstallationType.ELECTRIC;
                    break;
                case "20":
                    type = InstallationType.GAS;
                    break;
                default:
                    type = InstallationType.OTHER;
                    break;
            }

            return type;
        }
        private async Task NavigateToStartDateAndRenewablesPageAsync()
        {
            await this.navigationService.NavigateToAsync(PageCatalog.StartServiceStartDateRenewablePage);
        }

        /// <summary>
        /// Storm-mode disconnect popup: confirming continues to the start-date page, and cancelling
        /// locks the screen through EndWorkFlow.
        /// </summary>
        private async Task DisplayPopupForDisconnectedServicesInStormMode(PremiseCheckFailureType disconnectedServiceType)
        {
            await ShowAlertDialog(AppResources.InStormModeDisconnectedServicesMessage, AppResources.StormModeDisconnectedServicesOkBtn, AppResources.PremiseCheckCancelBtn, Constants.AlertTitle, async (status) =>
            {
                if (status)
                {
                    await NavigateToStartDateAndRenewablesPageAsync();
                }
                else
                {
                    EndWorkFlow();
                }
            });
        }

        private void OnActivatedClickCommand(object a)
        {
        }

        /// <summary>
        /// Entry load for the screen. An unparsable PremiseId shows the generic error without
        /// touching the busy flag. With no network, an alert is shown and nothing is fetched. HTTP
        /// failures show the server's message when present and are not logged; other failures show
        /// the generic text and are logged.
        /// </summary>
        public async Task GetPremiseInstallations()
        {
            if (long.TryParse(StartServiceManager.Instance.ServiceAddress.PremiseId, out long premiseId))
            {
                try
                {
                    IsActivityInProgress = true;

                    if (!NetworkHelper.hasNetworkAccess())
                    {
                        await this.ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    }
                    else
                    {
                        await DisplayInstallations(premiseId);
                    }
                }
                catch (HttpRequestExceptionEx ex)
                {
                    await this.ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
                }
                catch (Exception ex)
                {
                    await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                    App.Telemetry.Error(ex, GetType(), nameof(GetPremiseInstallations));
                }
                IsActivityInProgress = false;
            }
            else
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            }
        }

        /// <summary>
        /// Has no error handling of its own, so fetch failures reach the caller's catch. The
        /// premise details and history are stored on the manager before the list is built, and
        /// OnDoneAsync and the premise check read them later.
        /// </summary>
        public async Task DisplayInstallations(long premiseId)
        {
            PremiseInstallation premiseInstallations = await this.installationService.GetPremiseInstallations(premiseId, false);
            StartServiceManager.Instance.PremiseDetails = premiseInstallations;

            List<InstallationHistoryItem> installationHistory = await this.installationService.GetPremiseInstallationHistory(premiseId, false);
            StartServiceManager.Instance.InstallationHistory = installationHistory;

            ServiceAddress = helper.GetFormattedAddrress(premiseInstallations.ServiceAddress);
            Installations.Clear();

            List<InstallationWrapper> installationsWithoutGasorElectric = new List<InstallationWrapper>();
            List<InstallationWrapper> gasorElectricInstallations = new List<InstallationWrapper>();

            // Gas and electric rows are gathered apart so they appear first, each group keeping
            // its source order. A lease row is shown only when the customer is the owner; other
            // types are always shown. Every row starts ticked, and its Name is "LeaseType,Type".
            if (premiseInstallations?.Installations?.Count > 0)
            {
                foreach (var installation in premiseInstallations.Installations)
                {
                    InstallationType installationType = GetInstallationType(installation);
                    if (installationType == InstallationType.ELECTRIC || installationType == InstallationType.GAS)
                    {
                        gasorElectricInstallations.Add(new InstallationWrapper()
                        {
                            InstallationId = installation.InstallationId,
                            InstallationType = installationType,
                            Name = $"{installation.LeaseType},{installationType.ToString()}",
                            InstallationIdFormatted = installation.InstallationId.ToString(),
                            IsTermsAndConditionsAccepted = true
                        });
                    }
                    else if (StartServiceManager.Instance.IsOwner || installationType != InstallationType.LEASE)
                    {
                        installationsWithoutGasorElectric.Add(new InstallationWrapper()
                        {
                            InstallationId = installation.InstallationId,
                            InstallationType = installationType,
                            Name = $"{installation.LeaseType},{installationType.ToString()}",
                            InstallationIdFormatted = installation.InstallationId.ToString(),
                            IsTermsAndConditionsAccepted = true
                        });
                    }
                }
                foreach (InstallationWrapper installation in gasorElectricInstallations.Concat(installationsWithoutGasorElectric))
                {
                    installations.Add(installation);
                }
                // Assigns the same collection back so the setter recomputes ListViewHeight for the
                // rows just added.
                Installations = installations;
            }
            else
            {
                await ShowAlertDialog("No available installation at the premise");
            }
        }

        /// <summary>
        /// The fee flag is reset first so an acceptance from an earlier run does not carry over.
        /// The check runs only on premise installations whose ids match the active list, and storm
        /// mode means StormModeAct equals "X". Any result not listed in the switch leaves the
        /// screen as it is, with no navigation.
        /// </summary>
        public async Task CheckPremiseEligibilityForMoveServiceAndProceed()
        {
            StartServiceManager.Instance.IsElectricReconnectingWithFee = false;
            List<Installation> active = StartServiceManager.Instance.PremiseDetails.Installations.FindAll(q => StartServiceManager.Instance.ActiveInstallations.Any(p => p.InstallationId == q.InstallationId));
            bool isStormMode = StartServiceManager.Instance.PremiseDetails.StormModeAct == "X";
            PremiseCheckFailureType completionStatus = premiseCheck.PerformPremiseCheck(active, isStormMode);

            switch (completionStatus)
            {
                // Hard stops: the screen is locked before the message is shown, so the user cannot
                // submit again after closing it.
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
                // Electric-only disconnects can continue, but only after acknowledgement.
                // Accepting marks the electric service as reconnecting with a fee, which is why
                // that flag was cleared at the top.
                case PremiseCheckFailureType.ElectricDisconnect:
                case PremiseCheckFailureType.ElectricDunnDisconnMoreThanFiveBussDaysDiffBP:
                    await ShowAlertDialog(AppResources.OnlyElectricServiceDisconnectedContent, AppResources.PremiseCheckAcknowledgeAndContinueButton, AppResources.PremiseCheckCancelBtn, Constants.AlertTitle, async status =>
                    {
                        if (status)
                        {
                            StartServiceManager.Instance.IsElectricReconnectingWithFee = true;
                            await NavigateToStartDateAndRenewablesPageAsync();
                        }
                        else
                        {
                            EndWorkFlow();
                        }
                    });
                    break;
                case PremiseCheckFailureType.GasDisconnect:
                    await ShowAlertDialog(AppResources.OnlyGasServiceDisconnectedContent, AppResources.PremiseCheckAcknowledgeAndContinueButton, AppResources.PremiseCheckCancelBtn, Constants.AlertTitle, async status =>
                    {
                        if (status)
                        {
                            await NavigateToStartDateAndRenewablesPageAsync();
                        }
                        else
                        {
                            EndWorkFlow();
                        }
                    });
                    break;
                case PremiseCheckFailureType.None:
                    await NavigateToStartDateAndRenewablesPageAsync();
                    break;
            }
        }

        /// <summary>
        /// Locks the screen after a blocking outcome by turning off the submit button and hiding
        /// the back button; callers show the reason afterwards.
        /// </summary>
        private void EndWorkFlow()
        {
            CanEnableSubmitButton = false;
            CanHideBackButton = true;
        }

        /// <summary>
        /// Set only through the Installations setter, from the row count.
        /// </summary>
        public int ListViewHeight
        {
            get
            {
                return listViewHeight;
            }
            set
            {
                SetProperty(ref this.listViewHeight, value);
            }
        }
    }
}
