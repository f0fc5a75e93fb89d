/*
 * Backs the start-service step where a customer picks a service start date and optional renewable
 * add-ons. OnLoadAsync narrows the allowed dates to the overlap of the active installations'
 * move-in ranges and shows only the renewables configured for the premise's gas or electric
 * installations. It also restores amounts saved in the shared StartServiceManager singleton, then
 * builds the list of selectable dates, removing days reported unavailable when an installation has
 * a disconnect status. The SelectedStartDate setter moves any unavailable day to the next open
 * one, and SetDefaultDate chooses the first date after loading. OnDoneAsync checks that each
 * chosen renewable has its terms accepted, writes the amounts and date back to
 * StartServiceManager, then either moves to the mailing step or saves a draft.
 */
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json.Linq;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using System.Globalization;
using System.Windows.Input;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Uses the inherited navigationService, ShowAlertDialog and IsActivityInProgress. The
    /// navigation and dialog services given to the constructor go to the base class, while the
    /// customer service is kept here for the unavailable-date lookup and draft saving.
    /// </summary>
    public class StartServiceStartDateRenewableViewModel : ExtendedViewModelBase
    {
        #region Fields
        /// <summary>
        /// Latest MoveInDateFrom across the active installations, the first day every installation
        /// can start; set in OnLoadAsync.
        /// </summary>
        private System.DateTime startFromDate;
        /// <summary>
        /// Earliest MoveInDateTo across the active installations, the last day every installation
        /// can start; it also bounds the forward search in the SelectedStartDate setter.
        /// </summary>
        private System.DateTime startToDate;
        private System.DateTime selectedStartDate;
        private bool isFormValid;
        /// <summary>
        /// Set when ValidateDateForStartDateRenewableAsync fails and cleared at the start of its
        /// next run; while set, the IsFormValid setter stores false whatever value it is given.
        /// </summary>
        private bool isExceptionCatched;
        private PartialStartServiceApplicationItem sitecoreContent;
        /// <summary>
        /// Holds the selected date as MM/dd/yyyy text so the validation rules can judge it;
        /// SyncDates replaces this object on every date change.
        /// </summary>
        private ValidatableObject<string> verifiedStartDate = new ValidatableObject<string>();
        private SSTRenewablesSelection _sstRenewablesSelection;
        private RenewablesItem _renewablesItem;
        private readonly ICustomerService customerService;
        private List<string> validStartDates;
        private string sstGreenPowerHeading;
        private string sstNaturalGasHeading;
        private string sstCarbonBalanceHeading;
        private string sstSolarPowerHeading;
        private string sstNaturalGasContent;
        private string sstGreenPowerContent;
        private string sstCarbonBalanceContent;
        private string sstSolarPowerContent;
        private List<string> purchaseAmountForGreenPower;
        private List<string> purchaseAmountForNaturalGas;
        private List<string> purchaseAmountForCarbonBalance;
        private List<string> purchaseAmountForSolarPower;
        private string selectedPurchaseAmountForGreenPower;
        private int _selectedIndexPurchaseAmountForGreenPower;
        private string selectedPurchaseAmountForSolarPower;
        private int _selectedIndexPurchaseAmountForSolarPower;
        private string selectedPurchaseAmountForCarbonBalance;
        private int _selectedIndexPurchaseAmountForCarbonBalance;
        private string selectedPurchaseAmountForNaturalGas;
        private int _selectedIndexPurchaseAmountForNaturalGas;
        private bool isCarbonBalanceTC;
        private bool isSolarPowerTC;
        private bool isNaturalGasTC;
        private bool isGreenPowerTC;
        private bool isCarbonBalanceVisible;
        private bool isGreenPowerVisible;
        private bool isNaturalGasVisible;
        private bool isSolarPowerVisible;
        private bool isNextButtonEnabled;
        /// <summary>
        /// Selectable start dates as en-US MM/dd/yyyy strings; its first entry is the fallback when
        /// no later available day exists.
        /// </summary>
        private List<string> validDateToStartDateAndRenewable;
        /// <summary>
        /// Days returned by the customer service as unavailable; stays null until a disconnected
        /// installation triggers a lookup, and while null the SelectedStartDate setter rejects no
        /// date.
        /// </summary>
        private List<System.DateTime> invalidDates;
        private bool canVisisbleTermsAndConditionsPopup;
        private TermsAndConditionsType currentTermsAndConditionsType;
        private string termsAndConditionsMessage;
        private string termsAndConditionsTitle;
        /// <summary>
        /// Written in the SelectedStartDate setter's finally block with the date actually stored.
        /// </summary>
        private System.DateTime previousSelectedStartDate;
        private bool _isClearCarbonBalanceVisible;
        private bool _isClearGreenPowerVisible;
        private bool _isClearNaturalGasVisible;
        private bool _isClearSolarPowerVisible;
        #endregion

        #region Commands
        public ICommand SubmitStartDateAndRenewable { get; set; }
        public ICommand SaveForLaterCommand { get; set; }
        public ICommand TermsAndConditionsLinkCommand { get; set; }
        public ICommand DateSelectedCommand { get; set; }
        public ICommand SelectDateCommand { get; set; }
        /// <summary>
        /// Each read of these four properties builds a new Command around the matching Clear
        /// method.
        /// </summary>
        public ICommand ClearSelectedCarbonBalanceCommand { get => new Command(execute: ClearSelectedCarbonBalance); }

        public ICommand ClearSelectedNaturalGasCommand { get => new Command(execute: ClearSelectedNaturalGas); }
        public ICommand ClearSelectedGreenPowerCommand { get => new Command(execute: ClearSelectedGreenPower); }
        public ICommand ClearSelectedSolarPowerCommand { get => new Command(execute: ClearSelectedSolarPower); }              
        #endregion

        #region Properties
        public PartialStartServiceApplicationItem SitecoreContent
        {
            get { return sitecoreContent; }
            set
            {
                SetProperty(ref sitecoreContent, value);
            }
        }

        public System.Collections.Generic.List<string> ValidStartDates
        {
            get
            {
                return validStartDates;
            }
            set
            {
                SetProperty(ref validStartDates, value);
            }
        }

        /// <summary>
        /// Renewable options read from the app content in the constructor; RenewablesList reads the
        /// backing field directly.
        /// </summary>
        public SSTRenewablesSelection SSTRenewablesSelection
        {
            get => _sstRenewablesSelection;
            set => SetProperty(ref _sstRenewablesSelection, value);
        }

        public RenewablesItem RenewablesItem
        {
            get => _renewablesItem;
            set => SetProperty(ref _renewablesItem, value);
        }       

        public bool IsFormValid
        {
            get { return isFormValid; }
            // Every assignment re-queries the submit command's CanExecute, which returns this
            // flag; the cast requires SubmitStartDateAndRenewable to be a Command, which the
            // constructor creates before anything assigns this property.
            set
            {
                // After a load failure the form stays invalid, so the submit button cannot become
                // enabled.
                if (isExceptionCatched)
                {
                    SetProperty(ref isFormValid, false);
                }
                else
                {
                    SetProperty(ref isFormValid, value);
                }
               ((Command)SubmitStartDateAndRenewable).ChangeCanExecute();
            }
        }      

        public ValidatableObject<string> VerifiedStartDate
        {
            get 
            { 
                return verifiedStartDate; 
            }
            set
            {
                SetProperty(ref verifiedStartDate, value);
            }
        }  

        public string SSTGreenPowerHeading
        {
            get => sstGreenPowerHeading;
            set => SetProperty(ref sstGreenPowerHeading, value);
        }

        public string SSTNaturalGasHeading
        {
            get => sstNaturalGasHeading;
            set => SetProperty(ref sstNaturalGasHeading, value);
        }

        public string SSTCarbonBalanceHeading
        {
            get => sstCarbonBalanceHeading;
            set => SetProperty(ref sstCarbonBalanceHeading, value);
        }

        public string SSTSolarPowerHeading
        {
            get => sstSolarPowerHeading;
            set => SetProperty(ref sstSolarPowerHeading, value);
        }

        public string SSTNaturalGasContent
        {
            get => sstNaturalGasContent;
            set => SetProperty(ref sstNaturalGasContent, value);
        }

        public string SSTGreenPowerContent
        {
            get => sstGreenPowerContent;
            set => SetProperty(ref sstGreenPowerContent, value);
        }

        public string SSTCarbonBalanceContent
        {
            get => sstCarbonBalanceContent;
            set => SetProperty(ref sstCarbonBalanceContent, value);
        }

        public string SSTSolarPowerContent
        {
            get => sstSolarPowerContent;
            set => SetProperty(ref sstSolarPowerContent, value);
        }

        public List<string> PurchaseAmountForGreenPower
        {
            get => purchaseAmountForGreenPower;
            set => SetProperty(ref purchaseAmountForGreenPower, value);
        }        

        public List<string> PurchaseAmountForNaturalGas
        {
            get => purchaseAmountForNaturalGas;
            set => SetProperty(ref purchaseAmountForNaturalGas, value);
        }        

        public List<string> PurchaseAmountForCarbonBalance
        {
            get => purchaseAmountForCarbonBalance;
            set => SetProperty(ref purchaseAmountForCarbonBalance, value);
        }        

        public List<string> PurchaseAmountForSolarPower
        {
            get => purchaseAmountForSolarPower;
            set => SetProperty(ref purchaseAmountForSolarPower, value);
        }        

        public string SelectedPurchaseAmountForGreenPower
        {
            get => selectedPurchaseAmountForGreenPower;
            set
            {
                SetProperty(ref selectedPurchaseAmountForGreenPower, value);
                // Setting any of the four amounts also shows or hides its clear button: non-blank
                // text shows it, while the empty strings from ResetContent or IsApplicationResumed
                // hide it.
                IsClearGreenPowerVisible = !string.IsNullOrWhiteSpace(selectedPurchaseAmountForGreenPower);
            }
        }

        public int SelectedIndexPurchaseAmountForGreenPower
        {
            get => _selectedIndexPurchaseAmountForGreenPower;
            set => SetProperty(ref _selectedIndexPurchaseAmountForGreenPower, value);
        }

        public string SelectedPurchaseAmountForSolarPower
        {
            get => selectedPurchaseAmountForSolarPower;
            set
            {
                SetProperty(ref selectedPurchaseAmountForSolarPower, value);
                IsClearSolarPowerVisible = !string.IsNullOrWhiteSpace(selectedPurchaseAmountForSolarPower);
            }
        }

        public int SelectedIndexPurchaseAmountForSolarPower
        {
            get => _selectedIndexPurchaseAmountForSolarPower;
            set => SetProperty(ref _selectedIndexPurchaseAmountForSolarPower, value);
        }

        public string SelectedPurchaseAmountForCarbonBalance
        {
            get => selectedPurchaseAmountForCarbonBalance;
            set
            {
                SetProperty(ref selectedPurchaseAmountForCarbonBalance, value);
                IsClearCarbonBalanceVisible = !string.IsNullOrWhiteSpace(selectedPurchaseAmountForCarbonBalance);
            }
        }

        public int SelectedIndexPurchaseAmountForCarbonBalance
        {
            get => _selectedIndexPurchaseAmountForCarbonBalance;
            set => SetProperty(ref _selectedIndexPurchaseAmountForCarbonBalance, value);
        }

        public string SelectedPurchaseAmountForNaturalGas
        {
            get => selectedPurchaseAmountForNaturalGas;
            set
            {
                SetProperty(ref selectedPurchaseAmountForNaturalGas, value);
                IsClearNaturalGasVisible = !string.IsNullOrWhiteSpace(selectedPurchaseAmountForNaturalGas);
            }
        }

        public int SelectedIndexPurchaseAmountForNaturalGas
        {
            get => _selectedIndexPurchaseAmountForNaturalGas;
            set => SetProperty(ref _selectedIndexPurchaseAmountForNaturalGas, value);
        }

        public bool IsCarbonBalanceTC
        {
            get => isCarbonBalanceTC;
            set => SetProperty(ref isCarbonBalanceTC, value);
        }        

        public bool IsSolarPowerTC
        {
            get => isSolarPowerTC;
            set => SetProperty(ref isSolarPowerTC, value);
        }        

        public bool IsNaturalGasTC
        {
            get => isNaturalGasTC;
            set => SetProperty(ref isNaturalGasTC, value);
        }        

        public bool IsGreenPowerTC
        {
            get => isGreenPowerTC;
            set => SetProperty(ref isGreenPowerTC, value);
        }        

        public bool IsCarbonBalanceVisible
        {
            get => isCarbonBalanceVisible;
            set => SetProperty(ref isCarbonBalanceVisible, value);
        }        

        public bool IsGreenPowerVisible
        {
            get => isGreenPowerVisible;
            set => SetProperty(ref isGreenPowerVisible, value);
        }       

        public bool IsNaturalGasVisible
        {
            get => isNaturalGasVisible;
            set => SetProperty(ref isNaturalGasVisible, value);
        }        

        public bool IsSolarPowerVisible
        {
            get => isSolarPowerVisible;
            set => SetProperty(ref isSolarPowerVisible, value);
        }        

        public bool IsNextButtonEnabled
        {
            get => isNextButtonEnabled;
            set => SetProperty(ref isNextButtonEnabled, value);
        }

        public List<string> ValidDateToStartDateAndRenewable
        {
            get
            {
                return validDateToStartDateAndRenewable;
            }
            set
            {
                SetProperty(ref validDateToStartDateAndRenewable, value);
            }
        }

        /// <summary>
        /// Assigning null makes the SelectedStartDate setter accept any date without a lookup.
        /// </summary>
        public List<System.DateTime> InvalidDates
        {
            get
            {
                return invalidDates;
            }
            set
            {
                SetProperty(ref invalidDates, value);
            }
        }

        /// <summary>
        /// Set true by TermsAndConditionsClicked and false on load and on reset.
        /// </summary>
        public bool CanVisisbleTermsAndConditionsPopup
        {
            get => canVisisbleTermsAndConditionsPopup;
            set => SetProperty(ref canVisisbleTermsAndConditionsPopup, value);
        }        

        public TermsAndConditionsType CurrentTermsAndConditionsType
        {
            get => currentTermsAndConditionsType;
            set => SetProperty(ref currentTermsAndConditionsType, value);
        }        

        public string TermsAndConditionsMessage
        {
            get => termsAndConditionsMessage;
            set => SetProperty(ref termsAndConditionsMessage, value);
        }        

        public string TermsAndConditionsTitle
        {
            get => termsAndConditionsTitle;
            set => SetProperty(ref termsAndConditionsTitle, value);
        }        

        /// <summary>
        /// Lower bound of the selectable window; SetDefaultDate compares today against it.
        /// </summary>
        public System.DateTime StartFromDate
        {
            get { return startFromDate; }
            set { SetProperty(ref startFromDate, value); }
        }      

        public System.DateTime StartToDate
        {
            get { return startToDate; }
            set { SetProperty(ref startToDate, value); }
        }        
       
        /// <summary>
        /// Stores any date not listed in InvalidDates as given, MinValue included. A listed date is
        /// replaced by the next available day and an Invalid date alert is shown, then the Next
        /// button state is recomputed.
        /// </summary>
        public System.DateTime SelectedStartDate
        {
            get { return selectedStartDate; }
            set
            {
                try
                {
                    bool isInvalidDateExists = false;
                    if (InvalidDates != null)
                    {
                        // Days are compared by their Date part only, so a time of day on either
                        // side does not matter.
                        foreach (System.DateTime dt in InvalidDates)
                        {
                            if (dt.Date.CompareTo(value.Date) == 0)
                            {
                                isInvalidDateExists = true;
                                break;
                            }
                        }
                    }

                    if (!isInvalidDateExists)
                    {
                        SetProperty(ref selectedStartDate, value);
                    }
                    else
                    {
                        //If start date is not empty
                        if (value != System.DateTime.MinValue)
                        {
                            bool isDateAvailable = false;

                            if (ValidDateToStartDateAndRenewable != null && ValidDateToStartDateAndRenewable.Count > 0)
                            {
                                // Walks forward from the rejected day up to StartToDate; List.Find
                                // returns default(DateTime), which is MinValue, when the day is
                                // absent from InvalidDates, so the first such day wins. Example:
                                // InvalidDates holds days 5 and 6, the value is day 5 and
                                // StartToDate is day 10, so day 7 is stored.
                                for (System.DateTime runningDate = value.Date; runningDate <= StartToDate.Date; runningDate = runningDate.AddDays(1))
                                {
                                    if (InvalidDates.Find(date => date.Date == runningDate) == System.DateTime.MinValue)
                                    {
                                        // Passing through MinValue makes the two assignments
                                        // differ, so a SetProperty that skips equal values still
                                        // reports the change when the replacement equals the
                                        // stored date.
                                        SetProperty(ref selectedStartDate, System.DateTime.MinValue);
                                        SetProperty(ref selectedStartDate, runningDate);
                                        isDateAvailable = true;
                                        break;
                                    }
                                }

                                // Every day through StartToDate is unavailable, so the first
                                // listed selectable date is used, parsed back from its MM/dd/yyyy
                                // text.
                                if (!isDateAvailable)
                                {
                                    SetProperty(ref selectedStartDate, System.DateTime.MinValue);
                                    SetProperty(ref selectedStartDate, System.DateTime.Parse(ValidDateToStartDateAndRenewable[0]));
                                }
                            }
                            else
                            {
                                // With no selectable dates at all the selection is cleared.
                                SetProperty(ref selectedStartDate, System.DateTime.MinValue);
                            }
                            // The alert is not awaited, so the setter returns before the user
                            // dismisses it.
                            ShowAlertDialog("Invalid date", "").ConfigureAwait(false);
                        }
                    }

                    //Make Next button enable disable based on date selection
                    if (value != System.DateTime.MinValue && ValidDateToStartDateAndRenewable != null && ValidDateToStartDateAndRenewable.Count > 0 && StartToDate != System.DateTime.MinValue && StartFromDate != System.DateTime.MinValue)
                    {
                        // Next is enabled only when the incoming value is a real date, a
                        // selectable-date list exists and both window bounds are set; the test
                        // uses the requested value, not the day stored after a redirect.
                        IsNextButtonEnabled = true;
                    }
                    else
                    {
                        IsNextButtonEnabled = false;
                    }
                }
                catch
                {
                    // Any failure, such as a fallback string that will not parse, leaves the
                    // selection empty.
                    SetProperty(ref selectedStartDate, System.DateTime.MinValue);
                }
                finally
                {
                    // Reads the property back so the recorded date is the one finally stored, not
                    // the one requested.
                    previousSelectedStartDate = SelectedStartDate;
                }
            }
        }

        public bool IsClearCarbonBalanceVisible
        {
            get => _isClearCarbonBalanceVisible;
            set => SetProperty(ref _isClearCarbonBalanceVisible, value);
        }

        public bool IsClearGreenPowerVisible
        {
            get => _isClearGreenPowerVisible; 
            set => SetProperty(ref _isClearGreenPowerVisible, value);
        }

        public bool IsClearNaturalGasVisible
        {
            get => _isClearNaturalGasVisible;
            set => SetProperty(ref _isClearNaturalGasVisible, value); 
        }

        public bool IsClearSolarPowerVisible
        {
            get => _isClearSolarPowerVisible; 
            set => SetProperty(ref _isClearSolarPowerVisible, value);
        }
        #endregion

        /// <summary>
        /// Index -1 is the no-selection value for a MAUI Picker's SelectedIndex; the four Clear
        /// methods differ only in which index they reset.
        /// </summary>
        private void ClearSelectedCarbonBalance()
        {
            SelectedIndexPurchaseAmountForCarbonBalance = -1;
        }

        private void ClearSelectedGreenPower()
        {
            SelectedIndexPurchaseAmountForGreenPower = -1;
        }

        private void ClearSelectedNaturalGas()
        {
            SelectedIndexPurchaseAmountForNaturalGas = -1;
        }

        private void ClearSelectedSolarPower()
        {
            SelectedIndexPurchaseAmountForSolarPower = -1;
        }

        /// <summary>
        /// Takes the renewable options and page content from the app-wide content, wires each
        /// command to its handler, loads the fixed purchase-amount lists from Constants and
        /// requires the start date text to be non-empty.
        /// </summary>
        public StartServiceStartDateRenewableViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, ICustomerService customerService) : base(navigationService, dialogService)
        {
            SSTRenewablesSelection = App.SitecoreContent.SSTRenewablesSelection;
            RenewablesItem = App.SitecoreContent.RenewablesItem;
            this.customerService = customerService;
            SitecoreContent = App.SitecoreContent?.PartialStartServiceApplicationItem;
            // The second lambda is the CanExecute check, re-evaluated each time IsFormValid is
            // assigned.
            SubmitStartDateAndRenewable = new Command(async () => await SubmitStartDateAndRenewableFormAsync(), () => IsFormValid);
            SaveForLaterCommand = new Command(async () => await ExecuteSaveForLaterCommand());
            TermsAndConditionsLinkCommand = new RelayCommand<object>(TermsAndConditionsClicked);
            DateSelectedCommand = new Command(async () => await SyncDates());
            SelectDateCommand = new Command<View>(FocusDatePicker);
            PurchaseAmountForCarbonBalance = Constants.PurchaseAmountCarbonBalance;
            PurchaseAmountForGreenPower = Constants.PurchaseAmountGreenPower;
            PurchaseAmountForNaturalGas = Constants.PurchaseAmountNaturalGas;
            PurchaseAmountForSolarPower = Constants.PurchaseAmountSolarPower;
            verifiedStartDate.Validations.Add(new IsNotNullOrEmptyRule<string>());            
            CanVisisbleTermsAndConditionsPopup = false;
        }

        /// <summary>
        /// Parameterless form bound to DateSelectedCommand, so a date picked by the user always
        /// runs the prior move-in check.
        /// </summary>
        private async Task SyncDates()
        {
            await SyncDates(true);
        }

        /// <summary>
        /// Mirrors the selected date into VerifiedStartDate and revalidates the form. When asked,
        /// it also checks HasPriorMoveIn; a hit shows an alert whose OK callback sends the user to
        /// the home page. SetDefaultDate passes false so loading never raises that alert.
        /// </summary>
        private async Task SyncDates(bool checkPriorMovein = true)
        {
            VerifiedStartDate = new ValidatableObject<string>() { Value = SelectedStartDate.ToString("MM/dd/yyyy") };
            
            ValidateForm();
            if (checkPriorMovein && HasPriorMoveIn())
            {
                var displayMessage = string.Format("A request to start service within {0} days of the date you selected has been requested for this address. If you feel this is an error, please email customercare@utility.example. You will now be redirected to the homepage.", Constants.StartServicePriorMoveinDaysToCheck);
                await ShowAlertDialog(displayMessage, Constants.AlertTitle, "OK", () => NavigateHome());
            }
        }

        /// <summary>
        /// async void lets it serve as the alert's parameterless OK callback.
        /// </summary>
        private async void NavigateHome()
        {
            await navigationService.NavigateToAsync("HomePage");
        }

        /// <summary>
        /// Stores the validation result in IsFormValid, which also refreshes the submit button, and
        /// returns the stored value; after a load failure that is false even when validation
        /// passed.
        /// </summary>
        private bool ValidateForm()
        {
            IsFormValid = verifiedStartDate.Validate();
            return IsFormValid;
        }

        /// <summary>
        /// Receives the date picker view as the command parameter and gives it focus.
        /// </summary>
        public void FocusDatePicker(View view)
        {
            view.Focus();
        }

        /// <summary>
        /// Rebuilds the page state each time the page loads. The date window must be set before
        /// ValidateDateForStartDateRenewableAsync runs, because its finally block calls
        /// SetDefaultDate, which compares today with StartFromDate. Any failure, including First or
        /// Last on an empty installation list, is logged, and the busy indicator is cleared either
        /// way.
        /// </summary>
        public async Task OnLoadAsync()
        {
            try
            {
                CanVisisbleTermsAndConditionsPopup = false;
                IsActivityInProgress = true;
                // All four renewables start hidden; RenewablesList only turns sections on, so this
                // reset removes sections shown by a previous load.
                IsSolarPowerVisible = false;
                IsCarbonBalanceVisible = false;
                IsGreenPowerVisible = false;
                IsNaturalGasVisible = false;
                // Keeps only the premise's installations whose id appears in ActiveInstallations.
                List<Installation> activeInstallations = StartServiceManager.Instance.PremiseDetails.Installations.FindAll(q => StartServiceManager.Instance.ActiveInstallations.Any(p => p.InstallationId == q.InstallationId));
                // The window is the overlap of every installation's move-in range: the earliest
                // upper bound and the latest lower bound. Example: ranges of days 1 to 15 and days
                // 5 to 20 give StartFromDate day 5 and StartToDate day 15.
                StartToDate = activeInstallations.OrderBy(p => p.MoveInDateTo).First().MoveInDateTo;
                StartFromDate = activeInstallations.OrderBy(p => p.MoveInDateFrom).Last().MoveInDateFrom;
                CheckForPremiseHasElectricOrGasInstallation(activeInstallations);
                // Restores amounts saved earlier in the flow, so returning to this page keeps the
                // previous choices.
                SelectedPurchaseAmountForCarbonBalance = StartServiceManager.Instance.PurchaseAmountForCarbonBalance;
                IsClearCarbonBalanceVisible = !string.IsNullOrWhiteSpace(SelectedPurchaseAmountForCarbonBalance);
                SelectedPurchaseAmountForGreenPower = StartServiceManager.Instance.PurchaseAmountForGreenPower;
                IsClearGreenPowerVisible = !string.IsNullOrWhiteSpace(SelectedPurchaseAmountForGreenPower);
                SelectedPurchaseAmountForNaturalGas = StartServiceManager.Instance.PurchaseAmountForNaturalGas;
                IsClearNaturalGasVisible = !string.IsNullOrWhiteSpace(SelectedPurchaseAmountForNaturalGas);
                SelectedPurchaseAmountForSolarPower = StartServiceManager.Instance.PurchaseAmountForSolarChoice;
                IsClearSolarPowerVisible = !string.IsNullOrWhiteSpace(SelectedPurchaseAmountForSolarPower);
                await ValidateDateForStartDateRenewableAsync(activeInstallations);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OnLoadAsync));
            }
            finally
            {                
                IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// Returns true when another start lies close to the selected date, judged from two
        /// sources. Any premise installation with a FutureMoveInDate earlier than the selected date
        /// plus the check window counts, whether it falls before or after the selection. Only the
        /// newest OpenDate in the installation history is checked, and it counts when it falls in
        /// the window ending on the selected date.
        /// </summary>
        public bool HasPriorMoveIn()
        {
            var installationHistory = StartServiceManager.Instance.InstallationHistory;
            var hasMoveInDateHistory = StartServiceManager.Instance.PremiseDetails.Installations.Any(i => i.FutureMoveInDate != DateTime.MinValue && i.FutureMoveInDate < SelectedStartDate.AddDays(Constants.StartServicePriorMoveinDaysToCheck));
            // History entries without an OpenDate are ignored, and a null history leaves
            // openDateFound false.
            var installations = installationHistory?.Where(i => i.OpenDate != DateTime.MinValue)?.OrderByDescending(i => i.OpenDate);
            var mostRecentOpenDate = DateTime.MinValue;
            var openDateFound = false;

            if (installations != null && installations.Count() > 0)
            {
                mostRecentOpenDate = installations.FirstOrDefault().OpenDate;
                // Example with a 10-day window and selected day 20: an open date from day 11
                // through day 20 counts, while day 10 or day 21 does not.
                openDateFound = mostRecentOpenDate > SelectedStartDate.AddDays(-Constants.StartServicePriorMoveinDaysToCheck) 
                    && mostRecentOpenDate <= SelectedStartDate;
            }            

            return hasMoveInDateHistory || openDateFound ;
        }

        /// <summary>
        /// Fills ValidDateToStartDateAndRenewable with every day from the latest MoveInDateFrom to
        /// the earliest MoveInDateTo inclusive, minus unavailable days. Its finally block always
        /// calls SetDefaultDate, even after the early return for a null list and after an error.
        /// </summary>
        public async Task ValidateDateForStartDateRenewableAsync(List<Installation> activeInstallations)
        {
            try
            {
                if (activeInstallations == null)
                {
                    return;
                }
                // Cleared first, so a retry that succeeds lets IsFormValid accept true again.
                isExceptionCatched = false;
                List<System.DateTime> validDateToStartDateAndRenewable = new List<System.DateTime>();
                // The local startToDate holds the latest MoveInDateFrom, the same value as the
                // StartFromDate property, and startFromDate holds the earliest MoveInDateTo, the
                // same as StartToDate.
                System.DateTime startToDate = activeInstallations.OrderBy(p => p.MoveInDateFrom).Last().MoveInDateFrom;
                System.DateTime startFromDate = activeInstallations.OrderBy(p => p.MoveInDateTo).First().MoveInDateTo;

                var validDates = new List<System.DateTime>();

                // Inclusive day loop; when the ranges do not overlap, the first bound is later
                // than the second and the list stays empty. Example: bounds of day 5 and day 7
                // give days 5, 6 and 7.
                for (System.DateTime date = startToDate; date <= startFromDate; date = date.AddDays(1))
                {
                    validDates.Add(date);
                }
                validDateToStartDateAndRenewable = validDates;
                // Unavailable days are fetched only when some installation has a non-empty
                // DisconnectStatus; otherwise InvalidDates keeps whatever it held before.
                var disconnectedInstallations = activeInstallations.Where(p => !string.IsNullOrEmpty(p.DisconnectStatus))?.ToList();
                if (disconnectedInstallations != null && disconnectedInstallations.Count > 0)
                {
                    this.InvalidDates = await customerService.GetInvalidServiceDatesAsync(startToDate, startFromDate, true);
                    // A null result from the service removes nothing.
                    var idates = InvalidDates ?? new List<System.DateTime>();
                    validDateToStartDateAndRenewable.RemoveAll(x => idates.Any(y => y.Date == x.Date));
                }

                // Formatted with the en-US culture, so the text does not depend on the device's
                // date separator.
                ValidDateToStartDateAndRenewable = validDateToStartDateAndRenewable.Select(x => x.Date.ToString("MM/dd/yyyy", new CultureInfo("en-US"))).ToList();

            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ValidateDateForStartDateRenewableAsync));
                // Keeps IsFormValid false until the next successful run.
                isExceptionCatched = true;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            }
            finally
            {
                SetDefaultDate();
            }
        }

        /// <summary>
        /// Copies the saved renewable amounts back into the selections, turning null into an empty
        /// string; SetDefaultDate calls it after each default date is chosen.
        /// </summary>
        public void IsApplicationResumed()
        {
            if (StartServiceManager.Instance != null)
            {
                SelectedPurchaseAmountForSolarPower = StartServiceManager.Instance.PurchaseAmountForSolarChoice != null ? StartServiceManager.Instance.PurchaseAmountForSolarChoice : "";
                SelectedPurchaseAmountForNaturalGas = StartServiceManager.Instance.PurchaseAmountForNaturalGas != null ? StartServiceManager.Instance.PurchaseAmountForNaturalGas : "";
                SelectedPurchaseAmountForGreenPower = StartServiceManager.Instance.PurchaseAmountForGreenPower != null ? StartServiceManager.Instance.PurchaseAmountForGreenPower : "";
                SelectedPurchaseAmountForCarbonBalance = StartServiceManager.Instance.PurchaseAmountForCarbonBalance != null ? StartServiceManager.Instance.PurchaseAmountForCarbonBalance : "";
            }
        }

        /// <summary>
        /// Picks the initial start date: a date already saved in StartServiceManager, otherwise
        /// today when today is past StartFromDate, otherwise StartFromDate. Each choice passes
        /// through the SelectedStartDate setter, so an unavailable day is moved forward. Being
        /// async void, its callers do not wait for it.
        /// </summary>
        public async void SetDefaultDate()
        {
            try
            {
                if (StartServiceManager.Instance.StartDate != System.DateTime.MinValue)
                {
                    SelectedStartDate = StartServiceManager.Instance.StartDate;
                    return;
                }

                // Example: StartFromDate day 5 and today day 8 selects day 8, while today day 3
                // selects day 5; this branch does not compare today with StartToDate.
                if (System.DateTime.Today > StartFromDate.Date)
                {
                    SelectedStartDate = System.DateTime.Today;
                    return;
                }

                SelectedStartDate = StartFromDate;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(SetDefaultDate));
            }
            finally
            {
                // Runs even after the early returns above, so the form is revalidated for
                // whichever date was set.
                await SyncDates(false); //syn dates will just check form vlaidation, will not do prior move in since the following will.
                IsApplicationResumed();
            }
        }

        /// <summary>
        /// Submit and save-for-later share OnDoneAsync; the flag only decides the final step.
        /// </summary>
        public async Task SubmitStartDateAndRenewableFormAsync()
        {
            await OnDoneAsync(false);
        }

        public async Task ExecuteSaveForLaterCommand()
        {
            await OnDoneAsync(true);
        }

        /// <summary>
        /// Stops at the first renewable that has an amount but unaccepted terms, checking carbon
        /// balance, green power, natural gas and solar in that order, with one alert. Past those
        /// checks it stores the four amounts and the date in StartServiceManager, and a MinValue
        /// date there ends with an error alert instead of moving on.
        /// </summary>
        public async Task OnDoneAsync(bool IsSaveForLaterButtonClicked)
        {            
            if (!string.IsNullOrEmpty(SelectedPurchaseAmountForCarbonBalance) && !IsCarbonBalanceTC)
            {
                await ShowAlertDialog("You must accept the Terms and Conditions to proceed.", "Alert", "OK");
                return;
            }
            if (!string.IsNullOrEmpty(SelectedPurchaseAmountForGreenPower) && !IsGreenPowerTC)
            {
                await ShowAlertDialog("You must accept the Terms and Conditions to proceed.", "Alert", "OK");
                return;
            }
            if (!string.IsNullOrEmpty(SelectedPurchaseAmountForNaturalGas) && !IsNaturalGasTC)
            {
                await ShowAlertDialog("You must accept the Terms and Conditions to proceed.", "Alert", "OK");
                return;
            }
            if (!string.IsNullOrEmpty(SelectedPurchaseAmountForSolarPower) && !IsSolarPowerTC)
            {
                await ShowAlertDialog("You must accept the Terms and Conditions to proceed.", "Alert", "OK");
                return;                
            }
            
            // Amounts are stored before the date check, so they persist even when that check stops
            // the flow.
            StartServiceManager.Instance.PurchaseAmountForCarbonBalance = SelectedPurchaseAmountForCarbonBalance;
            StartServiceManager.Instance.PurchaseAmountForGreenPower = SelectedPurchaseAmountForGreenPower;
            StartServiceManager.Instance.PurchaseAmountForNaturalGas = SelectedPurchaseAmountForNaturalGas;
            StartServiceManager.Instance.PurchaseAmountForSolarChoice = SelectedPurchaseAmountForSolarPower;

            try
            {
                StartServiceManager.Instance.StartDate = SelectedStartDate;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OnDoneAsync));
                StartServiceManager.Instance.StartDate = System.DateTime.MinValue;
            }

            // Covers both a failed assignment and a selection that was never set, since either
            // leaves MinValue.
            if (StartServiceManager.Instance.StartDate == System.DateTime.MinValue)
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                return;
            }

            // Submit goes on to the mailing step; save-for-later stores a draft instead.
            if (!IsSaveForLaterButtonClicked)
            {                
                await navigationService.NavigateToAsync("StartServiceMailingServiceNavigationPage", false);
            }
            else
            {              
                await SaveForLaterAsync();                
            }
        }

        /// <summary>
        /// Saves the application as a draft tagged with this page's name and on success opens the
        /// applications list; a false result keeps the user here with an error alert.
        /// </summary>
        public async Task SaveForLaterAsync()
        {
            IsActivityInProgress = true;
            var isSaved = await ApplicationDraftsHandler.Instance(customerService).SaveForLaterAsync("StartServiceStartDateRenewablePage");
            IsActivityInProgress = false;
            if (isSaved)
            {
                await navigationService.NavigateToAsync("ManageApplicationsPage", true);
            }
            else
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            }
        }        

        /// <summary>
        /// Only forwards to RenewablesList.
        /// </summary>
        public void CheckForPremiseHasElectricOrGasInstallation(List<Installation> activeInstallations)
        {             
            RenewablesList(activeInstallations);             
        }

        /// <summary>
        /// Handles taps on a renewable's terms link. The command parameter must be a boxed
        /// TermsAndConditionsType; any other value throws on the cast and is logged. The popup flag
        /// is set after the try, so the popup opens even then, showing the title and message left
        /// from the previous tap; Default matches no case and also leaves them unchanged.
        /// </summary>
        public void TermsAndConditionsClicked(object TCType) 
        {
            try
            {
                var type = (TermsAndConditionsType)TCType;
                CurrentTermsAndConditionsType = type;

                switch (type)
                {
                    case TermsAndConditionsType.CarbonBalance:
                        TermsAndConditionsTitle = DALSALIN.MAUI.Resx.AppResources.CarbonbalanceTermsAndConditionsTitle;
                        TermsAndConditionsMessage = DALSALIN.MAUI.Resx.AppResources.CarbonBalanceTermsAndConditionsMessage;
                        break;
                    case TermsAndConditionsType.GreenPower:
                        TermsAndConditionsTitle = DALSALIN.MAUI.Resx.AppResources.GreepowerTermsAndConditionsTitle;
                        TermsAndConditionsMessage = DALSALIN.MAUI.Resx.AppResources.GreenPowerTermsAndConditionsMessage;
                        break;
                    case TermsAndConditionsType.SolarChoice:
                        TermsAndConditionsTitle = DALSALIN.MAUI.Resx.AppResources.SolarChoiceTermsAndConditionsTitle;
                        TermsAndConditionsMessage = DALSALIN.MAUI.Resx.AppResources.SolarChoiceTermsAndConditionsMessage;
                        break;
                    case TermsAndConditionsType.RenewableNaturalGas:
                        TermsAndConditionsTitle = DALSALIN.MAUI.Resx.AppResources.NaturalGasTermsAndConditionsTitle;
                        TermsAndConditionsMessage = DALSALIN.MAUI.Resx.AppResources.NaturalGasTermsAndConditionsMessage;
                        break;
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(TermsAndConditionsClicked));
            }
            CanVisisbleTermsAndConditionsPopup = true;
        }

        /// <summary>
        /// Clears the page and the shared StartServiceManager date and amounts so a new application
        /// starts empty.
        /// </summary>
        public void ResetContent()
        {
            // Nulled first, so the MinValue assignment below is stored directly without a check
            // against old unavailable days, and Next is disabled.
            InvalidDates = null;
            ValidDateToStartDateAndRenewable = new List<string>();
            SelectedStartDate = System.DateTime.MinValue;
            StartServiceManager.Instance.StartDate = System.DateTime.MinValue;
            SelectedPurchaseAmountForCarbonBalance = string.Empty;
            SelectedPurchaseAmountForGreenPower = string.Empty;
            SelectedPurchaseAmountForSolarPower = string.Empty;
            StartServiceManager.Instance.PurchaseAmountForCarbonBalance = string.Empty;
            StartServiceManager.Instance.PurchaseAmountForGreenPower = string.Empty;
            StartServiceManager.Instance.PurchaseAmountForSolarChoice = string.Empty;
            StartServiceManager.Instance.PurchaseAmountForNaturalGas = string.Empty;
            IsCarbonBalanceTC = false;
            IsCarbonBalanceVisible = false;
            IsGreenPowerTC = false;
            IsSolarPowerTC = false;
            IsNaturalGasTC = false;
            IsSolarPowerVisible = false;
            IsCarbonBalanceVisible = false;
            IsGreenPowerVisible = false;
            IsNaturalGasVisible = false;
            IsNextButtonEnabled = false;
            // Goes through the IsFormValid setter, which also refreshes the submit command's
            // state.
            IsFormValid = false;
            CanVisisbleTermsAndConditionsPopup = false;
            CurrentTermsAndConditionsType = TermsAndConditionsType.Default;         
        }

        /// <summary>
        /// Chooses which renewable sections to show. The configured gas and electric lists are
        /// pipe-separated GUIDs such as {guid1}|{guid2}, each stripped of braces and parsed, and
        /// RenewablesItems are matched by their ItemID parsed the same way. A malformed GUID throws
        /// out of this method, and OnLoadAsync logs it.
        /// </summary>
        public void RenewablesList(List<Installation> activeInstallations)
        {
            var renewablesItemsForGas = new List<RenewablesItem>();
            var renewablesItemsForElectricity = new List<RenewablesItem>();
            var renewableItemsForProductType = new List<RenewablesItem>();
            var gasRenewablesGuids = _sstRenewablesSelection?.GasRenewablesList
                             ?.Split('|')
                             .Select(guid => Guid.Parse(guid.Trim('{', '}')))
                             .ToList();
            var electricRenewablesGuids = _sstRenewablesSelection?.ElectricRenewablesList
                                ?.Split('|')
                                .Select(guid => Guid.Parse(guid.Trim('{', '}')))
                                .ToList();
            // A missing selection or list leaves these null, and the null checks below then add
            // nothing.
            renewablesItemsForGas = _sstRenewablesSelection?.RenewablesItems
                                               ?.Where(x => gasRenewablesGuids != null && gasRenewablesGuids.Contains(Guid.Parse(x.ItemID.Trim('{', '}'))))
                                               .ToList();
            renewablesItemsForElectricity = _sstRenewablesSelection?.RenewablesItems
                                               ?.Where(x => electricRenewablesGuids != null && electricRenewablesGuids.Contains(Guid.Parse(x.ItemID.Trim('{', '}'))))
                                               .ToList();

            if (activeInstallations != null)
            {
                // Installations in division 20 bring in the gas list and those in division 10 the
                // electric list; a premise with both gets both, and an item in both lists is added
                // twice, which only repeats the same assignments.
                if (activeInstallations.Any(p => p.DivisionId == "20") && renewablesItemsForGas != null)
                {
                    renewableItemsForProductType?.AddRange(renewablesItemsForGas);
                }
            }

            if (activeInstallations != null)
            {
                if (activeInstallations.Any(p => p.DivisionId == "10") && renewablesItemsForElectricity != null)
                {
                    renewableItemsForProductType?.AddRange(renewablesItemsForElectricity);
                }
            }            
            
            // DisplayName must equal one of four exact names, compared case-sensitively, and other
            // items are skipped; each match shows its section and supplies its heading and text.
            foreach (RenewablesItem item in renewableItemsForProductType)
            {
                if (item.DisplayName.Equals("GreenPower"))
                {
                    IsGreenPowerVisible = true;
                    SSTGreenPowerHeading = item.RenewablesHeadline;
                    SSTGreenPowerContent = item.RenewablesDescription;
                }
                else if (item.DisplayName.Equals("CarbonBalance"))
                {
                    IsCarbonBalanceVisible = true;
                    SSTCarbonBalanceHeading = item.RenewablesHeadline;
                    SSTCarbonBalanceContent = item.RenewablesDescription;
                }
                else if (item.DisplayName.Equals("RenewableNaturalGas"))
                {
                    IsNaturalGasVisible = true;
                    SSTNaturalGasHeading = item.RenewablesHeadline;
                    SSTNaturalGasContent = item.RenewablesDescription;
                }
                else if (item.DisplayName.Equals("SolarChoice"))
                {
                    IsSolarPowerVisible = true;
                    SSTSolarPowerHeading = item.RenewablesHeadline;
                    SSTSolarPowerContent = item.RenewablesDescription;
                }
            }
        }
    }
}
