/*
 * Drives the last review step of a stop-service or move-out request. It reads its input from the
 * shared StopServiceManager singleton and writes results back to it. OnLoadAsync fills the bound
 * summary text and loads payment-arrangement installments into two lists. On submit, the move-out
 * call runs first. Only when that call returns both final bill dates are the mailing address,
 * email, phone and interaction-record updates tried, and any update that fails becomes a bullet
 * note passed to the confirmation page instead of stopping the flow. Edit taps trim the navigation
 * stack back to an earlier step page.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Account;
using DALSALIN.MAUI.Providers;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using static DALSALIN.MAUI.Utilities.Constants;
using DALSALIN.MAUI.Validations.Helpers;
using System.Collections.ObjectModel;
using System.Globalization;

namespace DALSALIN.MAUI.ViewModels;

/// <summary>
/// IsActivityInProgress, ShowAlertDialog and the navigationService and dialogService fields are not
/// declared here, so they come from ExtendedViewModelBase.
/// </summary>
public class StopServiceSummaryViewModel : ExtendedViewModelBase
{
    #region Services
    private readonly IInstallmentService installmentService;
    #endregion

    #region Members
    private readonly ICustomerService customerService;
    private readonly IAccountService accountService;
    private readonly IInteractionRecord interactionRecord;
    /// <summary>
    /// Note and Description become the text of the interaction record written after a successful
    /// stop.
    /// </summary>
    private const string Note = "Stop Service request is complete.";
    private const string Description = "Stop service at premise is successful.";
    /// <summary>
    /// Shown when an exception carries no server message, or when it is not an
    /// HttpRequestExceptionEx at all.
    /// </summary>
    private const string SomethingWentWrongMessage = "We're sorry, something went wrong. Please try again.";
    #endregion

    #region Observable Properties
    private string serviceAddress;
    private string serviceAndInstallation;
    private string stopServiceDate;
    private string contactInformation;
    private double amountPaid;
    private bool letterOfCredit;
    /// <summary>
    /// Set to 40 per installment row in SetupPaymentArrangementsAsync, so each list is sized to its
    /// rows; for example, 3 rows give 120.
    /// </summary>
    private int listViewHeight;
    private int billingListViewHeight;
    private ObservableCollection<Installment> installments;
    private ObservableCollection<Installment> billingInstallments;
    private bool isPaymentArrangementAvailable;
    private bool isBillingPaymentArrangementAvailable;
    /// <summary>
    /// Guards against reentry: a second submit tap while the first is still awaiting returns at
    /// once. The outer finally of the submit method clears it.
    /// </summary>
    private bool IsExecuteOnTapSubmitProgress;
    #endregion

    #region Binding Properties
    public StopServiceSummaryViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService,
                                       IInstallmentService installmentService, ICustomerService customerService, IAccountService accountService, IInteractionRecord interactionRecord)
                                       : base(navigationService, dialogService)
    {
        this.installmentService = installmentService;
        this.customerService = customerService;
        this.accountService = accountService;
        this.interactionRecord = interactionRecord;
        // The async lambdas are not awaited by the command, so each Execute method catches its own
        // exceptions.
        OnSubmitTapped = new RelayCommand(async () => await ExecuteOnSubmitTappedAsync());
        OnTapEdit = new RelayCommand<object>(async (obj) => await ExecuteOnTapEditAsync(obj));
        Installments = new ObservableCollection<Installment>();
        BillingInstallments = new ObservableCollection<Installment>();
    }

    public string ServiceAddress
    {
        get { return serviceAddress; }
        set { SetProperty(ref serviceAddress, value); }
    }
    public bool IsPaymentArrangementAvailable
    {
        get { return isPaymentArrangementAvailable; }
        set { SetProperty(ref isPaymentArrangementAvailable, value); }
    }

    public bool IsBillingPaymentArrangementAvailable
    {
        get { return isBillingPaymentArrangementAvailable; }
        set { SetProperty(ref isBillingPaymentArrangementAvailable, value); }
    }

    public int ListViewHeight
    {
        get { return listViewHeight; }
        set { SetProperty(ref listViewHeight, value); }
    }

    public int BillingListViewHeight
    {
        get { return billingListViewHeight; }
        set { SetProperty(ref billingListViewHeight, value); }
    }

    public ObservableCollection<Installment> Installments
    {
        get { return installments; }
        set { SetProperty(ref installments, value); }
    }

    public ObservableCollection<Installment> BillingInstallments
    {
        get { return billingInstallments; }
        set { SetProperty(ref billingInstallments, value); }
    }

	public bool LetterOfCredit
	{
		get { return letterOfCredit; }
		set 
		{ 
			SetProperty(ref letterOfCredit, value);
            // The value is mirrored into the manager after SetProperty, so ResetContent's false
            // and the reload in OnLoadAsync both reach the shared state that DoMoveOutAsync's
            // caller flow relies on.
            StopServiceManager.StopServiceManagerInstance.LetterOfCredit = letterOfCredit;
		}
	}

    public string ServiceAndInstallation
    {
        get { return serviceAndInstallation; }
        set { SetProperty(ref serviceAndInstallation, value); }
    }

    public string StopServiceDate
    {
        get { return stopServiceDate; }
        set { SetProperty(ref stopServiceDate, value); }
    }

    public string ContactInformation
    {
        get { return contactInformation; }
        set{ SetProperty(ref contactInformation, value); }
    }

    public double AmountPaid
    {
        get { return amountPaid; }
        set { SetProperty(ref amountPaid, value); }
    }
    /// <summary>
    /// Swaps in new collection instances rather than clearing the old ones, so views rebind to
    /// empty lists. Setting LetterOfCredit to false also clears the manager's flag through the
    /// setter.
    /// </summary>
    public void ResetContent()
    {
        ServiceAddress = string.Empty;
        ServiceAndInstallation = string.Empty;
        StopServiceDate = string.Empty;
        ContactInformation = string.Empty;
        AmountPaid = 0;
        IsPaymentArrangementAvailable = false;
        BillingInstallments = new ObservableCollection<Installment>();
        ListViewHeight = 0;
        BillingListViewHeight = 0;
        IsBillingPaymentArrangementAvailable = false;
        Installments = new ObservableCollection<Installment>();
        LetterOfCredit = false;
    }

    #endregion

    #region Commands
    public RelayCommand OnSubmitTapped { get; set; }

    public RelayCommand<object> OnTapEdit { get; set; }

    #endregion

    /// <summary>
    /// The move-out call decides the outcome. The later profile updates only add notes to the
    /// confirmation page, and their failures never block navigation.
    /// </summary>
    private async Task ExecuteOnSubmitTappedAsync()
    {
        if (IsExecuteOnTapSubmitProgress)
            return;

        try
        {
            IsExecuteOnTapSubmitProgress = true;
            // Nothing is sent without network access; the user only gets the connectivity alert.
            if (NetworkHelper.hasNetworkAccess())
            {
                IsActivityInProgress = true;
                string mailingLoasString = string.Empty;
                string emailString = string.Empty;
                string phoneNumbersString = string.Empty;

                var responseResult = await DoMoveOutAsync();
                // A stop counts as successful only if both final bill dates are present and
                // neither converts to the minimum DateTime date. Otherwise the manager is marked
                // failed and no update is attempted.
                if (responseResult?.finalBillDate != null && responseResult?.finalBillDueDate != null &&
                    Convert.ToDateTime(responseResult?.finalBillDate).Date != DateTime.MinValue.Date &&
                    Convert.ToDateTime(responseResult?.finalBillDueDate).Date != DateTime.MinValue.Date)
                {
                    try
                    {
                        // The update methods catch their own exceptions and return note text.
                        // CreateWebICInteractionRecordAsync does not, so this catch is what logs
                        // its failures. An exception here skips any step that comes after it.
                        try
                        {
                            // mailingLoasString goes in empty and comes back either unchanged or
                            // holding the failure note.
                            mailingLoasString = await UpdateMailingAddressAsync(mailingLoasString);
                            emailString = await UpdateEmailAddressAsync();
                            phoneNumbersString = await UpdatePhoneNumbersAsync();
                            await CreateWebICInteractionRecordAsync();
                        }
                        catch (Exception e)
                        {
                            App.Telemetry.Error(e, this.GetType(), "ExecuteOnSubmitTappedAsync");
                        }
                    }
                    finally
                    {
                        // This finally runs whether or not an update threw, so the stop is always
                        // recorded as successful and the user always reaches the confirmation page
                        // on this path.
                        IsActivityInProgress = false;

                        PopulateResponseInStopServiceManager(responseResult);
                        // Each non-empty note is joined as a new bullet line. For example, if the
                        // mailing and phone updates failed, the result is "\n• <mailing note>\n•
                        // <phone note>". If only the email update failed, += on the empty string
                        // gives "\n• <email note>".
                        if (!string.IsNullOrEmpty(mailingLoasString))
                        {
                            mailingLoasString = "\n• " + mailingLoasString;
                        }
                        if (!string.IsNullOrEmpty(emailString))
                        {
                            mailingLoasString += "\n• " + emailString;
                        }
                        if (!string.IsNullOrEmpty(phoneNumbersString))
                        {
                            mailingLoasString += "\n• " + phoneNumbersString;
                        }
                        // The combined note string is the navigation parameter; it stays empty
                        // when every update succeeded.
                        await navigationService.NavigateToAsync("StopServiceConfirmSummaryPage", mailingLoasString);
                        IsExecuteOnTapSubmitProgress = false;
                    }
                }
                else
                {
                    // On the failure path the manager flag is set to false and the user stays on
                    // this page.
                    StopServiceManager.StopServiceManagerInstance.IsStopSuccessful = false;
                    await dialogService.ShowMessageBox("Stop service request not completed successfully.", "Stop request failed");
                }
            }
            else
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            // Prefers the server's error message carried by HttpRequestExceptionEx, falling back
            // to the generic text.
            await ShowAlertDialog(ex?.ErrorDetails?.Message ?? SomethingWentWrongMessage);
        }
        catch (Exception)
        {
            await ShowAlertDialog(SomethingWentWrongMessage);
        }
        finally
        {
            IsActivityInProgress = false;
            IsExecuteOnTapSubmitProgress = false;
        }
    }
    /// <summary>
    /// Returns the incoming message unchanged when the update succeeds. When the update returns
    /// false or throws, the mailing-address note replaces it.
    /// </summary>
    public async Task<string> UpdateMailingAddressAsync(string message)
    {
        try
        {
            bool mailingAddressResult = await UpdateMailingAddressForNewServiceAsync(StopServiceManager.StopServiceManagerInstance
                .ContractAccountID);
            if (!mailingAddressResult)
                message = "Updating your mailing address. You can update your mailing address later through your account settings.";
        }
        catch (Exception ex)
        {
            message = "Updating your mailing address. You can update your mailing address later through your account settings.";
            App.Telemetry.Error(ex, this.GetType(), "UpdateMailingAddressAsync");
        }
        return message;
    }
    /// <summary>
    /// Sends the full phone list and marks every entry as modified. The number is reduced to its
    /// digits and the phone type is used as LocationCode. A null or empty list returns an empty
    /// note without calling the service.
    /// </summary>
    public async Task<string> UpdatePhoneNumbersAsync()
    {
        try
        {
            if (StopServiceManager.StopServiceManagerInstance.ResidentialInformation.Phones == null ||
                !StopServiceManager.StopServiceManagerInstance.ResidentialInformation.Phones.Any())
                return string.Empty;

            var changedPhoneNumbers = new List<LegacyPhoneNumberInfo>();
            foreach (var phone in StopServiceManager.StopServiceManagerInstance.ResidentialInformation.Phones)
            {
                changedPhoneNumbers.Add(new LegacyPhoneNumberInfo
                {
                    Extension = phone.extension,
                    IsModified = true,
                    Number = RegexPatternChecker.GetDigitsFromString(phone.number),
                    LocationCode = phone.type
                });
            }
            bool phoneNumberResult = await customerService.UpdatePhoneNumbersAsync(changedPhoneNumbers, App.Locator.CredentialsService.AuthToken);

            // An empty string means success; any non-empty return becomes a bullet in the
            // confirmation message.
            return phoneNumberResult ? string.Empty : "Updating your phone number. You can update your phone number later through your account settings.";
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "UpdatePhoneNumbersAsync");
            return "Updating your phone number. You can update your phone number later through your account settings.";
        }
    }
    /// <summary>
    /// An empty or null email skips the service call. A non-empty address is trimmed before it is
    /// sent.
    /// </summary>
    public async Task<string> UpdateEmailAddressAsync()
    {
        try
        {
            // Nothing to update
            if (string.IsNullOrEmpty(StopServiceManager.StopServiceManagerInstance.ResidentialInformation.EmailAddress))
                return string.Empty;

            bool emailResult = await customerService.UpdateEmailAsync(StopServiceManager.StopServiceManagerInstance.ResidentialInformation.EmailAddress.Trim(), App.Locator.CredentialsService.AuthToken);

            return emailResult ? string.Empty : "Updating your email address. You can update your email address later through your account settings.";
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "UpdateEmailAddressAsync");
            return "Updating your email address. You can update your email address later through your account settings.";
        }
    }

    /// <summary>
    /// Uses PremiseDetails.PremiseId from the manager. Exceptions are not caught here, so they
    /// reach the inner catch of the submit method.
    /// </summary>
    public async Task CreateWebICInteractionRecordAsync()
    {
        AccountInteractionRecord accountInteractionRecord = new AccountInteractionRecord
        {
            InteractionType = InteractionRecord.InteractionType.Other,
            Description = Description,
            PremiseId = StopServiceManager.StopServiceManagerInstance.PremiseDetails.PremiseId.ToString(),
            CodeGroup = "A1-ZWEB-MOP",
            Note = Note
        };
        await interactionRecord.CreateAsync(accountInteractionRecord);
    }

    /// <summary>
    /// Converting the account ID to long and parsing the stop date can both throw. The submit
    /// method's outer catch turns such an exception into the generic alert.
    /// </summary>
    private async Task<MoveOutStopServiceResponse> DoMoveOutAsync()
    {
        MoveOutStopServiceResponse responseResult = new MoveOutStopServiceResponse();

        long contractAccountNo = Convert.ToInt64(StopServiceManager.StopServiceManagerInstance.ContractAccountID);
        List<long> installationIds = StopServiceManager.StopServiceManagerInstance.Installations.Select(x => x.InstallationId).ToList();
        // The stop date must be exactly MM/dd/yyyy under en-US rules; any other layout throws
        // FormatException.
        DateTime stopServiceDate = DateTime.ParseExact(StopServiceManager.StopServiceManagerInstance.StopServiceDate, "MM/dd/yyyy", new CultureInfo("en-US"));

        // The Move and Stop workflows call the same service and differ only in the fifth argument:
        // false for Move, true for Stop. For any other workflow value, the freshly constructed
        // response is returned unchanged, and the final-bill-date check in the submit method then
        // decides.
        if (StopServiceManager.StopServiceManagerInstance.Workflow == WorkflowType.Move)
        {
            responseResult = await customerService.MoveOutStopServiceAsync(contractAccountNo, installationIds,
                stopServiceDate, App.Locator.CredentialsService.AuthToken, false, LetterOfCredit);
        }
        else if (StopServiceManager.StopServiceManagerInstance.Workflow == WorkflowType.Stop)
        {
            responseResult = await customerService.MoveOutStopServiceAsync(contractAccountNo, installationIds,
                stopServiceDate, App.Locator.CredentialsService.AuthToken, true, LetterOfCredit);
        }

        return responseResult;
    }

    /// <summary>
    /// Both dates are reformatted as "M/d/yy": month and day without leading zeros, and a two-digit
    /// year. IsStopSuccessful is set last, after the other fields are copied.
    /// </summary>
    public static void PopulateResponseInStopServiceManager(MoveOutStopServiceResponse response)
    {
        StopServiceManager.StopServiceManagerInstance.FinalBillDate = Convert.ToDateTime(response.finalBillDate).ToString("M/d/yy");
        StopServiceManager.StopServiceManagerInstance.FinalBillDueDate = Convert.ToDateTime(response.finalBillDueDate).ToString("M/d/yy");
        StopServiceManager.StopServiceManagerInstance.WarmHomeFund = response.warmHomeFund;
        StopServiceManager.StopServiceManagerInstance.Status = response.status;
        StopServiceManager.StopServiceManagerInstance.IsStopSuccessful = true;
    }
    /// <summary>
    /// Keys "1" to "4" choose the premises, installation, date and customer-information step pages;
    /// any other string does nothing. An argument that is not a string throws on the cast and lands
    /// in the catch, which shows the generic alert.
    /// </summary>
    public async Task ExecuteOnTapEditAsync(object obj)
    {
        try
        {
            string targetPageKey = (string)obj;
            switch (targetPageKey)
            {
                case "1":
                    await HandleNavigationAsync("ManageMyPremisesPage");
                    break;
                case "2":
                    await HandleNavigationAsync("StopServiceLeasedServiceInstallationPage");
                    break;
                case "3":
                    await HandleNavigationAsync("StopServiceDateSelectionPage");
                    break;
                case "4":
                    await HandleNavigationAsync("StartServiceLeasedServicesCustomerInformationPage");
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "ExecuteOnTapEditAsync");
            await ShowAlertDialog(SomethingWentWrongMessage);
        }
    }

    /// <summary>
    /// The page starts this without awaiting it, so every exception must be caught here, or it
    /// would be lost with the task.
    /// </summary>
    public async Task OnLoadAsync()
    {
        try
        {
            IsActivityInProgress = true;
            // Reading the manager's value and assigning it back through the setter writes the same
            // value to the manager again.
            LetterOfCredit = StopServiceManager.StopServiceManagerInstance.LetterOfCredit;
            AmountPaid = StopServiceManager.StopServiceManagerInstance.SecurityDepositAmount;
            ServiceAddress = StopServiceManager.StopServiceManagerInstance.Address;
            // The manager's raw date string is shown as stored, behind a fixed prefix.
            StopServiceDate = "Services stopped on " + StopServiceManager.StopServiceManagerInstance.StopServiceDate;
            SetupContactInfoSection();
            SetupInstallationServiceSection();
            // Runs last and has its own catch, so a failure loading arrangements shows its alert
            // there after the text sections are already filled.
            await SetupPaymentArrangementsAsync();
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "OnLoadAsync");
            await ShowAlertDialog(SomethingWentWrongMessage);
        }
        finally
        {

            IsActivityInProgress = false;

        }


    }

    /// <summary>
    /// The flags and collections are reset first, so a repeated load does not append to old rows.
    /// Arrangements of type "05" fill Installments. Other types fill BillingInstallments, except
    /// "04", which is skipped along with arrangements that have no details. Several arrangements of
    /// the same kind add to one collection, and the height is recomputed from the running total.
    /// </summary>
    private async Task SetupPaymentArrangementsAsync()
    {
        IsPaymentArrangementAvailable = false;
        IsBillingPaymentArrangementAvailable = false;
        try
        {
            Installments = new ObservableCollection<Installment>();
            BillingInstallments = new ObservableCollection<Installment>();
            List<PaymentArrangement> paymentArrangements = await installmentService.GetPaymentArrangement(StopServiceManager.StopServiceManagerInstance.ContractAccountID,false);
            if (paymentArrangements != null && paymentArrangements.Count > 0)
            {
                foreach (var payment in paymentArrangements)
                {
                    if (payment.ArrangementDetails != null && payment.ArrangementDetails.ArrangementType == "05")
                    {
                        if (payment.ArrangementDetails.Installments != null && payment.ArrangementDetails.Installments.Count > 0)
                        {
                            // Serial numbers restart at 1 for each arrangement, so two
                            // arrangements in the same list both start their rows at 1.
                            int srno = 1;
                            foreach (var item in payment.ArrangementDetails.Installments)
                            {
                                Installments.Add(new Installment()
                                {
                                    AmountDue = item.AmountDue,
                                    DueDate = Convert.ToDateTime(item.DueDate).ToString("MM/dd/yyyy"),
                                    SerialId = srno
                                });
                                srno++;
                            }
                            IsPaymentArrangementAvailable = true;
                            ListViewHeight = Installments.Count * 40;
                        }
                    }
                    else if (payment.ArrangementDetails != null && payment.ArrangementDetails.ArrangementType != "05" && payment.ArrangementDetails.ArrangementType != "04")
                    {
                        if (payment.ArrangementDetails.Installments != null && payment.ArrangementDetails.Installments.Count > 0)
                        {
                            int srno = 1;
                            foreach (var item in payment.ArrangementDetails.Installments)
                            {
                                BillingInstallments.Add(new Installment()
                                {
                                    AmountDue = item.AmountDue,
                                    DueDate = Convert.ToDateTime(item.DueDate).ToString("MM/dd/yyyy"),
                                    SerialId = srno
                                });
                                srno++;
                            }
                            IsBillingPaymentArrangementAvailable = true;
                            BillingListViewHeight = BillingInstallments.Count * 40;
                        }
                    }
                }
            }
            else
            {
                IsBillingPaymentArrangementAvailable = false;
                IsPaymentArrangementAvailable = false;
            }

        }
        catch (HttpRequestExceptionEx hrex)
        {
            await ShowAlertDialog(hrex?.ErrorDetails?.Message ?? SomethingWentWrongMessage);
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "SetupPaymentArrangementsAsync");
            await ShowAlertDialog(SomethingWentWrongMessage);
        }
    }
    /// <summary>
    /// Falls back to the unformatted input if the helper throws, so one bad number never blanks the
    /// contact section.
    /// </summary>
    public string formatPhoneNumber(string input)
    {
        try
        {
            return App.Locator.Helper.GetFormattedPhoneNumber(input);
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), "formatPhoneNumber");
            return input;
        }
    }
	/// <summary>
	/// Builds one newline-separated block: the name (with the middle name only when present), then
	/// one line per phone, then the email with no trailing newline. The block is also stored as
	/// CustomerFullInformation for later pages.
	/// </summary>
	public void SetupContactInfoSection()
	{
        ContactInformation = string.Empty;
        string name = string.Empty;
        if (string.IsNullOrEmpty(StopServiceManager.StopServiceManagerInstance.ResidentialInformation.MiddleName))
        {
            name = StopServiceManager.StopServiceManagerInstance.ResidentialInformation.FirstName + " " + StopServiceManager.StopServiceManagerInstance.ResidentialInformation.LastName;
        }
        else
        {
            name = StopServiceManager.StopServiceManagerInstance.ResidentialInformation.FirstName + " " + StopServiceManager.StopServiceManagerInstance.ResidentialInformation.MiddleName + " " + StopServiceManager.StopServiceManagerInstance.ResidentialInformation.LastName;
        }
        string emailAddress = StopServiceManager.StopServiceManagerInstance.ResidentialInformation.EmailAddress;
        
        if (!string.IsNullOrEmpty(name))
        {
			ContactInformation += name + System.Environment.NewLine;
        }
        string formatPhone = string.Empty;
        if (StopServiceManager.StopServiceManagerInstance.ResidentialInformation.Phones != null)
        {
            // Phone types are compared with localized resource strings for cell, home and work. A
            // phone of any other type is left out, and an exception on one phone is logged without
            // stopping the loop.
            foreach (var phone in StopServiceManager.StopServiceManagerInstance.ResidentialInformation.Phones)
			{
				try
				{
					 formatPhone = formatPhoneNumber(phone.number);
					if (phone.type == AppResources.CellText)
					{
						ContactInformation += AppResources.SummaryPageCellText + " " + formatPhone + Environment.NewLine;
					}
					else if (phone.type == AppResources.Home)
					{
						ContactInformation += AppResources.SummaryPageHomeText + " " + formatPhone + Environment.NewLine;
					}
					else if (phone.type == AppResources.Work)
					{
						// Work numbers get " Ext: " and the extension only when an extension is
						// present.
						if (string.IsNullOrEmpty(phone.extension))
						{
							ContactInformation += AppResources.SummaryPageWorkText + " " + formatPhone + Environment.NewLine;
						}
						else
						{
							ContactInformation += AppResources.SummaryPageWorkText + " " + formatPhone + " Ext: " + phone.extension + Environment.NewLine;
						}
					}
				}
				catch(Exception ex)
				{
                    App.Telemetry.Error(ex, this.GetType(), "SetupContactInfoSection");
				}
            }
        }

        if (!string.IsNullOrEmpty(emailAddress))
        {
            ContactInformation += emailAddress;
        }
        StopServiceManager.StopServiceManagerInstance.CustomerFullInformation = ContactInformation;
    }
    /// <summary>
    /// Derives the service list from the premise's installations and the matching session account.
    /// Lines are added in a fixed order: Gas, Electric, Leased Services, Street Light, Carbon,
    /// Solar, Green Power. For example, a premise with one gas installation and one leased
    /// installation yields "Gas" and "Leased Services", each followed by a newline.
    /// </summary>
    private void SetupInstallationServiceSection()
    {
        // If no session account matches ContractAccountID, account is null and the Carbon, Solar
        // and Green Power lines are all omitted.
        var account = AppSession.Accounts.Where(acc => acc.AccountNumber == StopServiceManager.StopServiceManagerInstance.ContractAccountID).FirstOrDefault();
        ServiceAndInstallation = string.Empty;
        List<Installation> installations = StopServiceManager.StopServiceManagerInstance.PremiseDetails.Installations;
        bool hasGasInstallation = false;
        bool hasElectricInstallation = false;
        bool hasStreetLight = false;
        string leasedInstallationNumbersString = string.Empty;
        foreach (var item in installations)
        {
            // DivisionId "20" sets the gas flag and "10" sets the electric flag; a null DivisionId
            // sets neither.
            if (item.DivisionId != null && item.DivisionId.Equals("20"))
                hasGasInstallation = true;
            if (item.DivisionId != null && item.DivisionId.Equals("10"))
                hasElectricInstallation = true;
            if (!string.IsNullOrEmpty(item.StreetLight))
                hasStreetLight = true;
            if (!string.IsNullOrEmpty(item.Lease))
            {
                // For installation 123 this gives "#123,", and the trailing comma is then removed
                // to leave "#123". Each leased installation replaces the previous value, and only
                // whether the string is non-empty is used below.
                leasedInstallationNumbersString = string.Format("#{0},", item.InstallationId);
                if (leasedInstallationNumbersString.EndsWith(",")) leasedInstallationNumbersString = leasedInstallationNumbersString.Trim().Remove(leasedInstallationNumbersString.Length - 1, 1);
            }
        }
        if (hasGasInstallation)
        {
            ServiceAndInstallation += "Gas" + System.Environment.NewLine;
        }
        if (hasElectricInstallation)
        {
            ServiceAndInstallation += "Electric" + System.Environment.NewLine;
        }
        if (!string.IsNullOrEmpty(leasedInstallationNumbersString))
        {
            ServiceAndInstallation += "Leased Services" + System.Environment.NewLine;
        }
        if (hasStreetLight)
        {
            ServiceAndInstallation += "Street Light" + System.Environment.NewLine;
        }
        if (account?.HasCarbon == true)
        {
            ServiceAndInstallation += "Carbon" + System.Environment.NewLine;
        }
        if (account?.HasSolar == true)
        {
            ServiceAndInstallation += "Solar" + System.Environment.NewLine;
        }
        if (account?.HasGreenPower == true)
        {
            ServiceAndInstallation += "Green Power" + System.Environment.NewLine;
        }

        StopServiceManager.StopServiceManagerInstance.ServiceNames = ServiceAndInstallation;
    }
    
    /// <summary>
    /// Walks the stack from the top down, collecting every page above the target except the summary
    /// page itself. If the target is found, the collected pages are removed and one GoBackAsync
    /// pops the summary page onto the target. Example: the stack holds Premises, Installation,
    /// Date, CustomerInfo and Summary, and the target is Date. CustomerInfo is removed, then
    /// GoBackAsync pops Summary to reveal Date. If the target is not on the stack, nothing changes.
    /// </summary>
    private async Task HandleNavigationAsync(string pageKey)
    {
       try
        {
            List<Page> pagesToRemove = new();
            var navService = navigationService as NavigationService;
            var navigationStack = navService.NavigationPage.Navigation.NavigationStack.ToList();
            navigationStack.Reverse();

            bool targetFound = false;
            foreach (Page page in navigationStack)
            {
                if (page.GetType() == navService.GetTypeFromKey(pageKey))
                {
                    targetFound = true;
                    break;
                }
                else
                {
                    if (page.GetType() != navService.GetTypeFromKey("StopServiceSummaryPage"))
                        pagesToRemove.Add(page);
                }
            }

            if (targetFound)
            {
                foreach (var page in pagesToRemove)
                {
                    navService.NavigationPage.Navigation.RemovePage(page);
                }
                await navigationService.GoBackAsync();
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "HandleNavigationAsync");
        }
    }
    /// <summary>
    /// When the mailing address is meant for all accounts, every session account is updated first,
    /// and the method returns false at the first account that fails. The given account is then
    /// updated as well, even if it was already in the session list. Any exception is logged and
    /// reported as false.
    /// </summary>
    public async Task<bool> UpdateMailingAddressForNewServiceAsync(string contractAccountId)
    {
        try
        {
            var mailingAddress = StopServiceManager.StopServiceManagerInstance.MailingAddress;

            if (mailingAddress.IsSameAddressForAllAccounts)
            {
                // Update all the accounts
                foreach (var account in AppSession.Accounts)
                {
                    var result = await accountService.UpdateMailingAddressForContractAccount(account.AccountNumber, mailingAddress);

                    if (!result)
                        return false;
                }
            }

            return await accountService.UpdateMailingAddressForContractAccount(contractAccountId, mailingAddress);
        }
        catch (HttpRequestExceptionEx hrex)
        {
            App.Telemetry.Error(hrex, this.GetType(), "UpdateMailingAddressForNewServiceAsync");
            return false;
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "UpdateMailingAddressForNewServiceAsync");
            return false;
        }
    }
}
