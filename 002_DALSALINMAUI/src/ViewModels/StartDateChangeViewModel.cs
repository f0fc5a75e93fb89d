/*
 * Lets the user pick a new service start date from a range of allowed days and submits that change
 * for the account. SetValidDateRangeAsync builds the allowed days between
 * ChangeStartServiceDateFrom and ChangeStartServiceDateTo. When the premise has an installation
 * with a disconnect status, it also removes the days that customerService reports as invalid. It
 * then calls SetDefaultDate, which picks an initial day and runs SyncDates. SyncDates copies
 * SelectedStartDate into VerifiedDate, and validating that drives IsFormValid and whether
 * SubmitCommand can run. Submitting compares the pick with ExistingDate and, if it differs, calls
 * ChangeMoveInAsync before navigating to the confirmation page.
 */
using System.Globalization;
using System.Windows.Input;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Resx;

namespace DALSALIN.MAUI.ViewModels;
public class StartDateChangeViewModel : ExtendedViewModelBase
{

    private readonly ICustomerService customerService;
    private string accountNumber;
    /// <summary>
    /// Days the service reported as unavailable; it stays null when no installation has a
    /// disconnect status, and the SelectedStartDate setter then accepts any day.
    /// </summary>
    private List<DateTime> inValidDates;
    /// <summary>
    /// Selectable days as "MM/dd/yyyy" strings in en-US format, in range order; element 0 serves as
    /// the earliest or default day.
    /// </summary>
    private List<string> date;
    private string currentDate;
    private string existingDate;
    private DateTime changeStartServiceDateFrom;
    private DateTime changeStartServiceDateTo;
    private Boolean isDatePickerVisible;
    private bool isFormValid;
    private IInstallationService installationService;
    // Validation for the input fields
    private ValidatableObject<string> verifiedDate = new ValidatableObject<string>();
    private DateTime selectedStartDate;

    public StartDateChangeViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, ICustomerService customerService, IInstallationService installationService, IHelper helper) : base(navigationService, dialogService)
    {
        baseHelper = helper;
        this.navigationService = navigationService;
        this.customerService = customerService;
        this.installationService = installationService;
        // The can-execute check reads IsFormValid, and the IsFormValid setter calls
        // ChangeCanExecute, so the submit button follows validation.
        this.SubmitCommand = new Command<string>(async (obj) => await NavigateChangeDateConfirmationScreenAsync(obj), (args) => this.IsFormValid);

        this.SelectDateCommand = new Command<View>(x => FocusDatePicker(x));
        this.DateSelectedCommand = new Command(SyncDates);


        // Setting Validations to the properties which need to be validated from the screen

        this.verifiedDate.Validations.Add(new IsNotNullOrEmptyRule<string>());

    }

    #region PROPERTIES

    public ICommand SubmitCommand { get; set; }
    public ICommand SelectDateCommand { get; set; }
    public ICommand DateSelectedCommand { get; set; }

    public Boolean IsDatePickerVisible
    {
        get => this.isDatePickerVisible;
        set => SetProperty(ref this.isDatePickerVisible, value);
    }

    /// <summary>
    /// Set when loading the date range fails; while it is true, IsFormValid is pinned to false
    /// whatever value is assigned.
    /// </summary>
    private bool isExceptionCatched;
    public bool IsFormValid
    {
        get => this.isFormValid;
        set
        {
            if(isExceptionCatched)
            {
                SetProperty(ref this.isFormValid, false);
            }
            else
            {
                SetProperty(ref this.isFormValid, value);
            }
            ((Command)this.SubmitCommand).ChangeCanExecute();

        }
    }
    public string AccountNumber
    {
        get => accountNumber;
        set => SetProperty(ref accountNumber, value);
    }

    public ValidatableObject<string> VerifiedDate
    {
        get => this.verifiedDate;
        set
        {
            SetProperty(ref this.verifiedDate, value);
            this.OnPropertyChanged(nameof(this.VerifiedDate));
        }
    }

    public List<DateTime> InValidDates
    {
        get => inValidDates;
        set => SetProperty(ref inValidDates, value);
    }

    public List<string> Date
    {
        get => date;
        set => SetProperty(ref date, value);
    }

    public string CurrentDate
    {
        get => currentDate;
        set => SetProperty(ref currentDate, value);
    }

    public string ExistingDate
    {
        get => existingDate;
        set => SetProperty(ref existingDate, value);
    }
    public DateTime ChangeStartServiceDateFrom
    {
        get => changeStartServiceDateFrom;
        set => SetProperty(ref changeStartServiceDateFrom, value);
    }

    public DateTime ChangeStartServiceDateTo
    {
        get => changeStartServiceDateTo;
        set => SetProperty(ref changeStartServiceDateTo, value);
    }

    public long PremiseID { get; set; }

    /// <summary>
    /// Rejects any day listed in InValidDates and substitutes the next allowed day, or a fallback;
    /// days not in the list are stored as given.
    /// </summary>
    public DateTime SelectedStartDate
    {
        get { return selectedStartDate; }
        set
        {
            try
            {
                bool foundInvalidDate = false;

                if (InValidDates != null)
                {
                    foreach (var item in InValidDates)
                    {
                        // Compares only the date parts, so a time of day on either side does not
                        // matter.
                        if (item.Date.CompareTo(value.Date) == 0)
                        {
                            foundInvalidDate = true;
                            break;
                        }
                    }
                }

                if (!foundInvalidDate)
                {
                    SetProperty(ref selectedStartDate, value);
                }
                else
                {
                    // DateTime.MinValue is the cleared state, so an invalid MinValue is ignored
                    // silently with no substitution and no alert.
                    if (value != DateTime.MinValue)
                    {
                        bool found = false;

                        // Find the next valid date
                        if (Date != null && Date.Count > 0)
                        {
                            // Scans forward one day at a time up to the range end. For example, if
                            // days 5 and 6 are invalid and day 5 is picked, day 5 and day 6 fail
                            // and day 7 is chosen.
                            for (var currentDate = value.Date; currentDate <= ChangeStartServiceDateTo.Date; currentDate = currentDate.AddDays(1))
                            {
                                // Find returns default(DateTime), which is MinValue, when no
                                // invalid entry matches, so MinValue here means the day is
                                // allowed.
                                if (InValidDates.Find(date => date.Date == currentDate) == DateTime.MinValue)
                                {
                                    // Storing MinValue first makes the next assignment a real
                                    // change even if the field already held currentDate, so bound
                                    // views are notified to replace the rejected pick.
                                    SetProperty(ref selectedStartDate, DateTime.MinValue);
                                    SetProperty(ref selectedStartDate, currentDate);
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                // Reset to default date
                                SetProperty(ref selectedStartDate, DateTime.MinValue);
                                // When every day up to ChangeStartServiceDateTo is invalid, it
                                // falls back to the first listed selectable day.
                                SetProperty(ref selectedStartDate, DateTime.ParseExact(this.Date[0].Trim(), "MM/dd/yyyy", new CultureInfo("en-US")));
                            }
                        }
                        else
                        {
                            // Reset selectedStartDate to the default date if no valid dates available
                            SetProperty(ref selectedStartDate, DateTime.MinValue);
                        }
                        // The alert is started but not awaited, so the setter returns while the
                        // dialog is still showing.
                        ShowAlertDialog("Invalid date").ConfigureAwait(false);
                    }
                }
            }
            catch
            {
                // Reset selectedStartDate to the default date if an exception occurs
                SetProperty(ref selectedStartDate, DateTime.MinValue);
            }
        }
    }
    #endregion

    #region Private Method
    /// <summary>
    /// SyncDates replaces VerifiedDate with a fresh object that has no rules, so the not-empty rule
    /// is added again before validating.
    /// </summary>
    private bool ValidateForm()
    {
        if (this.verifiedDate.Validations.Count == 0)
        {
            this.verifiedDate.Validations.Add(new IsNotNullOrEmptyRule<string>());
        }

        this.IsFormValid = this.verifiedDate.Validate();
        return this.IsFormValid;
    }

    #endregion
    /// <summary>
    /// Sets Date to current date
    /// </summary>

    public void SetDefaultDate()
    {
        try
        {
            // Goes through the setter, so if today is invalid it is already moved to the next
            // allowed day.
            SelectedStartDate = DateTime.Today;

            if (this.Date != null && this.Date.Count > 0)
            {
                // If today is past the first selectable day, today is kept. Otherwise the range
                // start moves to that first day and it becomes the selection.
                if (DateTime.Today > DateTime.ParseExact(this.Date[0].Trim(), "MM/dd/yyyy", new CultureInfo("en-US")).Date)
                {

                    SelectedStartDate = DateTime.Today;
                }
                else
                {
                    this.ChangeStartServiceDateFrom = DateTime.ParseExact(this.Date[0].Trim(), "MM/dd/yyyy", new CultureInfo("en-US"));
                    SelectedStartDate = DateTime.ParseExact(this.Date[0].Trim(), "MM/dd/yyyy", new CultureInfo("en-US"));
                }
            }

        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "SetDefaultDate");
        }
        finally
        {
            // Runs even after a failure, so VerifiedDate and IsFormValid always reflect whatever
            // selection remains.
            SyncDates();
        }
    }

    #region Public Methods

    public async Task OnLoadInitializerAsync(bool useCache = true)
    {
        ResetContent();
        await SetValidDateRangeAsync();
    }


    public void ResetContent()
    {
        try
        {
            // Clearing InValidDates first means setting MinValue below skips the invalid-day
            // search.
            InValidDates = null;
            Date = new List<string>();
            SelectedStartDate = DateTime.MinValue;
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "ResetContent");
        }
    }

    private async Task SetValidDateRangeAsync()
    {
        try
        {
            IsActivityInProgress = true;
            this.isExceptionCatched = false;
            // Returning here still runs the finally block, so a default date is set and the busy
            // flag is cleared.
            if (!baseHelper.HasNetworkAccess())
            {
                await this.ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                return;
            }

            // Every calendar day from ChangeStartServiceDateFrom to ChangeStartServiceDateTo,
            // before any invalid days are removed.
            var tempDateList = new DateRange(ChangeStartServiceDateFrom, ChangeStartServiceDateTo).GetDateRange().ToList();

            var inStallationdetails = await installationService.GetPremiseInstallations(PremiseID, false);

            // Only installations with a non-empty DisconnectStatus make the code fetch and exclude
            // invalid days. Without any, the full range stays selectable.
            var pendingDisconnects = inStallationdetails?.Installations?.Where(p => !string.IsNullOrEmpty(p.DisconnectStatus)).ToList();

            if (pendingDisconnects != null && pendingDisconnects.Count > 0)
            {
                this.InValidDates = await this.GetInvalidDateAsync(ChangeStartServiceDateFrom, ChangeStartServiceDateTo);

                var invalidDates = this.InValidDates.ToList();

                if (invalidDates != null)
                {
                    foreach (var invalidDate in invalidDates)
                    {
                        // Each invalid day removes only the first matching entry from the
                        // candidate list.
                        var datesToRemove = tempDateList.Where(x => x.Date == invalidDate.Date).ToList();

                        if (datesToRemove.Count() > 0)
                        {
                            tempDateList.Remove(datesToRemove.First());
                        }
                    }
                }
            }

            // Formats with en-US so that the ParseExact calls using "MM/dd/yyyy" elsewhere can
            // read these strings back.
            this.Date = tempDateList.Select(x => x.Date.ToString("MM/dd/yyyy", new CultureInfo("en-US"))).ToList();
            tempDateList = null;
        }
        catch (Exception ex)
        {
            // Through IsFormValid, this flag keeps submit disabled after the SyncDates call in the
            // finally block below.
            this.isExceptionCatched = true;
            await this.ShowAlertDialog();
            App.Telemetry.Error(ex, this.GetType(), "SetValidDateRangeAsync");
        }
        finally
        {
            this.SetDefaultDate();
            IsActivityInProgress = false;
        }
    }

    /// <summary>
    /// Service call to get list of unavailable dates for the particular date range
    /// </summary>
    /// <param name="fromDate">Starts at date</param>
    /// <param name="toDate">Ends at date</param>
    /// <returns>List of unavailable dates</returns>
    public async Task<List<DateTime>> GetInvalidDateAsync(DateTime fromDate, DateTime toDate)
    {
        return await customerService.GetInvalidServiceDatesAsync(fromDate, toDate, true);
    }

    public void FocusDatePicker(View view)
    {
        view.Focus();
    }
    private void SyncDates()
    {
        // Rebuilds the validated value from the current selection. A cleared selection becomes the
        // MinValue date formatted as text.
        this.VerifiedDate = new ValidatableObject<string>
        { Value = this.SelectedStartDate.ToString("MM/dd/yyyy") };
        this.ValidateForm();
    }

    /// <summary>
    /// NavigateChangeDateConfirmationScreenAsync
    /// </summary>
    public async Task NavigateChangeDateConfirmationScreenAsync(string selectedDate)
    {
        IsActivityInProgress = true;
        try
        {
            var selectedDateObj = SelectedStartDate;


            // check new date differs from the existing date
            if(selectedDateObj.Date != DateTime.MinValue)
            {
                // ExistingDate must be a "MM/dd/yyyy" en-US string. A null or other format throws,
                // and the general catch below handles it.
                var existingDateObj = DateTime.ParseExact(ExistingDate.Trim(), "MM/dd/yyyy", new CultureInfo("en-US"));
                if (selectedDateObj.Date != existingDateObj.Date)
                {
                    await ChangeStartServiceDateAsync(selectedDateObj);
                    IsActivityInProgress = false;
                    return;
                }
            }
           

            IsActivityInProgress = false;
            await ShowAlertDialog("The new date is same as old date.");
            return;
        }
        catch (ServiceAuthenticationException exc)
        {
            this.IsActivityInProgress = false;
            await this.ShowAlertDialog(exc?.ErrorResponse?.Message ?? "We're sorry, something went wrong. Please try again.");
        }
        catch (HttpRequestExceptionEx exc)
        {
            this.IsActivityInProgress = false;
            await this.ShowAlertDialog(exc?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
        }
        catch (Exception exc)
        {
            this.IsActivityInProgress = false;
            await this.ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(exc, this.GetType(), "NavigateChangeDateConfirmationScreenAsync");
        }
        IsActivityInProgress = false;
    }

    /// <summary>
    /// ChangeStartServiceDateAsync
    /// </summary>
    public async Task ChangeStartServiceDateAsync(DateTime currentDate)
    {
        try
        {
            if (!baseHelper.HasNetworkAccess())
            {
                await this.ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                return;
            }

            // Sends the account number, the chosen date and the signed-in user's auth token.
            // Failures reported in the result are shown, and thrown errors are logged.
            var result = await customerService.ChangeMoveInAsync(App.Locator.CredentialsService.AuthToken, this.AccountNumber, currentDate);

            if (result.success)
            {
                // Passes the formatted date from VerifiedDate, which SyncDates last set from the
                // selection, to the confirmation page.
                await navigationService.NavigateToAsync("ChangeStartServiceDateConfirmationPage", this.VerifiedDate.Value);

            }
            else
            {
                await this.ShowAlertDialog(result.statusMessage, "Failed To Change");
            }
        }
        catch (Exception exception)
        {
            await this.ShowAlertDialog();
            App.Telemetry.Error(exception, this.GetType(), "ChangeStartServiceDateAsync");
        }
    }

    #endregion
}
