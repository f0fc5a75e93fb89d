/*
 * Backs the summary page shown after a stop-service request by copying values from the shared
 * StopServiceManager instance into bindable properties, each raising change notification through
 * SetProperty. LoadContent fills the page and ResetContent clears it. LoadContent dereferences
 * MailingAddress and CustomerFullInformation without null checks, so StopServiceManager has to be
 * populated first. Of the two commands, one clears the start-service view models and opens the
 * tenant/owner page. The other records an interaction saying start service was declined, then
 * returns home whether or not that record was created.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models.Account;
using DALSALIN.MAUI.Providers;
using DALSALIN.MAUI.Utilities;
using static DALSALIN.MAUI.Utilities.Constants.InteractionRecord;

namespace DALSALIN.MAUI.ViewModels.StopService
{
    public class StopServiceConfirmSummaryViewModel : ExtendedViewModelBase
    {
        private readonly IInteractionRecord interactionRecord;
        private string serviceAddress;
        private string stopServiceDate;
        private ObservableCollection<ServiceName> servicesList;
        private string customerName;
        private double listViewHeight;
        private string mailingAddress;
        private string accountsEffected;
        private string fundDetail;
        private Dictionary<string, string> status;
        private string dateOfFinalBilling;
        private string finalBillDueDate;
        private bool isFlowMove;
        private string serviceAndInstallation;
        /// <summary>
        /// Fixed texts written into the interaction record when the user leaves a transfer without
        /// starting service; Note goes to the record's Note and Description to its Description.
        /// </summary>
        private const string Note = "Stop Service request was completed during Transfer Service transaction.  Start Service Request failed during Transfer Service transactions via Mobile for reason, User opted out of start service.";
        private const string Description = "Move service request raised, Stop service at premise is done.";

        public StopServiceConfirmSummaryViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService
        , IInteractionRecord interactionRecord) : base(navigationService, dialogService)
        {
            // RelayCommand takes a synchronous action, so each lambda starts the async method and
            // returns without the command waiting for it to finish.
            OnStartServiceFlowCommmand = new RelayCommand(async () => await ExecuteStartServiceFlowAsync());
            OnFallOutOfStartServiceCommand = new RelayCommand(async () => await ExecuteFallOutOfStartServiceAsync());
            ServicesList = new ObservableCollection<ServiceName>();
            this.interactionRecord = interactionRecord;
            // The collection was just created empty, so this starts at zero; the height is the row
            // count times the fixed row height from Constants.
            ListViewHeight = ServicesList.Count * Constants.ServicesListViewRowHeight;
            IsFlowMove = false;
        }

        private async Task ExecuteFallOutOfStartServiceAsync()
        {
            try
            {
                // Ties the fall-out to the premise and business agreement currently held by
                // StopServiceManager, under a fixed code group and InteractionType.Other.
                AccountInteractionRecord interactionRecordData = new()
                {
                    InteractionType = InteractionType.Other,
                    Description = Description,
                    PremiseId = StopServiceManager.StopServiceManagerInstance.PremiseDetails.PremiseId.ToString(),
                    BusinessAgreementId = StopServiceManager.StopServiceManagerInstance.BusinessAgreementID,
                    CodeGroup = "A1-ZWEB-TRSF",
                    Note = Note
                };

                await interactionRecord.CreateAsync(interactionRecordData);
            }
            catch (Exception ex)
            {
                // A failure while building or sending the record is only logged through telemetry,
                // so the user is not shown an error.
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteFallOutOfStartServiceAsync));
            }
            finally
            {
                // Navigation sits in finally, so the user leaves the summary even when creating
                // the interaction record throws.
                await navigationService.NavigateToAsync("HomePage");
            }
        }

        private async Task ExecuteStartServiceFlowAsync()
        {
            // Both start-service view models are cleared before navigating, so the start flow
            // opens without values left from an earlier attempt.
            App.Locator.StartServiceMailingServiceNavigationPageVM.ResetContent();
            await App.Locator.StartServiceMailingAddressViewModel.ResetPageAsync();
            await navigationService.NavigateToAsync("TenantOwnerPage");
        }

        public string ServiceAddress
        {
            get => serviceAddress;
            set => SetProperty(ref serviceAddress, value);
        }

        public string StopServiceDate
        {
            get => stopServiceDate;
            set => SetProperty(ref stopServiceDate, value);
        }

        public ObservableCollection<ServiceName> ServicesList
        {
            get => servicesList;
            set => SetProperty(ref servicesList, value);
        }

        public double ListViewHeight
        {
            get => listViewHeight;
            set => SetProperty(ref listViewHeight, value);
        }

        public string CustomerName
        {
            get => customerName;
            set => SetProperty(ref customerName, value);
        }

        public string ServiceAndInstallation
        {
            get => serviceAndInstallation;
            set => SetProperty(ref serviceAndInstallation, value);
        }

        public string MailingAddress
        {
            get => mailingAddress;
            set => SetProperty(ref mailingAddress, value);
        }

        public string AccountsEffected
        {
            get => accountsEffected;
            set => SetProperty(ref accountsEffected, value);
        }

        public string FundDetail
        {
            get => fundDetail;
            set => SetProperty(ref fundDetail, value);
        }

        public Dictionary<string, string> Status
        {
            get => status;
            set => SetProperty(ref status, value);
        }

        public string DateOfFinalBilling
        {
            get => dateOfFinalBilling;
            set => SetProperty(ref dateOfFinalBilling, value);
        }

        public string FinalBillDueDate
        {
            get => finalBillDueDate;
            set => SetProperty(ref finalBillDueDate, value);
        }

        /// <summary>
        /// Set only by InitializeData, from the workflow type held by StopServiceManager.
        /// </summary>
        public bool IsFlowMove
        {
            get => isFlowMove;
            set => SetProperty(ref isFlowMove, value);
        }
        public RelayCommand OnStartServiceFlowCommmand
        {
            get; set;
        }

        public RelayCommand OnFallOutOfStartServiceCommand
        {
            get; set;
        }
        /// <summary>
        /// Clears the displayed values but leaves Status, ServiceAndInstallation and IsFlowMove as
        /// they are; LoadContent assigns all three again.
        /// </summary>
        public void ResetContent()
        {
            ServiceAddress = string.Empty;
            StopServiceDate = string.Empty;
            // Clear keeps the same collection instance, so a bound list sees the items removed
            // without the ServicesList property itself changing.
            ServicesList.Clear();
            ListViewHeight = 0;
            CustomerName = string.Empty;
            MailingAddress = string.Empty;
            AccountsEffected = string.Empty;
            FundDetail = string.Empty;
            FinalBillDueDate = string.Empty;
            DateOfFinalBilling = string.Empty;
        }

        public void LoadContent()
        {
            IsActivityInProgress = true;
            // InitializeData runs first and sets the address, dates, donation text, status and
            // flow flag; the lines below add names and the mailing address.
            InitializeData();
            ServiceAndInstallation = StopServiceManager.StopServiceManagerInstance.ServiceNames;
            // Only the first line of CustomerFullInformation is shown, e.g. "first\nsecond" gives
            // "Name: first".
            CustomerName = "Name: " + StopServiceManager.StopServiceManagerInstance.CustomerFullInformation.Split('\n')[0];
            var addressDetails = StopServiceManager.StopServiceManagerInstance.MailingAddress;
            // The address parts are joined in a fixed order, e.g. "5 Elm St", "Apt 4", "Dallas",
            // "TX", "75201" gives "5 Elm St Apt 4, Dallas, TX 75201".
            MailingAddress = $"{addressDetails.line_1} {addressDetails.line_2}, {addressDetails.city}, {addressDetails.state} {addressDetails.postal_code}";
            AccountsEffected = string.Empty;
            IsActivityInProgress = false;
        }

        private void InitializeData()
        {
            ServiceAddress = StopServiceManager.StopServiceManagerInstance.Address;
            StopServiceDate = StopServiceManager.StopServiceManagerInstance.StopServiceDate;
            DateOfFinalBilling = StopServiceManager.StopServiceManagerInstance.FinalBillDate;
            FinalBillDueDate = StopServiceManager.StopServiceManagerInstance.FinalBillDueDate;
            // GetValueOrDefault turns a missing donation amount into zero before the helper
            // formats it.
            FundDetail = $"Amount Donated: {App.Locator.Helper.GetFormattedWarmFundAmount(StopServiceManager.StopServiceManagerInstance.WarmHomeFund.GetValueOrDefault())}";
            Status = StopServiceManager.StopServiceManagerInstance.Status;
            // Only the Move workflow sets the flag; every other workflow clears it, so an instance
            // that is loaded again does not keep an earlier true.
            if (StopServiceManager.StopServiceManagerInstance.Workflow == WorkflowType.Move)
            {
                IsFlowMove = true;
                return;
            }

            IsFlowMove = false;
        }
    }
    /// <summary>
    /// A single service name, used as the item type of ServicesList.
    /// </summary>
    public class ServiceName
    {
        public string Name
        {
            get; set;
        }
    }
}
