/*
 * Lists the installations at the premise held by the shared StopServiceManager and picks the next
 * step of the stop-service flow. Each time the page appears, PopulateInstallationsAtPremise
 * rebuilds the bound list. It formats the premise address, writes it back to the manager,
 * classifies each installation and adds a labelled row for leased, street-lighting, electric and
 * gas ones. Missing premise details or an empty installation list show an alert instead. Next
 * routes to the street-lighting, leased-equipment or date-selection page, in that priority.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using System.Collections.ObjectModel;

namespace DALSALIN.MAUI.ViewModels
{
    public class StopServiceLeasedServiceInstallationViewModel : ExtendedViewModelBase
    {
        /// <summary>
        /// Row labels and alert text. Each number prefix is joined directly to its value, e.g.
        /// "Meter Number: #" plus "123" gives "Meter Number: #123".
        /// </summary>
        const string IntoLightText = "Street and Area Lighting";
        const string LeasedServiceText = "Leased Service";
        const string ErrorMessage = "No available instllations at the premise.";
        const string MeterNumberText = "Meter Number: #";
        const string EquipmentNumberText = "Equipment Number: #";
        const string IntoLightNumberText = "Intolight Number: ";
        IInstallationService installationService;
        ObservableCollection<InstallationWrapper> installations;
        string serviceAddress;
        IHelper helper;
        double listViewHeight;
        IIntoLightPageValidation intoLightPageValidation;
        ILeasedServiceAvailabilityValidation leasedServiceAvailabilityValidation;
        public StopServiceLeasedServiceInstallationViewModel(IDalsalinNavigationService navigationService,
            IDialogService dialogService, IInstallationService installationService,IHelper helper,
            IIntoLightPageValidation intoLightPageValidation, ILeasedServiceAvailabilityValidation leasedServiceAvailabilityValidation) : base(navigationService, dialogService)
        {
            this.installationService = installationService;
            this.helper = helper;
            this.intoLightPageValidation = intoLightPageValidation;
            this.leasedServiceAvailabilityValidation = leasedServiceAvailabilityValidation;
            OnTapNext = new RelayCommand(async () =>
            {
                await ExecuteOnTapNextAsync();
            });
            Installations = new ObservableCollection<InstallationWrapper>();
        }

        /// <summary>
        /// Repopulates on every appearance, so the list follows any change to the manager's premise
        /// details between visits.
        /// </summary>
        public override async Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();
            PopulateInstallationsAtPremise();            
        }

        /// <summary>
        /// Replaces the collection and the address; ListViewHeight keeps its last value.
        /// </summary>
        public void ResetContent()
        {
            Installations = new ObservableCollection<InstallationWrapper>();
            ServiceAddress = string.Empty;
        }

        public async Task ExecuteOnTapNextAsync()
        {
            try
            {
                // The leased lookup runs before the street-lighting check, so an exception from it
                // skips every navigation. The catch only logs, and the user stays on this page.
                var leasedItems = leasedServiceAvailabilityValidation.GetInstallationOfLeasedAndInCustomerName(StopServiceManager.StopServiceManagerInstance.Installations, StopServiceManager.StopServiceManagerInstance.ContractAccountID);
                // Street lighting takes priority; when this validation passes, the leased result
                // is not used.
                if (intoLightPageValidation.CanStopFlowNavigateToIntoLightPage(StopServiceManager.StopServiceManagerInstance.Installations))
                {
                    await navigationService.NavigateToAsync("StopServiceIntolightPage");
                }
                else if (leasedItems?.Count > 0)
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
                App.Telemetry.Error(ex, GetType(), "ExecuteOnTapNextAsync");
            }
        }

        public void PopulateInstallationsAtPremise()
        {
            // Clears the current collection in place, so the view keeps the same list instance.
            Installations.Clear();

            var premiseInstallation = StopServiceManager.StopServiceManagerInstance.PremiseDetails;
            // Missing premise details leave the address empty and show the error dialog at the end.
            ServiceAddress = premiseInstallation == null ? string.Empty : helper.GetFormattedAddrress(premiseInstallation.ServiceAddress);
            // The manager receives the formatted address even when it is empty.
            StopServiceManager.StopServiceManagerInstance.Address = ServiceAddress;
            if (premiseInstallation != null)
            {
                // `?.Count > 0` treats a null installation list like an empty one, and both end in
                // the alert.
                if (premiseInstallation.Installations?.Count > 0)
                {
                    foreach (var item in premiseInstallation.Installations)
                    {
                        // Installations classified as OTHER match no case below and add no row.
                        var tempInstallationType = GetInstallationType(item);
                        switch (tempInstallationType)
                        {
                            case Enums.InstallationType.LEASE:
                                {
                                    // Leased rows show the installation id after the
                                    // equipment-number prefix.
                                    Installations.Add(new InstallationWrapper() { Name = LeasedServiceText, InstallationIdFormatted = string.Format("{0}{1}", EquipmentNumberText, item.InstallationId) });
                                    break;
                                }
                            case Enums.InstallationType.INTOLIGHT:
                                {
                                    // Do not show equipment ID for INTOLIGHT
                                    Installations.Add(new InstallationWrapper() { Name = IntoLightText, InstallationIdFormatted = string.Format("{0}{1}", IntoLightNumberText, "N/A") });
                                    break;
                                }
                            case Enums.InstallationType.ELECTRIC:
                            case Enums.InstallationType.GAS:
                                {
                                    // Electric and gas rows use the enum name as the label and
                                    // list all meter numbers, e.g. meters A1 and B2 give "Meter
                                    // Number: #A1, B2".
                                    Installations.Add(new InstallationWrapper() { Name = tempInstallationType.ToString(), InstallationIdFormatted = string.Format("{0}{1}", MeterNumberText, ConcatenateListItems(item.MeterNumbers)) });
                                    break;
                                }
                        }
                    }
                    if (Installations.Count > 0)
                    {
                        // Each row gets 70 units of height, so 3 rows give 210. If every
                        // installation was OTHER, no row is added, no alert is shown and the
                        // height keeps its previous value.
                        ListViewHeight = Installations.Count * 70;
                    }
                }
                else
                {
                    base.ShowAlertDialog(ErrorMessage);
                }
            }
            else
            {
                base.ShowAlertDialog(ErrorMessage);
            }
        }

        /// <summary>
        /// Checks run in order. A non-empty Lease means LEASE even if StreetLight is also set, and
        /// failing that a non-empty StreetLight means INTOLIGHT. Otherwise DivisionId "10" is
        /// ELECTRIC, "20" is GAS, and anything else, null included, is OTHER. The UNKNOWN starting
        /// value is always overwritten before return.
        /// </summary>
        private InstallationType GetInstallationType(Installation installation)
        {
            var installationType = InstallationType.UNKNOWN;

            // Check Either Lease or IntoLight
            if (!string.IsNullOrEmpty(installation.Lease))
            {
                installationType = InstallationType.LEASE;
                return installationType;
            }
            if (!string.IsNullOrEmpty(installation.StreetLight))
            {
                installationType = InstallationType.INTOLIGHT;
                return installationType;
            }
            // else check either Electric or gas or others
            switch (installation.DivisionId)
            {
                case "10":
                    installationType = InstallationType.ELECTRIC;
                    break;
                case "20":
                    installationType = InstallationType.GAS;
                    break;
                default:
                    installationType = InstallationType.OTHER;
                    break;
            }
            return installationType;
        }

        /// <summary>
        /// Concatenates the items in a string collection into a single comma-seperated string
        /// </summary>
        /// <param name="list">The collection of strings to concatenate.</param>
        private string ConcatenateListItems(List<string> list)
        {
            // An empty list gives an empty string, so the row ends with the bare prefix.
            // string.Join throws ArgumentNullException for a null list.
            return string.Join(", ", list);
        }

        #region PublicProperties

        public RelayCommand OnTapNext { get; set; }

        public string ServiceAddress
        {
            get { return serviceAddress; }
            set
            {
                SetProperty(ref serviceAddress, value, nameof(ServiceAddress));
            }
        }

        public ObservableCollection<InstallationWrapper> Installations
        {
            get { return installations; }
            set
            {
                SetProperty(ref installations, value, nameof(Installations));
            }
        }

        /// <summary>
        /// Set only by PopulateInstallationsAtPremise, from the row count.
        /// </summary>
        public double ListViewHeight
        {
            get { return listViewHeight; }
            set
            {
                SetProperty(ref listViewHeight, value, nameof(ListViewHeight));
            }
        }
        #endregion
    }
}
