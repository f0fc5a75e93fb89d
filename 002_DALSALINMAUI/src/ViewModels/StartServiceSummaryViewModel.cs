/*
 * Builds the read-only summary screen of a start-service or move application from the shared
 * StartServiceManager singleton, then submits that application. OnLoadInitialize reads the
 * singleton's service address, installations, contact details, renewables amounts, mailing address
 * and notification preferences, and turns them into bindable display strings and visibility flags.
 * OnDoneAsync builds a CleanMoveInRequest from the same singleton state and sends it. When a
 * contract account id comes back, it runs six follow-up updates at the same time, merges their
 * failures into one message, deletes the saved draft and opens a confirmation page. Edit taps
 * either trim the navigation stack back to the chosen step page or, for a resumed application,
 * redirect through ApplicationDraftsHandler. IsApplicationResumed runs inside OnLoadInitialize and
 * sets the flag that HandleNavigationAsync later uses to pick between those two routes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Models.UserPreference;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.UserPreference;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations.Helpers;
using DALSALIN.MAUI.Services.DTO.Request;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// View model for StartServiceSummaryPage, this is used to display all the summary information that is entered by the user in landing page.
    /// </summary>
    public class StartServiceSummaryViewModel : ExtendedViewModelBase
    {
        #region Private Properties

        /// <summary>
        /// Sends the move-in request and the contact, phone and email updates. It is also passed to
        /// ApplicationDraftsHandler.Instance whenever a draft is saved, deleted or redirected.
        /// </summary>
        private readonly ICustomerService customerService;
        /// <summary>
        /// Used only for the paperless billing enrollment and the mailing address updates that
        /// follow a successful submit.
        /// </summary>
        private readonly IAccountService accountService;
        /// <summary>
        /// Sends each notification preference that has a contact value to the newly created
        /// contract account.
        /// </summary>
        private readonly INotificationService notificationService;
        /// <summary>
        /// Supplies the BPID that the notification update converts to Int32. The auth tokens used
        /// in this class come from App.Locator.CredentialsService, not from this field.
        /// </summary>
        private readonly ICredentialsService credentialsService;

        /// <summary>
        /// The string and flag fields below hold display text only. OnLoadInitialize fills them and
        /// ResetContent clears them. The submit path never reads them; it reads StartServiceManager
        /// directly.
        /// </summary>
        private string ebillEnrolledStatus;
        private string userID;
        private string password;
        /// <summary>
        /// Filled by appending to its current value, so the text starts from whatever ResetContent
        /// or an earlier load left behind.
        /// </summary>
        private string renewablesProgram;
        /// <summary>
        /// The five enrollment status fields start as "Not Enrolled" text on each load that has
        /// preferences, and are switched to "Enrolled" only by subscribed entries.
        /// </summary>
        private string outageEmailEnrolledStatus;
        private string outageSMSEnrolledStatus;

        private string outageCallEnrolledStatus;
        private string accServiceSMSEnrolledStatus;
        private string promotionEmailEnrolledStatus;

        /// <summary>
        /// Holds the service address split onto two lines at its first comma.
        /// </summary>
        private string serviceAddress;
        /// <summary>
        /// Filled by appending lines for the name, each phone and the email, so a reload without
        /// ResetContent adds to the earlier text.
        /// </summary>
        private string contactInformation;
        private string personalIdentifierValue;
        private string personalIdentifierKey;
        private string startServiceDate;
        private string startServiceDetails;
        private string mailingAddress;
        private string employment;
        private string servicesInstallationLineOne;
        private string servicesInstallationLineTwo;
        private string servicesInstallationLineThree;
        /// <summary>
        /// Set to true when at least one of the four renewables purchase amounts is non-empty.
        /// </summary>
        private bool isRenewablesNotificationVisible;
        private bool isLeasedTypeAvailable;
        /// <summary>
        /// Set to true only when the workflow is Move; MoveFlowSetup sets it on every load.
        /// </summary>
        private bool canHideSectionDueToMoveFlow;
        /// <summary>
        /// Set to true only when the mailing address applies to all accounts and the session has at
        /// least one account.
        /// </summary>
        private bool isListOfAccountsVisible;
        private string listOfAccountsEffected;
        /// <summary>
        /// Mirrors StartServiceManager.Instance.IsElectricReconnectingWithFee and is set on every
        /// load.
        /// </summary>
        private bool isMeterAccessVisible;
        private string meterAccessText;
        /// <summary>
        /// Taken from App.SitecoreContent in the constructor; it stays null when that app-wide
        /// object is null.
        /// </summary>
        private PartialStartServiceApplicationItem sitecoreContent;

        #endregion

        #region Public Properties

        /// <summary>
        /// Like every property in this region, the setter goes through SetProperty, so bound views
        /// refresh only when the value actually changes.
        /// </summary>
        public bool IsListOfAccountsVisible
        {
            get
            {
                return this.isListOfAccountsVisible;
            }

            set
            {
                this.SetProperty(ref this.isListOfAccountsVisible, value, nameof(this.IsListOfAccountsVisible));
            }
        }

        /// <summary>
        /// Holds account numbers as "#A, #B", with the trailing separator removed in
        /// OnLoadInitialize.
        /// </summary>
        public string ListOfAccountsEffected
        {
            get
            {
                return this.listOfAccountsEffected;
            }

            set
            {
                this.SetProperty(ref this.listOfAccountsEffected, value, nameof(this.ListOfAccountsEffected));
            }
        }

        /// <summary>
        /// Holds one of two fixed sentences, chosen by IsEbillingSelected.
        /// </summary>
        public string EbillEnrolledStatus
        {
            get
            {
                return this.ebillEnrolledStatus;
            }

            set
            {
                this.SetProperty(ref this.ebillEnrolledStatus, value, nameof(this.EbillEnrolledStatus));
            }
        }

        public string UserID
        {
            get
            {
                return this.userID;
            }

            set
            {
                this.SetProperty(ref this.userID, value, nameof(this.UserID));
            }
        }

        /// <summary>
        /// Nothing else in the class assigns this property.
        /// </summary>
        public string Password
        {
            get
            {
                return this.password;
            }

            set
            {
                this.SetProperty(ref this.password, value, nameof(this.Password));
            }
        }

        /// <summary>
        /// Holds one "Name: amount" line per non-empty renewables purchase; Solar Choice, when
        /// present, is last and has no trailing newline.
        /// </summary>
        public string RenewablesProgram
        {
            get
            {
                return this.renewablesProgram;
            }

            set
            {
                this.SetProperty(ref this.renewablesProgram, value, nameof(this.RenewablesProgram));
            }
        }

        /// <summary>
        /// Holds "Email Enrolled" or "Email Not Enrolled", taken from the EMAIL channel of the
        /// UOUTAGE preference set.
        /// </summary>
        public string OutageEmailEnrolledStatus
        {
            get
            {
                return this.outageEmailEnrolledStatus;
            }

            set
            {
                this.SetProperty(ref this.outageEmailEnrolledStatus, value, nameof(this.OutageEmailEnrolledStatus));
            }
        }

        /// <summary>
        /// Holds the UOUTAGE SMS channel status as text.
        /// </summary>
        public string OutageSMSEnrolledStatus
        {
            get
            {
                return this.outageSMSEnrolledStatus;
            }

            set
            {
                this.SetProperty(ref this.outageSMSEnrolledStatus, value, nameof(this.OutageSMSEnrolledStatus));
            }
        }

        /// <summary>
        /// Holds the UOUTAGE CALLME channel status as text.
        /// </summary>
        public string OutageCallEnrolledStatus
        {
            get
            {
                return this.outageCallEnrolledStatus;
            }

            set
            {
                this.SetProperty(ref this.outageCallEnrolledStatus, value, nameof(this.OutageCallEnrolledStatus));
            }
        }

        /// <summary>
        /// Holds the SMS channel status of the ACCTSERV preference set.
        /// </summary>
        public string AccServiceSMSEnrolledStatus
        {
            get
            {
                return this.accServiceSMSEnrolledStatus;
            }

            set
            {
                this.SetProperty(ref this.accServiceSMSEnrolledStatus, value, nameof(this.AccServiceSMSEnrolledStatus));
            }
        }

        /// <summary>
        /// Holds the EMAIL channel status of the PROMO preference set.
        /// </summary>
        public string PromotionEmailEnrolledStatus
        {
            get
            {
                return this.promotionEmailEnrolledStatus;
            }

            set
            {
                this.SetProperty(ref this.promotionEmailEnrolledStatus, value, nameof(this.PromotionEmailEnrolledStatus));
            }
        }

        /// <summary>
        /// Holds the service address broken onto two lines at the first comma.
        /// </summary>
        public string ServiceAddress
        {
            get
            {
                return this.serviceAddress;
            }

            set
            {
                this.SetProperty(ref this.serviceAddress, value, nameof(this.ServiceAddress));
            }
        }

        /// <summary>
        /// Holds the contact block: full name, one labelled line per recognised phone type, then
        /// the email address.
        /// </summary>
        public string ContactInformation
        {
            get
            {
                return this.contactInformation;
            }

            set
            {
                this.SetProperty(ref this.contactInformation, value, nameof(this.ContactInformation));
            }
        }

        /// <summary>
        /// Copied unchanged from StartServiceManager.Instance.PersonalIdentifierNumber.
        /// </summary>
        public string PersonalIdentifierValue
        {
            get
            {
                return this.personalIdentifierValue;
            }

            set
            {
                this.SetProperty(ref this.personalIdentifierValue, value, nameof(this.PersonalIdentifierValue));
            }
        }

        /// <summary>
        /// Holds the start date block, followed by a Renewables section when any purchase amount is
        /// set.
        /// </summary>
        public string StartServiceDetails
        {
            get
            {
                return this.startServiceDetails;
            }

            set
            {
                this.SetProperty(ref this.startServiceDetails, value, nameof(this.StartServiceDetails));
            }
        }

        /// <summary>
        /// Holds the mailing address, split across two lines when it contains exactly two commas.
        /// </summary>
        public string MailingAddress
        {
            get
            {
                return this.mailingAddress;
            }

            set
            {
                this.SetProperty(ref this.mailingAddress, value, nameof(this.MailingAddress));
            }
        }

        /// <summary>
        /// Nothing else in the class assigns this property.
        /// </summary>
        public string Employment
        {
            get
            {
                return this.employment;
            }

            set
            {
                this.SetProperty(ref this.employment, value, nameof(this.Employment));
            }
        }

        /// <summary>
        /// Holds "Gas", "Electric" or both on separate lines. It is left unchanged when no active
        /// installation has division "20" or "10".
        /// </summary>
        public string ServicesInstallationLineOne
        {
            get
            {
                return this.servicesInstallationLineOne;
            }

            set
            {
                this.SetProperty(ref this.servicesInstallationLineOne, value, nameof(this.ServicesInstallationLineOne));
            }
        }

        /// <summary>
        /// Holds the TypeOfLease from the leased services screen data.
        /// </summary>
        public string ServicesInstallationLineTwo
        {
            get
            {
                return this.servicesInstallationLineTwo;
            }

            set
            {
                this.SetProperty(ref this.servicesInstallationLineTwo, value, nameof(this.ServicesInstallationLineTwo));
            }
        }

        /// <summary>
        /// Holds "Leased Equipment ID" followed by the first meter number of each leased
        /// installation, or an empty string when none is leased.
        /// </summary>
        public string ServicesInstallationLineThree
        {
            get
            {
                return this.servicesInstallationLineThree;
            }

            set
            {
                this.SetProperty(ref this.servicesInstallationLineThree, value, nameof(this.ServicesInstallationLineThree));
            }
        }

        /// <summary>
        /// Drives the renewables notice on the page.
        /// </summary>
        public bool IsRenewablesNotificationVisible
        {
            get
            {
                return this.isRenewablesNotificationVisible;
            }

            set
            {
                this.SetProperty(ref this.isRenewablesNotificationVisible, value, nameof(this.IsRenewablesNotificationVisible));
            }
        }

        /// <summary>
        /// Copied from StartServiceManager.Instance.PersonalIdentifierType.
        /// </summary>
        public string PersonalIdentifierKey
        {
            get
            {
                return this.personalIdentifierKey;
            }

            set
            {
                this.SetProperty(ref this.personalIdentifierKey, value, nameof(this.PersonalIdentifierKey));
            }
        }

        /// <summary>
        /// Holds a reconnection sentence built from a resource prefix, the one-line service address
        /// and the start date in M/d/yy form.
        /// </summary>
        public string StartServiceDate
        {
            get
            {
                return this.startServiceDate;
            }

            set
            {
                this.SetProperty(ref this.startServiceDate, value, nameof(this.StartServiceDate));
            }
        }

        /// <summary>
        /// Set to true when any active installation has InstallationType.LEASE.
        /// </summary>
        public bool IsLeasedTypeAvailable
        {
            get
            {
                return this.isLeasedTypeAvailable;
            }

            set
            {
                this.SetProperty(ref this.isLeasedTypeAvailable, value, nameof(this.IsLeasedTypeAvailable));
            }
        }

        /// <summary>
        /// Set to true only in the Move workflow.
        /// </summary>
        public bool CanHideSectionDueToMoveFlow
        {
            get
            {
                return this.canHideSectionDueToMoveFlow;
            }

            set
            {
                this.SetProperty(ref this.canHideSectionDueToMoveFlow, value, nameof(this.CanHideSectionDueToMoveFlow));
            }
        }

        /// <summary>
        /// Shows the meter access text only for an electric reconnection with a fee.
        /// </summary>
        public bool IsMeterAccessVisible
        {
            get
            {
                return this.isMeterAccessVisible;
            }

            set
            {
                this.SetProperty(ref this.isMeterAccessVisible, value, nameof(this.IsMeterAccessVisible));
            }
        }

        /// <summary>
        /// Copied from StartServiceManager.Instance.MeterAccess; the same value goes into
        /// meterAccessNotes on submit.
        /// </summary>
        public string MeterAccessText
        {
            get
            {
                return this.meterAccessText;
            }

            set
            {
                this.SetProperty(ref this.meterAccessText, value, nameof(this.MeterAccessText));
            }
        }

        /// <summary>
        /// Exposes the partial start-service content item to the page's bindings.
        /// </summary>
        public PartialStartServiceApplicationItem SitecoreContent
        {
            get
            {
                return this.sitecoreContent;
            }

            set
            {
                this.SetProperty(ref this.sitecoreContent, value, nameof(this.SitecoreContent));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets or sets the OnTapEdit command.
        /// </summary>
        /// <value>The Edit command.</value>
        public RelayCommand<object> OnTapEdit { get; set; }

        /// <summary>
        /// Gets or sets the Submit command.
        /// </summary>
        /// <value>
        /// The submit command.
        /// </value>
        public RelayCommand OnTapSubmit { get; set; }

        /// <summary>
        /// Gets or sets the SaveForLater command.
        /// </summary>
        public RelayCommand SaveForLaterCommand { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StartServiceSummaryViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="customerService">The customer service of residential.</param>
        /// <param name="accountService">The account service.</param>
        /// <param name="notificationService">The notification service.</param>
        /// <param name="credentialsService">The credentials service.</param>
        public StartServiceSummaryViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, ICustomerService customerService, IAccountService accountService, INotificationService notificationService, ICredentialsService credentialsService) : base(navigationService, dialogService)
        {
            // Any exception raised while setting up services, content or commands is caught here,
            // so construction still completes.
            try
            {
                this.customerService = customerService;
                this.accountService = accountService;
                this.notificationService = notificationService;
                this.credentialsService = credentialsService;
                
                // The null-conditional leaves SitecoreContent null when no app content has been
                // loaded.
                this.SitecoreContent = App.SitecoreContent?.PartialStartServiceApplicationItem;
                // The async lambda runs as a fire-and-forget delegate, so the command returns
                // before the edit navigation finishes.
                this.OnTapEdit = new RelayCommand<object>(async (obj) =>
                {
                    await this.ExecuteOnTapEditAsync(obj);
                });
                // Repeated submit taps can start overlapping calls, so OnDoneAsync guards itself
                // with IsExecuteOnTapSubmitProgress.
                this.OnTapSubmit = new RelayCommand(async () =>
                {
                    await this.ExecuteOnTapSubmitAsync();
                });
                // Like the other commands, this one does not wait for the save to finish before
                // returning.
                this.SaveForLaterCommand = new RelayCommand(async () =>
                {
                    await this.ExecuteSaveForLater();
                });
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }
        }

        #endregion

        /// <summary>
        /// Formats the phone number by using GetFormattedPhoneNumber from the app helper
        /// </summary>
        /// <param name="input">Phone number</param>
        /// <returns>Formatted phone number</returns>
        public string formatPhoneNumber(string input)
        {
            try
            {
                // Formatting is delegated to the app helper reached through App.Locator.
                return App.Locator.Helper.GetFormattedPhoneNumber(input);
            }
            catch (Exception ex)
            {
                // If the helper throws, the error is logged and the raw input is returned, so a
                // bad number still shows up in the contact block.
                App.Telemetry.Error(ex, GetType(), nameof(this.formatPhoneNumber));
            }

            // Reached only after an exception, so the caller gets back the original text.
            return input;
        }

        /// <summary>
        /// Method for MVVM to handle page load.  Binds summary data from StartServiceManager.
        /// </summary>
        public void OnLoadInitialize()
        {
            // Every step reads StartServiceManager.Instance. Any unhandled exception stops filling
            // the fields that come after it, and the error is logged by the outer catch.
            try
            {
                // Must run before any edit tap, because HandleNavigationAsync reads the flag this
                // sets.
                this.IsApplicationResumed();
                // Sets the move-flow visibility flag before the rest of the summary is built.
                this.MoveFlowSetup();
                // The activity indicator is cleared in the finally block, whatever the outcome.
                this.IsActivityInProgress = true;
                // Example: "12 Oak St" + " " + "Apt 4" + "," + "Springfield" + " " + "12345" gives
                // "12 Oak St Apt 4,Springfield 12345".
                string fullAddress = StartServiceManager.Instance.ServiceAddress.Address + " " +
                            StartServiceManager.Instance.ServiceAddress.Address2 + "," +
                            StartServiceManager.Instance.ServiceAddress.City + " " +
                            StartServiceManager.Instance.ServiceAddress.PostalCode;

                if (!string.IsNullOrEmpty(StartServiceManager.Instance.StartDate.ToString()))
                {
                    // The date uses M/d/yy, so month and day have no leading zeros and the year
                    // has two digits; the address comes from the one-line helper at the bottom of
                    // the class.
                    this.StartServiceDate = AppResources.StartServiceRe_ConnectionNotificationMessage + this.GetFormattedServiceAddressForReConnectNotificationContent() + " on " + StartServiceManager.Instance.StartDate.ToString("M/d/yy") + ".";
                }
                                // Split at the commas. When there are two or more pieces, only the
                                // first two are shown, on separate lines. With the example above
                                // this gives "12 Oak St Apt 4," then a newline, then "Springfield
                                // 12345".
                                string[] addressSplit = fullAddress.Split(',');
                if (addressSplit.Length > 1)
                {
                    fullAddress = addressSplit[0].Trim() + "," + Environment.NewLine + addressSplit[1].Trim();
                }

                this.ServiceAddress = fullAddress;

                // Keeps only premise installations whose InstallationId also appears in
                // ActiveInstallations; OnDoneAsync sends the same filtered list.
                List<Installation> installations = StartServiceManager.Instance
                    .PremiseDetails.Installations.FindAll(a => StartServiceManager.Instance.ActiveInstallations.Any(p => p.InstallationId == a.InstallationId));

                bool hasGases = false;
                bool hasElectrics = false;
                // Collects one "#meter, " entry for each leased installation.
                string leasedEmuiplementIds = string.Empty;

                if (installations != null)
                {
                    foreach (Installation installation in installations)
                    {
                        // Division "20" marks gas and "10" marks electric; any other division id
                        // sets neither flag.
                        if (installation.DivisionId.Equals("20"))
                        {
                            hasGases = true;
                        }
                        else if (installation.DivisionId.Equals("10"))
                        {
                            hasElectrics = true;
                        }

                        // An installation counts as leased when its Lease text is non-empty. A
                        // missing meter list adds "#" with nothing after it.
                        if (!string.IsNullOrEmpty(installation.Lease))
                        {
                            leasedEmuiplementIds = string.Format("{0}#{1}, ", leasedEmuiplementIds, installation.MeterNumbers?.FirstOrDefault());
                        }
                    }

                    if (!string.IsNullOrEmpty(leasedEmuiplementIds))
                    {
                        // Example: "#A1, #B2, " becomes "#A1, #B2," after TrimEnd. Removing the
                        // last character (index 8 of 9) then leaves "#A1, #B2".
                        leasedEmuiplementIds = leasedEmuiplementIds.TrimEnd();
                        // The length check keeps a lone "," from being turned into an empty list.
                        if (leasedEmuiplementIds.EndsWith(",") && leasedEmuiplementIds.Length > 1)
                        {
                            leasedEmuiplementIds = leasedEmuiplementIds.Trim().Remove(leasedEmuiplementIds.Length - 1, 1);
                        }

                        this.ServicesInstallationLineThree = "Leased Equipment ID " + leasedEmuiplementIds;
                    } 
                    else
                    {
                        // Cleared so that no equipment line from an earlier load remains.
                        this.ServicesInstallationLineThree = string.Empty;
                    }

                    if (hasGases && hasElectrics)
                    {
                        // Both services appear on separate lines when both divisions are present.
                        this.ServicesInstallationLineOne = "Gas" + Environment.NewLine + "Electric";
                    }
                    else if (hasGases)
                    {
                        this.ServicesInstallationLineOne = "Gas";
                    }
                    else if (hasElectrics)
                    {
                        this.ServicesInstallationLineOne = "Electric";
                    }

                    // This flag uses the type of the active installations, while line three uses
                    // the Lease text on the premise installations.
                    this.IsLeasedTypeAvailable = StartServiceManager.Instance.ActiveInstallations.Any(p => p.InstallationType == Enums.InstallationType.LEASE);

                    // The null-forgiving read below assumes the leased services screen has stored
                    // its data. If it is null, the exception skips the rest of the load.
                    TypeOfLeaseAndCharge typeOfLeaseAndCharge = StartServiceManager.Instance.LeasedServicesScreenData;

                    this.ServicesInstallationLineTwo = typeOfLeaseAndCharge.TypeOfLease!;
                }

                // Leased Services - Customer information
                string fullName = string.Empty;

                // The middle name is included only when it is non-empty, which avoids a double
                // space.
                if (string.IsNullOrEmpty(StartServiceManager.Instance.ResidentialInformation.MiddleName))
                {
                    fullName = StartServiceManager.Instance.ResidentialInformation!.FirstName + " " + StartServiceManager.Instance.ResidentialInformation.LastName;
                }
                else
                {
                    fullName = StartServiceManager.Instance.ResidentialInformation!.FirstName + " " + StartServiceManager.Instance.ResidentialInformation.MiddleName + " " + StartServiceManager.Instance.ResidentialInformation.LastName;
                }

                // Read once here so that it can be added after all the phone lines.
                string emailAddress = StartServiceManager.Instance.ResidentialInformation.EmailAddress!;
                string formattedPhone = string.Empty;

                if (!string.IsNullOrEmpty(fullName))
                {
                    // Appended to the current value, which relies on ResetContent or the initial
                    // null to start empty.
                    this.ContactInformation = this.ContactInformation + fullName + Environment.NewLine;
                }

                if (StartServiceManager.Instance.ResidentialInformation.Phones != null)
                {
                    foreach (PhoneNumberInfo item in StartServiceManager.Instance.ResidentialInformation.Phones)
                    {
                        // Each phone is handled in its own try, so one bad entry is logged and the
                        // rest are still listed.
                        try
                        {
                            formattedPhone = this.formatPhoneNumber(item.number);
                            // Phone types are compared with localized resource strings; a type
                            // matching none of CellText, Home or Work produces no line.
                            if (item.type == AppResources.CellText)
                            {
                                this.ContactInformation = this.ContactInformation + AppResources.SummaryPageCellText + " " + formattedPhone + Environment.NewLine;
                            }
                            else if (item.type == AppResources.Home)
                            {
                                this.ContactInformation = this.ContactInformation + AppResources.SummaryPageHomeText + " " + formattedPhone + Environment.NewLine;
                            }
                            else if (item.type == AppResources.Work)
                            {
                                if (string.IsNullOrEmpty(item.extension))
                                {
                                    this.ContactInformation = this.ContactInformation + AppResources.SummaryPageWorkText + " " + formattedPhone + Environment.NewLine;
                                }
                                else
                                {
                                    // Work numbers that have an extension get " Ext: " and the
                                    // extension after the formatted number.
                                    this.ContactInformation = this.ContactInformation + AppResources.SummaryPageWorkText + " " + formattedPhone + " Ext: " + item.extension + Environment.NewLine;
                                }
                            }
                        } catch (Exception ex)
                        {
                            App.Telemetry.Error(ex, GetType(), nameof(this.OnLoadInitialize));
                        }
                        
                    }
                }

                if (!string.IsNullOrEmpty(emailAddress))
                {
                    // The email is the last line and has no trailing newline.
                    this.ContactInformation += emailAddress;
                }

                this.PersonalIdentifierKey = StartServiceManager.Instance.PersonalIdentifierType;
                this.PersonalIdentifierValue = StartServiceManager.Instance.PersonalIdentifierNumber;

                // Start for service info
                string serviceInfo = "Start Service Date" + Environment.NewLine +
                    StartServiceManager.Instance.StartDate.ToString("M/d/yy");

                // The block starts with a "Start Service Date" label and the date in M/d/yy, and
                // is then extended below.
                this.StartServiceDetails = serviceInfo;
                // The Renewables section is added only if at least one of the four purchase
                // amounts is non-empty.
                if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForCarbonBalance)
                    || !string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForNaturalGas)
                    || !string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForGreenPower)
                    || !string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForSolarChoice))
                {
                    this.IsRenewablesNotificationVisible = true;
                    // Each entry is separated by a blank line, so the order is always Carbon
                    // Balance, Green Power, Renewable Natural Gas, then Solar Choice.
                    this.StartServiceDetails = this.StartServiceDetails + Environment.NewLine + Environment.NewLine + "Renewables";

                    if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForCarbonBalance))
                    {
                        this.StartServiceDetails = this.StartServiceDetails + Environment.NewLine + Environment.NewLine + "Carbon Balance" + Environment.NewLine + StartServiceManager.Instance.PurchaseAmountForCarbonBalance;
                    }

                    if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForGreenPower))
                    {
                        this.StartServiceDetails = this.StartServiceDetails + Environment.NewLine + Environment.NewLine + "Green Power" + Environment.NewLine + StartServiceManager.Instance.PurchaseAmountForGreenPower;
                    }

                    if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForNaturalGas))
                    {
                        this.StartServiceDetails = this.StartServiceDetails + Environment.NewLine + Environment.NewLine + "Renewable Natural Gas" + Environment.NewLine + StartServiceManager.Instance.PurchaseAmountForNaturalGas;
                    }

                    if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForSolarChoice))
                    {
                        this.StartServiceDetails = this.StartServiceDetails + Environment.NewLine + Environment.NewLine + "Solar Choice" + Environment.NewLine + StartServiceManager.Instance.PurchaseAmountForSolarChoice;
                    }
                }
                else
                {
                    // Hides the renewables notice when no purchase amount is set.
                    this.IsRenewablesNotificationVisible = false;
                }

                // Leased Services Mailing information
                string strMailingAddress = StartServiceManager.Instance.MailingAddress.line_1 + " " +
                        StartServiceManager.Instance.MailingAddress.line_2 + "," +
                        StartServiceManager.Instance.MailingAddress.city + "," +
                        StartServiceManager.Instance.MailingAddress.state + " " +
                        StartServiceManager.Instance.MailingAddress.postal_code;

                // Example: "1 Main St" + " " + "" + "," + "Town" + "," + "ST" + " " + "99999"
                // gives "1 Main St ,Town,ST 99999". That splits into three pieces, which become "1
                // Main St," then a newline, then "Town, ST 99999". A comma inside any part gives
                // more pieces, and the address is then shown as built.
                string[] strMailingSplit = strMailingAddress.Split(',');
                if (strMailingSplit.Length == 3)
                {
                    strMailingAddress = strMailingSplit[0].Trim() + "," + Environment.NewLine + strMailingSplit[1].Trim() + ", " + strMailingSplit[2].Trim();
                }
               
                this.MailingAddress = strMailingAddress;

                // The account list appears only when the mailing address is applied to all
                // accounts; UpdateMailingAddressForNewServiceAsync uses the same flag.
                if (StartServiceManager.Instance.MailingAddress.IsSameAddressForAllAccounts)
                {
                    if (AppSession.Accounts.Count > 0)
                    {
                        this.IsListOfAccountsVisible = true;
                        this.ListOfAccountsEffected = string.Empty;
                        foreach (AccountInfo accountItem in AppSession.Accounts)
                        {
                            // Each account adds "#number, ", so two accounts give "#A, #B, ".
                            this.ListOfAccountsEffected = this.ListOfAccountsEffected + "#" + accountItem.AccountNumber + ", ";
                        }

                        // removing the last , 
                        if (this.ListOfAccountsEffected.Trim().EndsWith(","))
                        {
                            // The first Remove drops the trailing space and the second drops the
                            // comma, so "#A, #B, " becomes "#A, #B".
                            this.ListOfAccountsEffected = this.ListOfAccountsEffected.Remove(this.ListOfAccountsEffected.Length - 1, 1);
                            if (this.ListOfAccountsEffected.Trim().EndsWith(","))
                            {
                                this.ListOfAccountsEffected = this.ListOfAccountsEffected.Remove(this.ListOfAccountsEffected.Length - 1, 1);
                            }
                        }
                    }
                    else
                    {
                        this.IsListOfAccountsVisible = false;
                        this.ListOfAccountsEffected = string.Empty;
                    }
                }
                else
                {
                    this.IsListOfAccountsVisible = false;
                    this.ListOfAccountsEffected = string.Empty;
                }

                // The visibility flag and the text are set separately, so the text can hold a
                // value while it is hidden.
                this.IsMeterAccessVisible = StartServiceManager.Instance.IsElectricReconnectingWithFee;
                this.MeterAccessText = StartServiceManager.Instance.MeterAccess;

                // Renewables
                if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForCarbonBalance)
                    || !string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForGreenPower)
                    || !string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForNaturalGas)
                    || !string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForSolarChoice))
                {
                    // Builds the compact "Name: amount" list in the same fixed order as the
                    // details block.
                    if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForCarbonBalance))
                    {
                        this.RenewablesProgram = this.RenewablesProgram + "Carbon Balance: " + StartServiceManager.Instance.PurchaseAmountForCarbonBalance + Environment.NewLine;
                    }

                    if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForGreenPower))
                    {
                        this.RenewablesProgram = this.RenewablesProgram + "Green Power: " + StartServiceManager.Instance.PurchaseAmountForGreenPower + Environment.NewLine;
                    }

                    if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForNaturalGas))
                    {
                        this.RenewablesProgram = this.RenewablesProgram + "Renewable Natural Gas: " + StartServiceManager.Instance.PurchaseAmountForNaturalGas + Environment.NewLine;
                    }

                    if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForSolarChoice))
                    {
                        this.RenewablesProgram = this.RenewablesProgram + "Solar Choice: " + StartServiceManager.Instance.PurchaseAmountForSolarChoice;
                    }
                }

                // Notification
                if (StartServiceManager.Instance.NotificationPreference.Count > 0)
                {
                    // Defaults are set first and changed only for subscribed channels. When there
                    // are no preference sets, the statuses keep their earlier values.
                    this.OutageCallEnrolledStatus = "Call Not Enrolled";
                    this.OutageEmailEnrolledStatus = "Email Not Enrolled";
                    this.OutageSMSEnrolledStatus = "Text(SMS) Not Enrolled";
                    this.AccServiceSMSEnrolledStatus = "Text(SMS) Not Enrolled";
                    this.PromotionEmailEnrolledStatus = "Email Not Enrolled";

                    foreach (NotificationPreferenceSet notificationPreferenceSet in StartServiceManager.Instance.NotificationPreference)
                    {
                        // Only the UOUTAGE, ACCTSERV and PROMO sets are read; any other preference
                        // type is ignored.
                        if (notificationPreferenceSet.preferenceType.Equals("UOUTAGE"))
                        {
                            foreach (NotificationPreference notificationPreference in notificationPreferenceSet.preferences)
                            {
                                // Within the outage set, only the CALLME, EMAIL and SMS channels
                                // are checked.
                                if (notificationPreference.channel.Equals("CALLME"))
                                {
                                    if (notificationPreference.isSubscribed)
                                    {
                                        this.OutageCallEnrolledStatus = "Call Enrolled";
                                    }
                                }
                                else if (notificationPreference.channel.Equals("EMAIL"))
                                {
                                    if (notificationPreference.isSubscribed)
                                    {
                                        this.OutageEmailEnrolledStatus = "Email Enrolled";
                                    }
                                }
                                else if (notificationPreference.channel.Equals("SMS"))
                                {
                                    if (notificationPreference.isSubscribed)
                                    {
                                        this.OutageSMSEnrolledStatus = "Text(SMS) Enrolled";
                                    }
                                }
                            }
                        }
                        else if (notificationPreferenceSet.preferenceType.Equals("ACCTSERV"))
                        {
                            // Only the SMS channel is shown for account service notices.
                            foreach (NotificationPreference notificationPreference in notificationPreferenceSet.preferences)
                            {
                                if (notificationPreference.channel.Equals("SMS"))
                                {
                                    if (notificationPreference.isSubscribed)
                                    {
                                        this.AccServiceSMSEnrolledStatus = "Text(SMS) Enrolled";
                                    }
                                }
                            }
                        }
                        else if (notificationPreferenceSet.preferenceType.Equals("PROMO"))
                        {
                            // Only the EMAIL channel is shown for promotions.
                            foreach (NotificationPreference notificationPreference in notificationPreferenceSet.preferences)
                            {
                                if (notificationPreference.channel.Equals("EMAIL"))
                                {
                                    if (notificationPreference.isSubscribed)
                                    {
                                        this.PromotionEmailEnrolledStatus = "Email Enrolled";
                                    }
                                }
                            }
                        }
                    }
                }

                // e-bill
                if (StartServiceManager.Instance.IsEbillingSelected)
                {
                    // Mirrors the paperless choice; EnrollEBillAsync reads the same flag when the
                    // application is submitted.
                    this.EbillEnrolledStatus = "Enrolled in Paperless Billing";
                }
                else
                {
                    this.EbillEnrolledStatus = "Not Enrolled in Paperless Billing";
                }
            }
            catch (Exception ex)
            {
                // The error is logged and the remaining fields keep whatever values they had.
                App.Telemetry.Error(ex, this.GetType(), nameof(this.OnLoadInitialize));
                this.IsActivityInProgress = false;
            }
            finally
            {
                // Runs on both paths, so the indicator never stays on after a load.
                this.IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// Stays true for the whole submit, so a second tap made while the first is still awaiting
        /// returns at once; it is reset in the finally block.
        /// </summary>
        bool IsExecuteOnTapSubmitProgress;

        /// <summary>
        /// Execute method of OnDone command
        /// </summary>
        /// <returns>void</returns>
        public async Task ExecuteOnTapSubmitAsync()
        {
            // A thin wrapper, so the submit command and any direct callers share the re-entry
            // guard in OnDoneAsync.
            await OnDoneAsync();
        }

        /// <summary>
        /// Save for later command
        /// </summary>
        /// <returns>ExecuteSaveForLater</returns>
        public async Task ExecuteSaveForLater()
        {
            // Passes straight through to SaveForLaterAsync, which handles its own network check
            // and alerts.
            await SaveForLaterAsync();
        }

        /// <summary>
        /// Method to handle the On Done event.
        /// </summary>
        /// <returns>Task.</returns>
        public async Task OnDoneAsync()
        {

            // Returns right away while a submit is still in progress.
            if(IsExecuteOnTapSubmitProgress)
            {
                return;
            }

            try
            {

                // Both flags are cleared in the finally block, including after the early return
                // for no network.
                this.IsActivityInProgress = true;
                this.IsExecuteOnTapSubmitProgress = true;

                // With no network, an alert is shown and nothing is sent.
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }

                CleanMoveInRequest cleanMoveInRequest = new CleanMoveInRequest();
                // Uses the same active-installation filter as OnLoadInitialize, so the request
                // matches what the summary showed.
                List<Installation> installations = StartServiceManager.Instance
                    .PremiseDetails.Installations.FindAll(a => StartServiceManager.Instance.ActiveInstallations.Any(p => p.InstallationId == a.InstallationId));

                cleanMoveInRequest.installations = installations;
                // The en-US culture keeps "/" as the separator whatever the device locale. The
                // format gives a month without padding, a two-digit day and a four-digit year.
                cleanMoveInRequest.moveInDate = StartServiceManager.Instance.StartDate.ToString("M/dd/yyyy", new CultureInfo("en-US"));
                // The request is always sent with CustomerSecurityReason.None.
                cleanMoveInRequest.securityReasons = CustomerSecurityReason.None;

                // IsOwner decides between the literal role names "Owner" and "Tenant".
                if (StartServiceManager.Instance.IsOwner)
                {
                    cleanMoveInRequest.customerRole = "Owner";
                }
                else
                {
                    cleanMoveInRequest.customerRole = "Tenant";
                }

                cleanMoveInRequest.meterAccessNotes = StartServiceManager.Instance.MeterAccess;
                // Adds one enrollment per non-empty purchase amount, in the order Carbon,
                // Greenpower, RenewableNaturalGas, Solar.
                List<ProductEnrollment> productEnrollments = new List<ProductEnrollment>();
                // The carbon amount is turned into a 1-based block number from its position in
                // Constants.PurchaseAmountCarbonBalance.
                if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForCarbonBalance))
                {
                    productEnrollments.Add(new ProductEnrollment
                    {
                        productType = ProductType.Carbon.ToString(),
                        enrollmentBlocks = MapCarbonBalanceEnrollmentBlock(StartServiceManager.Instance.PurchaseAmountForCarbonBalance)
                    });
                }

                if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForGreenPower))
                {
                    productEnrollments.Add(new ProductEnrollment
                    {
                        productType = ProductType.Greenpower.ToString(),
                        enrollmentBlocks = MapGreenPowerEnrollmentBlock(StartServiceManager.Instance.PurchaseAmountForGreenPower)
                    });
                }

                // Renewable natural gas uses the Green Power mapping, so it is looked up in
                // Constants.PurchaseAmountGreenPower.
                if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForNaturalGas))
                {
                    productEnrollments.Add(new ProductEnrollment
                    {
                        productType = ProductType.RenewableNaturalGas.ToString(),
                        enrollmentBlocks = MapGreenPowerEnrollmentBlock(StartServiceManager.Instance.PurchaseAmountForNaturalGas)
                    });
                }

                // Solar sends the stored PurchaseBlocksForSolarChoice value as text, not the
                // display amount.
                if (!string.IsNullOrEmpty(StartServiceManager.Instance.PurchaseAmountForSolarChoice))
                {
                    productEnrollments.Add(new ProductEnrollment
                    {
                        productType = ProductType.Solar.ToString(),
                        enrollmentBlocks = StartServiceManager.Instance.PurchaseBlocksForSolarChoice.ToString()
                    });
                }

                cleanMoveInRequest.productEnrollments = productEnrollments;

                // Any HTTP or other exception thrown by this call goes to the catch blocks below,
                // which show an alert.
                CleanMoveInResponse startServiceResponse = await this.customerService.CleanMoveInAsync(cleanMoveInRequest);
                // Success requires a non-empty contractAccountId. A null response or a missing id
                // leads to the generic retry alert.
                if (startServiceResponse?.contractAccountId != null && !string.IsNullOrEmpty(startServiceResponse.contractAccountId))
                {
                    // The six updates all start before any of them is awaited, so they run at the
                    // same time against the new account.
                    Task<bool> contactCustomersUpdatingTask = this.UpdateContactCustomersToNewServiceAsync(startServiceResponse.contractAccountId);
                    Task<bool> notificationPreferencesUpdatingTask = this.UpdateNotificationPreferenceToNewServiceAsync(startServiceResponse.contractAccountId);
                    Task<bool> enrollEBillUpdatingTask = this.EnrollEBillAsync(startServiceResponse.contractAccountId);
                    Task<bool> mailingAddressUpdatingTask = this.UpdateMailingAddressForNewServiceAsync(startServiceResponse.contractAccountId);
                    Task<bool> updateEmailAddressTask = this.UpdateEmailAddressAsync();
                    Task<bool> updatePhoneNumbersTask = this.UpdatePhoneNumbersAsync();

                    // Each update catches its own errors and returns false, so WhenAll finishes
                    // and reading Result afterwards does not block.
                    await Task.WhenAll(contactCustomersUpdatingTask, notificationPreferencesUpdatingTask, enrollEBillUpdatingTask, mailingAddressUpdatingTask, updateEmailAddressTask, updatePhoneNumbersTask);

                    // Failures are merged in a fixed order. For example, if the contact and e-bill
                    // updates fail, the message is the contact line, a blank line, then the e-bill
                    // line.
                    string otherErrorMessage = string.Empty;
                    if (!contactCustomersUpdatingTask.Result)
                    {
                        otherErrorMessage = string.Format("\n Adding your authorized contact. Please contact Customer Service for assistance.");
                    }

                    if (!notificationPreferencesUpdatingTask.Result)
                    {
                        otherErrorMessage = string.Format("{0}\n\n {1}", string.IsNullOrEmpty(otherErrorMessage) ? string.Empty : otherErrorMessage, "Updating your notifications preferences. You can update these later through your account settings.");
                    }

                    if (!enrollEBillUpdatingTask.Result)
                    {
                        otherErrorMessage = string.Format("{0}\n\n {1}", string.IsNullOrEmpty(otherErrorMessage) ? string.Empty : otherErrorMessage, "Enrolling you in Paperless Billing. You can try enrolling again through your account settings.");
                    }

                    if (!mailingAddressUpdatingTask.Result)
                    {
                        otherErrorMessage = string.Format("{0}\n\n {1}", string.IsNullOrEmpty(otherErrorMessage) ? string.Empty : otherErrorMessage, "Updating your mailing address. You can update your mailing address later through your account settings.");
                    }

                    if (!updateEmailAddressTask.Result)
                    {
                        otherErrorMessage = string.Format("{0}\n\n {1}", string.IsNullOrEmpty(otherErrorMessage) ? string.Empty : otherErrorMessage, "Updating your email address. You can update your email address later through your account settings.");
                    }

                    if (!updatePhoneNumbersTask.Result)
                    {
                        otherErrorMessage = string.Format("{0}\n\n {1}", string.IsNullOrEmpty(otherErrorMessage) ? string.Empty : otherErrorMessage, "Updating your phone number. You can update your phone number later through your account settings.");
                    }

                    if (!string.IsNullOrEmpty(otherErrorMessage))
                    {
                        // A non-empty list is wrapped in a header and a footer and attached to the
                        // response, which is passed on to the confirmation page.
                        otherErrorMessage = string.Format("{0}{1}\n\n {2}", "We had trouble making the following changes to your new service: ", otherErrorMessage, "Default settings for these items will be used for now.");
                        startServiceResponse.formattedMsg = otherErrorMessage;
                    }

                    // Only the StartService and Move workflows delete the draft and navigate; any
                    // other workflow leaves the user on this page.
                    switch (StartServiceManager.Instance.Workflow)
                    {
                        case WorkflowType.StartService:
                            {
                                // DeleteDraftApplication is async void, so navigation starts
                                // without waiting for the draft deletion to finish.
                                this.DeleteDraftApplication();
                                await this.navigationService.NavigateToAsync("StartServiceConfirmationPage", startServiceResponse);
                            }

                            break;
                        case WorkflowType.Move:
                            {
                                this.DeleteDraftApplication();
                                await this.navigationService.NavigateToAsync("TransferServiceConfirmationPage", startServiceResponse);
                            }

                            break;
                    }
                }
                else
                {
                    // Shown when the service returned no contract account id.
                    await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                // The server's error message is shown when the exception carries one; otherwise
                // the generic text is used.
                this.IsActivityInProgress = false;

                await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", "", "");
            }
            catch (Exception ex)
            {
                // Unexpected errors get the generic alert and are logged after the user has seen
                // it.
                this.IsActivityInProgress = false;

                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                App.Telemetry.Error(ex, this.GetType(), nameof(this.OnDoneAsync));
            }

            finally
            {
                // Clears the indicator and the re-entry guard on every exit path.
                this.IsActivityInProgress = false;
                IsExecuteOnTapSubmitProgress = false;
            }
        }

        /// <summary>
        /// To delete the draft application saved after the application has been submitted.
        /// </summary>
        public async void DeleteDraftApplication()
        {
            // Runs as async void, so its failures appear only as an alert and a telemetry entry
            // and never reach the caller.
            try
            {
                ApplicationDraftsHandler applicationDraftsHandler = ApplicationDraftsHandler.Instance(customerService);
                List<ApplicationDraft> savedApplications = applicationDraftsHandler.Applications;
                // Does nothing when there are no saved drafts or no premise details.
                if (savedApplications != null && savedApplications.Count > 0 && StartServiceManager.Instance.PremiseDetails != null)
                {
                    // Only the first draft whose PremiseId matches the current premise is deleted.
                    ApplicationDraft draftToBeDeleted = savedApplications.Where(x => x.PremiseId.Equals(StartServiceManager.Instance.PremiseDetails.PremiseId)).FirstOrDefault();
                    if (draftToBeDeleted != null)
                    {
                        try
                        {
                            await applicationDraftsHandler.DeleteApplicationAsync(draftToBeDeleted.PremiseId);
                        }
                        catch (Exception ex)
                        {
                            // Returns after reporting the failure, so the error is not reported
                            // twice.
                            await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                            App.Telemetry.Error(ex, this.GetType(), nameof(this.DeleteDraftApplication));
                            return;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                App.Telemetry.Error(ex, this.GetType(), nameof(this.DeleteDraftApplication));
            }
        }

        /// <summary>
        /// To save the application for later.
        /// </summary>
        public async Task SaveForLaterAsync()
        {
            // The indicator is cleared on every path before an alert or a navigation.
            this.IsActivityInProgress = true;
            if (!NetworkHelper.hasNetworkAccess())
            {
                this.IsActivityInProgress = false;
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                return;
            }

            // Passes this page's key to the shared drafts handler and gets back whether the save
            // worked.
            bool response = await ApplicationDraftsHandler.Instance(customerService).SaveForLaterAsync("StartServiceSummaryPage");
            this.IsActivityInProgress = false;
            if (response)
            {
                // After a successful save, the user is taken to the applications list with a true
                // parameter.
                await navigationService.NavigateToAsync("ManageApplicationsPage", true);
            }
            else
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
            }
        }

        /// <summary>
        /// Method for MVVM to handle update of phone numbers.
        /// </summary>        
        public async Task<bool> UpdatePhoneNumbersAsync()
        {
            try
            {
                // An empty or missing phone list counts as success, so it never adds a failure
                // line.
                if (StartServiceManager.Instance.ResidentialInformation.Phones == null ||
                    StartServiceManager.Instance.ResidentialInformation.Phones.Count == 0)
                {
                    return true;
                }

                List<LegacyPhoneNumberInfo> phoneNumbers = new List<LegacyPhoneNumberInfo>();
                foreach (PhoneNumberInfo phoneNumberInfo in StartServiceManager.Instance.ResidentialInformation.Phones)
                {
                    // Each phone is sent with digits only, marked as modified, with its type as
                    // the location code.
                    phoneNumbers.Add(new LegacyPhoneNumberInfo
                    {
                        Extension = phoneNumberInfo.extension,
                        IsModified = true,
                        Number = RegexPatternChecker.GetDigitsFromString(phoneNumberInfo.number),
                        LocationCode = phoneNumberInfo.type
                    });
                }

                // Uses the session auth token from App.Locator; a false result from the service
                // becomes false here.
                if (await this.customerService.UpdatePhoneNumbersAsync(phoneNumbers, App.Locator.CredentialsService.AuthToken))
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.UpdatePhoneNumbersAsync));
                return false;
            }
        }

        /// <summary>
        /// Method for MVVM to handle update of email address.
        /// </summary>
        /// <returns>Task of type bool.</returns>
        public async Task<bool> UpdateEmailAddressAsync()
        {
            try
            {
                // No email counts as success.
                if (string.IsNullOrEmpty(StartServiceManager.Instance.ResidentialInformation.EmailAddress))
                {
                    return true;
                }

                // The email is trimmed before it is sent.
                if (await this.customerService.UpdateEmailAsync(StartServiceManager.Instance.ResidentialInformation.EmailAddress!.Trim(), App.Locator.CredentialsService.AuthToken))
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.UpdateEmailAddressAsync));
                return false;
            }
        }

        /// <summary>
        /// Updates the contact customers to new service.
        /// </summary>
        /// <param name="contractId">The contract id.</param>
        /// <returns>Task of type bool.</returns>
        public async Task<bool> UpdateContactCustomersToNewServiceAsync(string contractId)
        {
            try
            {
                // A null or empty contact list skips the loop and returns true.
                if (StartServiceManager.Instance.AddedContactCustomerList?.Count > 0)
                {
                    // iterating the loop and adding the customers to new account
                    foreach (AuthorizedContactRequest customer in StartServiceManager.Instance.AddedContactCustomerList)
                    {
                        // Each stored contact request is changed in place to point at the new
                        // contract account.
                        customer.contractAccountId = contractId;

                       AuthorizedContactResponse response =  await this.customerService.AddAuthorizedContactAsync(customer);

                        // Stops at the first contact whose response has an error message; the
                        // contacts after it are not sent.
                        if(!string.IsNullOrEmpty(response.errorMessage))
                        {
                            return false;
                        }
                    }

                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.UpdateContactCustomersToNewServiceAsync));
                return false;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.UpdateContactCustomersToNewServiceAsync));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Method for MVVM to handle update of notification preferences.
        /// </summary>
        /// <returns>bool</returns>
        public async Task<bool> UpdateNotificationPreferenceToNewServiceAsync(string contractAccountId)
        {
            // Records a failure in the outage or account-service loops that does not return
            // straight away.
            bool isNotificationUpdateFailed = false;
            try
            {
                // Without a BPID nothing is sent and the method reports failure.
                string BPId = this.credentialsService.BPID;
                if (!string.IsNullOrEmpty(BPId))
                {
                    List<NotificationPreference> outageEventsPreference = new List<NotificationPreference>();
                    List<NotificationPreference> accountServicePreference = new List<NotificationPreference>();
                    List<NotificationPreference> promotionPreference = new List<NotificationPreference>();
                    // Without preference sets nothing is sent and the method reports success.
                    if (StartServiceManager.Instance.NotificationPreference?.Count > 0)
                    {

                        // When a type appears more than once, the last set of that type is used.
                        foreach (var notificationPreferenceSet in StartServiceManager.Instance.NotificationPreference)
                        {
                            if (notificationPreferenceSet.preferenceType == "UOUTAGE")
                            {
                                outageEventsPreference = notificationPreferenceSet.preferences;
                            }
                            else if (notificationPreferenceSet.preferenceType == "ACCTSERV")
                            {
                                accountServicePreference = notificationPreferenceSet.preferences;
                            }
                            else if (notificationPreferenceSet.preferenceType == "PROMO")
                            {
                                promotionPreference = notificationPreferenceSet.preferences;
                            }
                        }

                        foreach (NotificationPreference? item in outageEventsPreference)
                        {
                            // A non-numeric contract id or BPID makes Convert throw, and the catch
                            // below then returns false.
                            item.contractAccountId = Convert.ToInt64(contractAccountId);
                            item.bpId = Convert.ToInt32(BPId);
                            // Preferences without a contact value are stamped with the ids but not
                            // sent.
                            if (!string.IsNullOrEmpty(item.contactValue))
                            {
                                if (!await this.notificationService.UpdatePreferenceAsync(item, Convert.ToInt64(contractAccountId), App.Locator.CredentialsService.AuthToken))
                                {
                                    // The break ends only the outage loop; the account-service and
                                    // promotion loops still run, and the method still returns
                                    // false.
                                    isNotificationUpdateFailed = true;
                                    break;
                                }
                            }
                        }
                        foreach (NotificationPreference? item in accountServicePreference)
                        {
                            item.contractAccountId = Convert.ToInt64(contractAccountId);
                            item.bpId = Convert.ToInt32(BPId);
                            if (!string.IsNullOrEmpty(item.contactValue))
                            {
                                if (!await this.notificationService.UpdatePreferenceAsync(item, Convert.ToInt64(contractAccountId), App.Locator.CredentialsService.AuthToken))
                                {
                                    isNotificationUpdateFailed = true;
                                    break;
                                }
                            }
                        }
                        foreach (NotificationPreference? item in promotionPreference)
                        {
                            item.contractAccountId = Convert.ToInt64(contractAccountId);
                            item.bpId = Convert.ToInt32(BPId);
                            if (!string.IsNullOrEmpty(item.contactValue))
                            {
                                if (!await this.notificationService.UpdatePreferenceAsync(item, Convert.ToInt64(contractAccountId), App.Locator.CredentialsService.AuthToken))
                                {
                                    isNotificationUpdateFailed = true;
                                    // A failed promotion update returns false right away.
                                    return false;
                                }
                            }
                        }

                    }
                }
                else
                {
                    return false;
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.UpdateNotificationPreferenceToNewServiceAsync));
                return false;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.UpdateNotificationPreferenceToNewServiceAsync));
                return false;
            }

            // True only when no loop recorded a failure.
            return !isNotificationUpdateFailed;
        }

        /// <summary>
        /// Enrolls E-Bill asynchronous.
        /// </summary>
        /// <param name="contractAccountId">The contract account identifier.</param>
        /// <returns>Task of type bool.</returns>
        public async Task<bool> EnrollEBillAsync(string contractAccountId)
        {
            try
            {
                // When paperless billing was not chosen, nothing is sent and the method reports
                // success.
                if (StartServiceManager.Instance.IsEbillingSelected)
                {
                    EnrollEBillResponse response = await this.accountService.EnrollEBill(contractAccountId);
                    // A null response and an unsuccessful response both count as failure.
                    return response != null && response.successful;
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.EnrollEBillAsync));
                return false;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.EnrollEBillAsync));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Update mailing address for new service asynchronous.
        /// </summary>
        /// <param name="contractAccountId">The contract account identifier.</param>
        /// <returns>Task of type bool.</returns>
        public async Task<bool> UpdateMailingAddressForNewServiceAsync(string contractAccountId)
        {
            try
            {
                // The same address object is sent to every account it is applied to.
                UpdateMailingAddressInfo updateMailingAddressInfo = StartServiceManager.Instance.MailingAddress;

                // When the address applies to all accounts, each account in the session is updated
                // first, and the first failure stops the method.
                if (updateMailingAddressInfo.IsSameAddressForAllAccounts)
                {
                    foreach (AccountInfo account in AppSession.Accounts)
                    {
                        if (!await this.accountService.UpdateMailingAddressForContractAccount(account.AccountNumber, updateMailingAddressInfo))
                        {
                            return false;
                        }
                    }
                }

                // The new contract account is always updated last, and its result is what the
                // method returns.
                return await this.accountService.UpdateMailingAddressForContractAccount(contractAccountId, updateMailingAddressInfo);
            }
            catch (HttpRequestExceptionEx ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.UpdateMailingAddressForNewServiceAsync));
                return false;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.UpdateMailingAddressForNewServiceAsync));
                return false;
            }
        }

        /// <summary>
        /// Reset All Content
        /// </summary>
        public void ResetContent()
        {
            // Start service information
            this.StartServiceDate = string.Empty;

            // Leased Services Address information
            this.ServiceAddress = string.Empty;

            // Leased Services Installation information
            this.ServicesInstallationLineOne = string.Empty;
            // OnLoadInitialize appends to ContactInformation and RenewablesProgram and leaves line
            // one alone when there is no gas or electric service. Calling this before a reload is
            // what keeps text from an earlier load off the summary.
            this.servicesInstallationLineTwo = string.Empty;
            this.servicesInstallationLineThree = string.Empty;
            // This flag is cleared here, while CanHideSectionDueToMoveFlow is left for
            // MoveFlowSetup to set on the next load.
            this.IsLeasedTypeAvailable = false;

            // Leased Services - Customer information
            this.ContactInformation = string.Empty;
            this.PersonalIdentifierKey = string.Empty;
            this.PersonalIdentifierValue = string.Empty;

            // Start for service info
            this.StartServiceDetails = string.Empty;

            this.IsRenewablesNotificationVisible = false;

            // Leased Services Mailing information
            this.MailingAddress = string.Empty;

            // Hides the account list together with clearing it, matching the not-same-address
            // branch of the load.
            this.IsListOfAccountsVisible = false;
            this.ListOfAccountsEffected = string.Empty;

            // Renewables
            this.RenewablesProgram = string.Empty;

            // E-bill
            this.EbillEnrolledStatus = string.Empty;

            // Notification
            this.OutageCallEnrolledStatus = string.Empty;
            this.OutageEmailEnrolledStatus = string.Empty;
            this.OutageSMSEnrolledStatus = string.Empty;
            this.AccServiceSMSEnrolledStatus = string.Empty;
            this.PromotionEmailEnrolledStatus = string.Empty;

            // Meter access
            this.IsMeterAccessVisible = false;
            // Meter access is cleared last; the next load sets both the flag and the text again.
            this.MeterAccessText = string.Empty;
        }

        /// <summary>
        /// Exceute on tap open
        /// </summary>
        /// <param name="obj">object</param>
        public async Task ExecuteOnTapEditAsync(object obj)
        {
            try
            {
                // The command parameter must be a string; any other object throws
                // InvalidCastException, which shows the alert. Keys "1" to "7" map to the step
                // pages, and any other string navigates nowhere.
                switch ((string)obj)
                {
                    case "1":
                        await this.HandleNavigationAsync("StartServiceServiceAddressPage");
                        break;
                    case "2":
                        await this.HandleNavigationAsync("LeasedServicesInstallationPage");
                        break;
                    case "3":
                        await this.HandleNavigationAsync("StartServiceLeasedServicesCustomerInformationPage");
                        break;
                    case "4":
                        await this.HandleNavigationAsync("StartServiceCreatePersonalIdentifierPage");
                        break;
                    case "5":
                        await this.HandleNavigationAsync("StartServiceStartDateRenewablePage");
                        break;
                    case "6":
                        await this.HandleNavigationAsync("StartServiceMailingServiceNavigationPage");
                        break;
                    case "7":
                        await this.HandleNavigationAsync("StartServiceAccountAdditionsPage");
                        break;
                }

                // Set after the navigation call returns, and also for keys that matched no page.
                StartServiceManager.Instance.IsInEditMode = true;
            }
            catch (Exception ex)
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                App.Telemetry.Error(ex, this.GetType(), nameof(this.ExecuteOnTapEditAsync));
            }
        }


        bool isApplicationResumed = false;
        public void IsApplicationResumed()
        {
            // With no manager instance, the application is treated as not resumed.
            if (StartServiceManager.Instance == null)
            {
                this.isApplicationResumed = false;
                return;
            }

            // The application counts as resumed when the premise has installations and the
            // workflow is StartService, so move applications always use stack navigation.
            if ((StartServiceManager.Instance.PremiseDetails.Installations != null && StartServiceManager.Instance.Workflow == WorkflowType.StartService))
            {
                this.isApplicationResumed = true;
            }
            else
            {
                this.isApplicationResumed = false;
            }
        }

        /// <summary>
        /// When the application is resumed, navigate to the specific page for the resumed application,
        /// also sets the current screen in startservice manager.
        /// </summary>
        /// <param name="pageKey">page key for navigation.</param>
        public void HandleResumedApplicationNavigationAsync(string pageKey)
        {
            // Runs synchronously despite its name. It turns the page key into a page number,
            // stores it as CurrentScreen, then asks the drafts handler to redirect there.
            StartServiceManager.Instance.CurrentScreen = App.Locator.NavigationService.GetPageNumberForKey(pageKey);

            ApplicationDraftsHandler.Instance(customerService).RedirectApplication(StartServiceManager.Instance.CurrentScreen);
        }

        public async Task HandleNavigationAsync(string pageKey)
        {
            // Resumed applications skip stack trimming, since their step pages may not be on the
            // stack.
            if (this.isApplicationResumed)
            {
                HandleResumedApplicationNavigationAsync(pageKey);
                return;
            }

            try
            {
                List<Microsoft.Maui.Controls.Page> pagesToRemove = new List<Microsoft.Maui.Controls.Page>();
                // The cast needs the concrete NavigationService; with any other implementation it
                // throws, and the error is only logged.
                NavigationService navigationService = (NavigationService)this.navigationService;

                // Traverse the navigation stack in reverse order
                List<Microsoft.Maui.Controls.Page> navigationStack = navigationService.NavigationPage.Navigation.NavigationStack.ToList();
                // Reversed so the walk starts at the top of the stack.
                navigationStack.Reverse();

                bool foundTargetPage = false;

                // Example: the stack is Address, Installation, CustomerInfo, Summary and the key
                // is Installation. Walking down, Summary is skipped, CustomerInfo is collected,
                // and the walk stops at Installation. CustomerInfo is removed, and GoBackAsync
                // pops Summary, which shows Installation.
                foreach (Microsoft.Maui.Controls.Page page in navigationStack)
                {
                    if (page.GetType() == navigationService.GetTypeFromKey(pageKey))
                    {
                        foundTargetPage = true;
                        break; // Stop at the target page
                    }
                    else if (page.GetType() != navigationService.GetTypeFromKey("StartServiceSummaryPage"))
                    {
                        pagesToRemove.Add(page); // Collect pages to remove
                    }
                }

                // When the target page is not on the stack, nothing is removed and nothing
                // happens.
                if (foundTargetPage)
                {
                    // Remove the pages once after collecting them
                    foreach (Microsoft.Maui.Controls.Page page in pagesToRemove)
                    {
                        navigationService.NavigationPage.Navigation.RemovePage(page);
                    }

                    await this.navigationService.GoBackAsync();
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(this.HandleNavigationAsync));
            }
        }

        /// <summary>
        /// Setups whether or not certain elements should be visible when in move flow
        /// </summary>
        public void MoveFlowSetup()
        {
            // Only the Move workflow hides the sections; every other workflow shows them.
            if (StartServiceManager.Instance.Workflow == WorkflowType.Move)
            {
                this.CanHideSectionDueToMoveFlow = true;
            }
            else
            {
                this.CanHideSectionDueToMoveFlow = false;
            }
        }

        #region Private methods

        /// <summary>
        /// Returns enrollment blocks number boe Greenpower, Renewable natural gas
        /// </summary>
        /// <param name="selectedItem">selectedItem</param>
        /// <returns>string</returns>
        private string MapGreenPowerEnrollmentBlock(string selectedItem)
        {
            try
            {
                // The lookup uses the display amount's position in the Green Power list, which the
                // natural gas enrollment also uses.
                int index = Constants.PurchaseAmountGreenPower.IndexOf(selectedItem);

                if (index >= 0 && index < Constants.PurchaseAmountGreenPower.Count)
                {
                    // The first amount maps to "X" and later ones to their 1-based position, so
                    // the second entry gives "2". An amount not in the list is returned unchanged.
                    if (index == 0)
                    {
                        return "X";
                    }
                    else
                    {
                        return (index + 1).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error("Error  while Greenpower enrollmentblocks mapping", ex, this.GetType(), nameof(this.MapGreenPowerEnrollmentBlock));
            }

            return selectedItem;
        }

        /// <summary>
        /// Returns enrollment blocks number for Solar Choice
        /// </summary>
        /// <param name="selectedItem">selectedItem</param>
        /// <returns>string</returns>
        private string MapSolarPowerEnrollmentBlock(string selectedItem)
        {
            try
            {
                // The amount maps to its 1-based position in the Solar list; an amount not in the
                // list comes back unchanged.
                int index = Constants.PurchaseAmountSolarPower.IndexOf(selectedItem);
                if (index >= 0 && index < Constants.PurchaseAmountSolarPower.Count)
                {
                    return (index + 1).ToString();
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error("Error while mapping solar power enrollmentblocks mapping ", ex, this.GetType(), nameof(this.MapSolarPowerEnrollmentBlock));
            }

            return selectedItem;
        }

        /// <summary>
        /// Returns enrollment blocks number for Carbon balance
        /// </summary>
        /// <param name="selectedItem">selectedItem </param>
        /// <returns>string</returns>
        private string MapCarbonBalanceEnrollmentBlock(string selectedItem)
        {
            try
            {
                // The first carbon amount maps to "1", the second to "2", and so on; an amount not
                // in the list comes back unchanged.
                int index = Constants.PurchaseAmountCarbonBalance.IndexOf(selectedItem);
                if (index >= 0 && index < Constants.PurchaseAmountCarbonBalance.Count)
                {
                    return (index + 1).ToString();
                }

            }
            catch (Exception ex)
            {
                App.Telemetry.Error("Error while mapping Carbon balance enrollmentblocks mapping ", ex, this.GetType(), nameof(this.MapCarbonBalanceEnrollmentBlock));
            }

            return selectedItem;
        }

        /// <summary>
        /// Returns the service address on one line for the reconnection sentence, or an empty
        /// string.
        /// </summary>
        private string GetFormattedServiceAddressForReConnectNotificationContent()
        {
            try
            {
                // Built the same way as in OnLoadInitialize, so "12 Oak St Apt 4,Springfield
                // 12345" becomes "12 Oak St Apt 4, Springfield 12345".
                string fullAddress = StartServiceManager.Instance.ServiceAddress.Address + " " +
                        StartServiceManager.Instance.ServiceAddress.Address2 + "," +
                        StartServiceManager.Instance.ServiceAddress.City + " " +
                        StartServiceManager.Instance.ServiceAddress.PostalCode;

                string[] addressSplit = fullAddress.Split(',');
                // An address with no comma, or one that throws while being built, gives an empty
                // string, and the sentence then has no address.
                if (addressSplit.Length > 1)
                {
                    return addressSplit[0].Trim() + ", " + addressSplit[1].Trim();
                }
            } catch
            {
                // here just pass through exception as we don't want to alter the main flow for any errors
            }
            return string.Empty;
        }
        #endregion
    }
}
