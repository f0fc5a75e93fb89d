/*
 * Carries a saved start-service draft back as plain settable properties. The one computed member
 * asks NavigationService whether CurrentScreen names a page the app has, and it is recomputed on
 * every read.
 */
using DALSALIN.MAUI.Models.UserPreference;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Request;

namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// A saved start-service draft: the StartServiceManager state as it was saved.
    /// </summary>
    public class ApplicationDraftDetailsResponse
    {
        public ProfileInfoMicro ResidentialInformation { get; set; }

        public ServiceAddress ServiceAddress { get; set; }

        public UpdateMailingAddressInfo MailingAddress { get; set; }

        public List<InstallationWrapper> ActiveInstallations { get; set; }

        public PremiseInstallation PremiseDetails { get; set; }

        public TypeOfLeaseAndCharge LeasedServicesScreenData { get; set; }

        public ProfileInfo ProfileInfo { get; set; }

        public DateTime StartDate { get; set; }

        /// <summary>
        /// The screen number that CanResumeApplicationOnMobile passes to
        /// NavigationService.IsPageExistOnMobile.
        /// </summary>
        public int CurrentScreen { get; set; }

        /// <summary>
        /// Holds several screen entries of the same int kind as CurrentScreen.
        /// </summary>
        public List<int> VisitedScreens { get; set; }

        public List<NotificationPreferenceSet> NotificationPreference { get; set; }

        /// <summary>
        /// Independent flags; the class sets no rule between e-billing and paper billing.
        /// </summary>
        public bool IsEbillingSelected { get; set; }

        public bool IsPaperBillingSelected { get; set; }

        public bool IsOwner { get; set; }

        public bool IsElectricReconnectingWithFee { get; set; }

        /// <summary>
        /// Five independent flags; the class does not require exactly one of them to be set.
        /// </summary>
        public bool IsStartServiceExistingAccount { get; set; }

        public bool IsStartServiceKeepAccount { get; set; }

        public bool IsStartServiceNewAccount { get; set; }

        public bool IsStartServiceOnlineAccount { get; set; }

        public bool IsStartServiceUpdateAccount { get; set; }

        public string MeterAccess { get; set; }

        public string PersonalIdentifierNumber { get; set; }

        public string PersonalIdentifierType { get; set; }

        /// <summary>
        /// Purchase amounts are held as text, while the solar choice block count below is an int.
        /// </summary>
        public string PurchaseAmountForCarbonBalance { get; set; }

        public string PurchaseAmountForGreenPower { get; set; }

        public string PurchaseAmountForNaturalGas { get; set; }

        public string PurchaseAmountForSolarChoice { get; set; }

        public int PurchaseBlocksForSolarChoice { get; set; }

        public List<AuthorizedContactRequest> addedContactCustomerList { get; set; }

        /// <summary>
        /// The app can reopen a draft only at a page it has; drafts saved elsewhere open on the
        /// website.
        /// </summary>
        public bool CanResumeApplicationOnMobile => NavigationService.IsPageExistOnMobile(CurrentScreen);
    }
}
