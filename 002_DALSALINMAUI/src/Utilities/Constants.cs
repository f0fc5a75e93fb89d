/*
 * Holds the app's shared settings and texts in one class: timeouts, buffer and list-row sizes,
 * input length limits, validation regex patterns, date formats, image file names, alert and label
 * strings, interaction-record templates, and lookup tables that turn payment-arrangement codes and
 * page ids into texts and page keys. Most members are const, and a const value is copied into each
 * caller when it is compiled. The validation and alert messages in the system-specific region are
 * plain static strings instead, so InitializeSitecoreContent can replace them with text from a
 * SiteCoreRepositoryModel. Until that call runs, and for any message it doesn't assign, callers
 * see the built-in defaults. Two members read live input rather than fixed data:
 * IsiOSHighResDevice queries the main display on every read, and IsWithinBounds tests a coordinate
 * against a latitude/longitude box such as WashingtonStateBounds or FallbackLocationBounds.
 */
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using System;
using System.Collections.Generic;
using System.Linq;
using DALSALIN.MAUI.Resx;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Only const, static and nested-type members are declared, so nothing here depends on an
    /// instance. Members are reached through the type name, and nested types are reached as
    /// Constants.InteractionRecord.Notes and so on.
    /// </summary>
    public class Constants
    {
		public const long TimeOuForServices = 10000;
        //Authentication
        public const double AuthTokenExpirationDays = 90;
        public const double SessionIDsExpiredTime = 2;

        //NOTE: The following is needed because some of the API endpoints take a little time for verification after enroll/unenroll
        //This time is how much to wait after a successful API returns before attempting to grab an auth token, that token is needed for follow up API calls.
        public const int TimeNeededForActivationOfSessionId = 1000; //Wait about 1 second - i have seen it take less than a second, so this is to compensate for the time it takes from the calling of the API to the time a succesfull AuthToken can be granted

		/// <summary>
		/// 8192 bytes is 8 KiB. A byte array of this size stays far below the 85,000-byte size at
		/// which the .NET runtime places arrays on the large object heap, so it is reclaimed by
		/// ordinary generation 0 collections.
		/// </summary>
		public const int BufferSize = 8192; // 8KB - standard buffer size, avoids LOH allocation
		/// <summary>
		/// 8388608 is 8 × 1024 × 1024, exactly 1024 times BufferSize. Any byte array this large is
		/// above the 85,000-byte limit, so it lives on the large object heap and is only reclaimed
		/// by a generation 2 collection.
		/// </summary>
		public const int LargeBufferSize = 8388608; // 8MB - for sensitive operations only
		/// <summary>
		/// These three are whole seconds or a count, as their names say.
		/// TimeNeededForActivationOfSessionId above is in milliseconds, so a seconds value here
		/// must be multiplied by 1000 before it is passed where milliseconds are expected, for
		/// example 10 seconds becomes 10000.
		/// </summary>
		public const int SlowNetworkThresholdSeconds = 3;
		public const int HealthCheckTimeOutSeconds = 10;
		public const int MicroserviceHealthCheckRetriesCount = 3;

		/// <summary>
		/// 36 characters
		/// </summary>
		public const int ThirtySixCharactersString = 36;

        /// <summary>
        /// Index 0 of a MAUI NavigationStack is the root page. This value therefore expects the
        /// landing page to sit at the bottom of the stack, below every page pushed after it.
        /// </summary>
        public const int ExpectedLandingPagePositionInNavStack = 0;

		//List View Row Height Constants
		public const int HeightOfListViewCell = 40;
		/// <summary>
		/// Row heights are plain ints. When assigned to a ListView RowHeight or a HeightRequest,
		/// MAUI treats them as device-independent units, not pixels, so the same value gives the
		/// same physical size on screens of different density.
		/// </summary>
		public const int AccountHistoryListViewCellHeight = 61;
        public const int BillSummaryChargesListViewCellHeight = 25;
        public const int PaymentArrangementViewListViewCellHeight = 20;
        public const int AddedContactsListViewHeight = 60;
        public const int ServicesListViewRowHeight = 70;
        public const int ListHeightPA = 40;
        public const int PaymentArrangementListRowHeight = 50;
        public const int ManageApplicationListViewCellHeight = 50;

        public const string Syncfusion_License_Key = "YOUR_SYNCFUSION_LICENSE_KEY";

		/// <summary>
		/// Folder name to store latest statements in file system
		/// </summary>
		public const string StatementsFolderName = "Statements";

        public const string StatmentTokenFolderViewBillSuffix = "ViewBill";
        public const string StatmentTokenFolderBillInsertSuffix = "BillInsert";

        // Start & Move service constants (forn now moved from API service to app as some post records spercific for couple scenario) - As part of code improvement, this needs to be part of common service layer
        #region StartMove Service Constants
        public const string TermsAndConditionsValidationMessage = "You must accept the Terms and Conditions to proceed.";
        public const string PhoneNumberTypeNotSelectedMessage = "You must select a phone number type";

        #endregion

        #region Cancel Changes popup messages

        public const string ScreenRefreshingFailureMesssage = "We had a problem fetching the data. Please try again.";

        /// <summary>
        /// The four CancellingCurrentFlow strings make up one confirmation dialog: its title, its
        /// message, the accept button text and the decline button text. With MAUI's
        /// DisplayAlert(title, message, accept, cancel), tapping the accept text returns true and
        /// the decline text returns false.
        /// </summary>
        public const string CancellingCurrentFlowMessage = "By navigating away from this page, any changes you have made may be lost. Would you like to continue?";
        public const string CancellingCurrentFlowPositveButton = "Let's go!";
        public const string CancellingCurrentFlowNegativeButton = "No thanks";
        public const string CancellingCurrentFlowTitle = "Return to Account Settings";

        #endregion

        // For Create an Account

        #region Create account
        public const string CreateOnlineAccountString = "Create an Online Account";
        /// <summary>
        /// The three numbered description strings hold identical text. Any screen bound to one of
        /// them looks the same as a screen bound to another until one value is edited.
        /// </summary>
        public const string CreateAccountDescriptionStringOne = "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor.";
        public const string CreateAccountDescriptionStringTwo = "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor.";
        public const string CreateAccountDescriptionStringThree = "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor.";
        public const string CreateAccountCrendentialDescriptionString = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Aenean euismod bibendum laoreet. Proin gravida dolor sit amet lacus accumsan et viverra justo commodo.";
        public const string CreateAccountIdentityDescriptionString = "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor.";
        public const string CreateAccountAnchorString = "Learn more";
        public const string CreateAccountConfirmationDescrpString = "You are almost set! Please check your email to finish setting up your account. Verification email may take a few minutes to send.";
        public const string CreateAccountIdentitySecurityQuestionError = "We had a problem loading the security questions. Please try again.";

        #endregion

        // Phone number type cell

        #region Phone Number Type Cell

        public const string PhoneNumberTypeHome = "Home";
        /// <summary>
        /// These are display labels. The lowercase PHONE_CELL_TYPE, PHONE_HOME_TYPE and
        /// PHONE_WORK_TYPE values further down differ in text, for example "Mobile/Cell" against
        /// "cell". A string comparison between a label and a code will not match unless one is
        /// mapped to the other.
        /// </summary>
        public const string PhoneNumberTypeMobile = "Mobile/Cell";
        public const string PhoneNumberTypeWork = "Work";

        #endregion


        // HTML Web Links
        #region HTML Web Links
        public const string EnergyMoreHelpLink = "https://utility.example/savingsandenergycenter/Pages/default.aspx";
        public const string OutageMoreHelpLink = "https://utility.example/accountsandservices/ServiceAlert/Pages/Get-outage-notifications.aspx";
        public const string PaymentMoreHelpLink = "https://utility.example/accountsandservices/YourAccount/Pages/Payment-Options.aspx";
        public const string WeAreHereToHelpDalsalinLink = "https://utility.example/myaccount";
        public const string LeasedServiceDalsalinLink = "https://utility.example/leasedservices";
        #endregion


        // AccountHistory
        #region AccountHistory

        public const string AccountHistoryBillPaymentLabelString = "Billing & Payments";
        public const string AccountHistoryBillPaymentDescriptionString = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Aenean euismod bibendum laoreet. Proin gravida dolor sit amet lacus accumsan et viverra";
        public const string AccountsSelectionChangeText = "AccountsSelectionChange";
        public const string AccountHistoryBillListViewClassID = "AccountHistoryBillListView";
		/// <summary>
		/// Image names are file names that MAUI resolves against the app's bundled image resources.
		/// Renaming a file in the project means changing the matching string here, because nothing
		/// checks the name at compile time.
		/// </summary>
		public const string Sort_Ascending_Icon = "sortascending.png";
        public const string Sort_Descending_Icon = "sortdescending.png";
        public const string FilterIcon = "filter.png";
        public const string BillingIcon = "bill.png";
        public const string PaymentIcon = "payment.png";
        public const string EnrolledIcon = "installationactivated.png";
        public const string UnenrolledIcon = "unenrolled.png";
        #endregion


        // PSPS OUTAGE
        #region PSPS OUTAGE
        public const string WarningImg = "psps_warning.png";
        /// <summary>
        /// Each of the four status images has a gray twin whose file name adds _gray before the
        /// extension. For example, psps_imminent.png pairs with psps_imminent_gray.png, and the
        /// four text statuses below name the same four states.
        /// </summary>
        public const string ImminentImg = "psps_imminent.png";
        public const string InitiatedImg = "psps_initiated.png";
        public const string RestoringImg = "psps_restoring.png";
		public const string WarningGrayImg = "psps_warning_gray.png";
        public const string ImminentGrayImg = "psps_imminent_gray.png";
        public const string InitiatedGrayImg = "psps_initiated_gray.png";
        public const string RestoringGrayImg = "psps_restoring_gray.png";
        /// <summary>
        /// These are the status names for the four image pairs above. String equality in C# is
        /// ordinal and case-sensitive, so a status arriving as "WARNING" would not equal Warning
        /// without an ignore-case comparison.
        /// </summary>
        public const string Warning = "Warning";
        public const string Imminent = "Imminent";
        public const string Initiated = "Initiated";
        public const string Restoring = "Restoring";
		#endregion

		// Outage Map
		#region Outage Map

		public const string PSPSActiveImg = "outages_psps.png";
        /// <summary>
        /// The outage map images come in active/inactive pairs for PSPS, planned and active
        /// outages. The inactive names don't share one pattern: two use the outages_ prefix with
        /// _grey, and the active-outage one uses outage_active_grey.png. Each name has to be taken
        /// from here rather than built from parts.
        /// </summary>
        public const string PSPSInactiveImg = "outages_psps_grey.png";
        public const string PlannedActiveImg = "outages_planned.png";
        public const string PlannedInactiveImg = "outages_planned_grey.png";
        public const string OuatgesActiveImg = "outages_active.png";
        public const string OuatgesInactiveImg = "outage_active_grey.png";
        public const string SelectedOutageFilterTextFont = "sans-serif-medium";
        public const string UnSelectedOutageFilterTextFont = "sans-serif-regular";
        /// <summary>
        /// This is a six-digit hex RGB color with no alpha part. Color.FromArgb in MAUI reads
        /// "#0A84FF" as red 0x0A = 10, green 0x84 = 132 and blue 0xFF = 255, fully opaque.
        /// </summary>
        public const string OutageFilterBorderColor = "#0A84FF";
        public const string AccountHistoryBillingFilterText = "Bills";
        public const string AccountHistoryPaymentFilterText = "Payments";
        public const string AccountHistoryBudgetBillFilterText = "Budget Payment Plan";
        public const string AccountHistoryPaymentArrangementFilterText = "Payment Arrangements";
        public const string AccountHistoryAllActivityFilterText = "All Activity";

		#endregion

        #region Interaction Record Constants

        /// <summary>
        /// In this custom .NET format, the T is not a format letter and is copied literally. HH is
        /// the 24-hour hour and zzz writes the UTC offset with hours and minutes, such as "-08:00";
        /// no fractional seconds are written. The colon is the culture's time separator, so
        /// formatting with CultureInfo.InvariantCulture keeps the colons fixed.
        /// </summary>
        public const string DateTimeFormatInteractionRecord = "yyyy-MM-ddTHH:mm:sszzz";

        #endregion

        #region Account History Entry Texts

        public const string CorrectedBill = "Corrected bill";
        public const string CancelledBill = "Cancelled bill";
        public const string FinalBill = "Final bill";
        public const string Enrolled = "Enrolled: Budget Billing";
        public const string UnEnrolled = "Unenrolled: Budget Billing";
        public const string ActivePA = "Payment Arrangement Enrollment";
        public const string InactivePA = "Payment Arrangement Unenrollment";

        #endregion

        /// <summary>
        /// These topic labels are also written verbatim inside the contact-us templates in
        /// InteractionRecord.Notes, for example "Topic = Billing and Payments". Editing a label
        /// here does not change the text already baked into those templates. BillingTopic has no
        /// matching template or InteractionType member.
        /// </summary>
        public class ContactUsFormTopics {

            public const string BillingAndPaymentTopic = "Billing and Payments";
            public const string BillingTopic = "Billing";
            public const string MyAccount = "My Account";
            public const string Outages = "Outages";
            public const string ProfileAndAlerts = "Profile and Alerts";
            public const string StartOrStopService = "Start or Stop Service";

        }

        #region Interaction Record Constants

        /// <summary>
        /// Groups the pieces of an interaction record: a type enum, a channel code, reason codes
        /// and note templates. Most InteractionType names reappear as field names in ReasonIds and
        /// Notes. The enum's Other case has its note under the name OtherTopic.
        /// </summary>
        public class InteractionRecord
        {
            /// <summary>
            /// The members take implicit values from their order: Other is 0 and therefore
            /// default(InteractionType), UpdateUsername is 1, and so on up to
            /// UpdateBillDueReminderNotificationPreferences at 20. Inserting a member in the middle
            /// shifts every later value. That matters wherever these values are stored or sent as
            /// numbers.
            /// </summary>
            public enum InteractionType
            {

                //Usage Related Interaction Types
                Other,
                UpdateUsername,
                UpdatePassword,
                UpdateEmailAddress,
                UpdateMailingAddress,
                UpdateLandLinePhoneNumber,
                UpdateWorkPhoneNumber,
                UpdateMobilePhoneNumber,
                BillDueDateChange,
                EnrollPaperlessBilling,
                UnEnrollPaperlessBilling,
                ContactUsFormWithBillingAndPaymentTopic,
                ContactUsFormWithMyAccountTopic,
                ContactUsFormWithOutagesTopic,
                ContactUsFormWithProfileAndAlertsTopic,
                ContactUsFormWithStartOrStopServiceTopic,
                UpdateOutageNotificationPreferences,
                UpdateAccontServiceNotificationPreferences,
                UpdatePromotionNotificaitonPreferences,
                UpdateUsageAlertNotificationPreferences,
                UpdateBillDueReminderNotificationPreferences
            }

            public class Channels
            {
                public const string Mobile = "Z14";
            }

            /// <summary>
            /// Each field name matches an InteractionType member. The enum's UpdateUsername,
            /// UpdatePassword and UpdateMailingAddress have no code here, so a lookup by enum name
            /// finds nothing for those three. The codes are opaque text and are kept exactly as
            /// written.
            /// </summary>
            public class ReasonIds
            {
                public const string UpdateLandLinePhoneNumber = "A1-ZMNT-LAND";
                public const string UpdateWorkPhoneNumber = "A1-ZMNT-WORK";
                public const string UpdateMobilePhoneNumber = "A1-ZMNT-MBLE";
                public const string UpdateEmailAddress = "A1-ZMNT-EMIL";
                public const string BillDueDateChange = "A1-ZBIL-CBDD";
                public const string EnrollPaperlessBilling = "A1-ZBIL-PBE";
                public const string UnEnrollPaperlessBilling = "A1-ZBIL-PBUE";
                public const string ContactUsFormWithBillingAndPaymentTopic = "A1-ZINQ-BLPY";
                public const string ContactUsFormWithMyAccountTopic = "A1-ZINQ-MACT";
                public const string ContactUsFormWithOutagesTopic = "A1-ZINQ-OTGS";
                public const string ContactUsFormWithProfileAndAlertsTopic = "A1-ZINQ-PRAL";
                public const string ContactUsFormWithStartOrStopServiceTopic = "A1-ZINQ-STST";
                public const string UpdateOutageNotificationPreferences = "A1-ZPRF-OUTG";
                public const string UpdateAccontServiceNotificationPreferences = "A1-ZPRF-ACNT";
                public const string UpdatePromotionNotificaitonPreferences = "A1-ZPRF-PRMO";
                public const string UpdateUsageAlertNotificationPreferences = "A1-ZPRF-BALR";
                public const string UpdateBillDueReminderNotificationPreferences = "A1-ZPRF-BDRN";
                public const string Other = "A1-ZINQ-OTHR";
            }

			/// <summary>
			/// These are composite format strings for string.Format, where {0} and {1} take
			/// arguments in order. The two-value templates take the old value then the new one: the
			/// email template with two arguments yields three lines split by \n, the action line,
			/// then the previous and new values. Passing fewer arguments than the highest
			/// placeholder needs throws FormatException.
			/// </summary>
			public class Notes {
                public const string UpdateLandLinePhoneNumber = "Customer updated their landline phone number\nPrevious Landline Phone Number = {0}\nNew Landline Phone Number = {1}";
                public const string UpdateWorkPhoneNumber = "Customer updated their work phone number\nPrevious Work Phone Number = {0}\nNew Work Phone Number = {1}";
                public const string UpdateMobilePhoneNumber = "Customer updated their mobile phone number\nPrevious Mobile Phone Number = {0}\nNew Mobile Phone Number = {1}";
                public const string UpdateEmailAddress = "Customer updated their email address\nPrevious Email Address = {0}\nNew Email Address = {1}";
                public const string BillDueDateChange = "Customer changed bill due date period\nPrevious Bill Due Date Period = {0}\nNew Bill Due Date Period = {1}";
                /// <summary>
                /// These two templates have no placeholders. string.Format returns them unchanged,
                /// and any extra arguments are ignored without an error.
                /// </summary>
                public const string EnrollPaperlessBilling = "Customer enrolled in paperless billing";
                public const string UnEnrollPaperlessBilling = "Customer unenrolled from paperless billing";
                /// <summary>
                /// The contact-us templates take the customer's email as {0} and the message as
                /// {1}. The spaces before each \n are part of the text, so every line except the
                /// last ends in a trailing space or two.
                /// </summary>
                public const string ContactUsFormWithBillingAndPaymentTopic = "Customer Email = {0} \nCustomer Submitted Contact us form. \nTopic = Billing and Payments  \nCustomer Message = {1}";
                public const string ContactUsFormWithMyAccountTopic = "Customer Email = {0} \nCustomer Submitted Contact us form. \nTopic = My Account  \nCustomer Message = {1}";
                public const string ContactUsFormWithOutagesTopic = "Customer Email = {0} \nCustomer Submitted Contact us form. \nTopic = Outages \nCustomer Message = {1}";
                public const string ContactUsFormWithProfileAndAlertsTopic = "Customer Email = {0} \nCustomer Submitted Contact us form. \nTopic = Profile and Alerts  \nCustomer Message = {1}";
                public const string ContactUsFormWithStartOrStopServiceTopic = "Customer Email = {0} \nCustomer Submitted Contact us form. \nTopic = Start or Stop Service  \nCustomer Message = {1}";
                /// <summary>
                /// The preference templates have a single {0} placed directly after "preferences",
                /// with no space or newline. The argument therefore has to bring its own leading
                /// separator, and passing string.Empty leaves the bare sentence.
                /// </summary>
                public const string UpdateOutageNotificationPreferences = "Customer updated their Outage notification preferences{0}";
                public const string UpdateAccontServiceNotificationPreferences = "Customer updated their Accounts & Services notification preferences{0}";
                public const string UpdatePromotionNotificaitonPreferences = "Customer updated their Promotions & Updates notification preferences{0}";
                public const string UpdateUsageAlertNotificationPreferences = "Customer updated their Billing Alert notification preferences{0}";
                public const string UpdateBillDueReminderNotificationPreferences = "Customer updated their Bill Due Reminder notification preferences{0}";
                public const string OtherTopic = "Customer Email = {0} \nCustomer Submitted Contact us form. \nTopic = Other \nCustomer Message = {1}";
            }
        }

        /// <summary>
        /// Outage is 0, Planned is 1 and PSPS is 2, and Unplanned is the same value as Outage.
        /// Enum.Parse accepts either name and yields 0 both times. A switch cannot list case Outage
        /// and case Unplanned together, because the compiler reports a duplicate case label.
        /// </summary>
        public enum OutageTypes
        {
            Outage,
            Planned,
            PSPS,
            // The unplanned outages are the Outage category; declared last so Outage keeps its name.
            Unplanned = Outage
        }

        /// <summary>
        /// Short uppercase codes for each preference category, matched one to one with the five
        /// preference-related Notes templates and ReasonIds. Comparisons with == are ordinal and
        /// case-sensitive, so lowercase input won't match.
        /// </summary>
        public static class PreferenceType
        {

			public const string Outage = "UOUTAGE";
			public const string AccountServices = "ACCTSERV";
            public const string Promotion = "PROMO";
            public const string UsageAlert = "USGALT";
            public const string BillDueReminder = "BILLING";

        }

        /// <summary>
        /// Delivery channel codes that pair with the PreferenceType codes above. One preference can
        /// be set per category and channel, giving up to five categories times four channels, that
        /// is 20 combinations.
        /// </summary>
        public static class PreferenceChannel
        {

            public const string Email = "EMAIL";
            public const string Sms = "SMS";
            public const string CallMe = "CALLME";
            public const string Push = "PUSH";
            
        }

        #endregion

        // TryNow minimum length for textboxes
        #region TryNow Minimum Length

        public const int AccountNumberLength = 12;
        /// <summary>
        /// MonthsBack is a count of months, 24 being two years. The other fields in this region are
        /// character counts for text entries.
        /// </summary>
        public const int MonthsBack = 24;
        /// <summary>
        /// A length of 10 fits a phone number of ten digits with no separators. That is consistent
        /// with PhoneNumberRegexPattern, which accepts digits only, and with the "Enter 10 digits"
        /// range message.
        /// </summary>
        public const int PhoneNumberLength = 10;
        public const int PhoneExtensionMaxLength = 10;
        /// <summary>
        /// A minimum of 0 leaves the extension optional by length. PhoneNumberExtensionRegexPattern
        /// also matches an empty string, and the maximum of 10 matches the "A maximum 10 digits are
        /// allowed" message.
        /// </summary>
        public const int PhoneExtenionMinLength = 0;
        /// <summary>
        /// The username limits of 6 and 50 are repeated in UserNameRegexPattern's {6,50}, in
        /// AtleastSixCharactersHelpString, UsernameLengthHelpString and the username range
        /// messages. Changing the numbers here leaves those texts and the pattern as they are.
        /// </summary>
        public const int UserNameMinimumLength = 6;
        public const int UserNameMaxLength = 50;
        /// <summary>
        /// The password limits of 8 and 64 are also spelled out in
        /// AtleastEightCharactersHelpString, AtMost64CharactersHelpString and
        /// PasswordRangeValidationErrorMessage, which state these numbers as text.
        /// </summary>
        public const int PasswordMinimumLength = 8;
        public const int PasswordMaxLength = 64;
        /// <summary>
        /// Security answer limits of 5 and 50 characters, which are the numbers stated in
        /// SelectedAnsweValidationErrorMessage.
        /// </summary>
        public const int AnswerMinimumLength = 5;
        public const int AnswerMaxLength = 50;
        /// <summary>
        /// ZipCodeMaxLength of 5 caps a basic ZIP code. The service-address pair below allows the
        /// longer dashed form.
        /// </summary>
        public const int ZipCodeMinimumLength = 1;
        public const int ZipCodeMaxLength = 5;

        // ServiceAddZipCodeMinimumLength and ServiceAddZipCodeMaxLength
        // we need to use 5 and 10 because the API does not accept
        // information entered without the dash separator when entering a longer zip code
        // such as in the format 99999-9999
        public const int ServiceAddZipCodeMinimumLength = 5;
        /// <summary>
        /// "99999" is 5 characters and "99999-9999" is 5 + 1 + 4 = 10. These bounds therefore admit
        /// both the basic form and the dashed extended form.
        /// </summary>
        public const int ServiceAddZipCodeMaxLength = 10;


        #endregion

        #region Minimum Length For Entry

        public const int SequenceOne = 1;
        public const int SequenceTwo = 2;
        public const int SequenceThree = 3;
        public const int SequenceFour = 4;

        #endregion

        // TryNow Help String
        #region TryNow Help String
        public const string UsernameLengthHelpString = "Username cannot be longer than 50 Characters";
        /// <summary>
        /// The listed special characters are the same set as the non-alphanumeric part of
        /// UserNameRegexPattern's character class: # % $ ^ &amp; @ ! _ . and -. The text ends with
        /// a space that is part of the string.
        /// </summary>
        public const string UsernameSpecialCharacterHelpString = "Special characters allowed are #%$^&@!_.- ";
        /// <summary>
        /// "6" here matches UserNameMinimumLength, and the "8" and "64" in the next two strings
        /// match PasswordMinimumLength and PasswordMaxLength. Only the numeric constants can be
        /// used in code checks, since these are plain text.
        /// </summary>
        public const string AtleastSixCharactersHelpString = "At least 6 characters are required";
        public const string AtleastEightCharactersHelpString = "Password must be at least 8 characters long.";
        public const string AtMost64CharactersHelpString = "Password must be at most 64 characters long.";
        public const string AtleastOneLetterHelpString = "At least one letter is required";
        public const string AtleastOneNumberHelpString = "At least one number is required";
        public const string BeginAndEndSpaceHelpString = "Cannot begin or end with whitespace";
        public const string OnlyAlphabetAndNumberHelpString = "Only Alphabet,Number and SpecialCharacter(_-) is allowed";

        #endregion

        #region User Provided Validation Messages
        /// <summary>
        /// The Constant Minimum Length of 1 character to inform the user that the associated entry is required
        /// </summary>
        public const int RequiredFieldMinimumLength = 1;

        /// <summary>
        /// The Constant Required message to inform the user that first name is required
        /// </summary>
        public const string FirstNameRequiredMessage = "First Name is required";

        /// <summary>
        /// The Constant Required message to inform the user that last name is required
        /// </summary>
        public const string LastNameRequiredMessage = "Last Name is required";

        /// <summary>
        /// The Constant Required message to inform the user that the relationship is required otherwise not allowed to add an authorized contact.
        /// </summary>
        public const string RelationshipRequiredMessage = "Relationship is required";
        public const string PhoneNumberExtensionValidationErrorMessage = "Extension must be a number";

        public const string PIResponseRequiredMessage = "A response is required for verification.";

        public const string MessageRequiredWhileContactUsForSubmit = "Please enter a message in the box.";

        /// <summary>
        /// The scheme is a prefix joined to a local path. Joining it with an absolute path that
        /// starts with "/" gives three slashes in a row, which is the normal form for a file URI
        /// with no host.
        /// </summary>
        public const string HTMLUrlScheme = "file://";

		public const string VerifyEmailRequiredMessage = "Registered email is required.";

        public const string VerifyEmailFormattingMessage = "Registered email format is incorrect.";

        public const string PersonalIdentifierValidationMsg = "Please check the format required for your answer.";
        public const string PersonalIdentifierRequiredMsg = "You must enter a Personal Identifier";

        #endregion

        #region Descriptions
        public const string CreateAccountDescriptionString = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Aenean euismod bibendum laoreet. Proin gravida dolor sit amet lacus accumsan et viverra justo commodo.";
        public const string ForgotPasswordDescriptionStringOne = "Please provide the following information and we will email you a temporary password. Lorem ipsum dolor sit amet, consectetur.";
        public const string ForgotUsernameDescriptionStringOne = "Please enter the email address associated with your account. Lorem ipsum dolor sit amet, consectetur adipiscing.";
        #endregion

        #region Regex Pattern
        public const string OnlyAlphabetAndNumberRegexPattern = @"^[a-zA-Z0-9_-]";
        /// <summary>
        /// This is a zero-width lookahead with no anchor, so Regex.IsMatch searches every position.
        /// It is true whenever any ASCII letter appears anywhere, for example "1234a" matches and
        /// "1234" does not.
        /// </summary>
        public const string AtleastOneLetterRegexPattern = @"(?=.*[a-zA-Z])";
        /// <summary>
        /// The lookahead sits at the start and scans the whole value for one digit, so "abc1"
        /// matches and "abcd" does not. In .NET, \d also matches non-ASCII Unicode digits unless
        /// RegexOptions.ECMAScript is used.
        /// </summary>
        public const string AtleastOneNumberRegexPattern = @"^(?=.*\d)";
        /// <summary>
        /// The Regex Pattern to represent the name as per bill requirement
        /// </summary>
        public const string NameAsPerBillRegexPattern = @"^\D+$";
        /// <summary>
        /// The Regex Pattern to represent the Account Number Requirment context specific to Exceptional scenario of "Unable to Fetch Username"
        /// </summary>
        public const string AccountNumberRegexPattern = @"^[0-9]+$";
        /// <summary>
        /// The lookahead (?=.{6,50}$) checks the total length before the character class is applied
        /// to the whole value. "abc" fails the length, "john.doe!" passes, and "john doe" fails
        /// because the space is not in the class.
        /// </summary>
        public const string UserNameRegexPattern = "^(?=.{6,50}$)([A-Za-z0-9#%$^&@!_.-]+)$";
        /// <summary>
        /// The two negative lookaheads reject a value made only of digits and a value made only of
        /// ASCII letters. "12345678" and "password" fail, while "pass1234" passes.
        /// </summary>
        public const string PasswordRegexPattern = @"(?!^[0-9]*$)(?!^[a-zA-Z]*$)^([a-zA-Z0-9!@#\\$%\\^&\\*\\(\\)_\\+\\=\\?:-]{8,50})$";
        /// <summary>
        /// The address has three parts: the local part, an @, then the domain, whose last dot is
        /// followed by 2 to 5 ASCII letters. The greedy domain group backtracks so that the final
        /// dot and letters form that last part. A one-letter or six-letter last label fails, and a
        /// plus sign anywhere fails because it is in neither class.
        /// </summary>
        public const string EmailRegexPattern = @"^([a-zA-Z0-9_\-\.]+)@([a-zA-Z0-9_\-\.]+)\.([a-zA-Z]{2,5})$"; 
        /// <summary>
        /// Any count of digits, at least one. The ten-digit length is held by PhoneNumberLength, so
        /// this pattern alone accepts "123".
        /// </summary>
        public const string PhoneNumberRegexPattern = @"^[0-9]+$";
        /// <summary>
        /// The * allows an empty value, and \s lets spaces sit between digits. "12 34" and "" both
        /// match, while "12a" does not.
        /// </summary>
        public const string PhoneNumberExtensionRegexPattern = @"^[\d\s]*$";
        /// <summary>
        /// Digits only, and the * lets an empty value match. A dashed value such as "99999-9999"
        /// does not match, because the dash is not a digit.
        /// </summary>
        public const string ZipCodeInvalidRegexPattern = @"^[0-9]*$";
        /// <summary>
        /// Letters and digits only, with the empty string matching because of the *. A value with a
        /// dash or a space fails.
        /// </summary>
        public const string ZipCodeAlphanumericInvalidRegexPattern = "^[A-Za-z0-9]*$";
        /// <summary>
        /// The same as the alphanumeric pattern above, plus the forward slash. "A1/B2" matches and
        /// "A1-B2" does not.
        /// </summary>
        public const string AlphaNumbricWithSlashCharRegexPattern = "^[A-Za-z0-9/]*$";

        public const string BeginWhiteSpacePattern = " ^[\\S]+";
        public const string EndWhitespacePattern = @"^[\S]+$";
		#endregion

		#region API Failure Error Message

		public const string APIHealthCheckMessage = "Please check your network connection!";
        public const string GenricServiceFailureMessage = "We're sorry, something went wrong. Please try again.";
        public const int AccountAlreadyExistsCode = 7501;
        public const string CreateAccountSuccessfulMessage = "Account created successfully";
        public const string CreateAccountFailureMessage = "Account creation failed. Please verify your data and try again";
        public const string SignInFailureMessage = "Sorry, the username and/or password you entered does not match our records. Please try again.";
        public const string SignInUserNameFailureMessage = "Unable to fetch username";
        public const string UpdateMailingAddressFailureMessage = "Unable to update mailing address.";
        public const int UserNameAlreadyExistsCode = 409;
        public const int ForgotUserPasswordCode = 204;
        public const string ForgotUsernameFailureMessage = "We were not able to recover your username. Please call Customer Service for assistance.";
        public const string ForgotPasswordFailureMessage = "We were not able to recover your password. Please call Customer Service for assistance.";
        public const string GetProfileFailureMessage = "Error while getting profile, please try later";
        public const string UsernameUpdateFailureMessage = "Sorry, the password you entered does not match our records. Please try again.";
        public const string UpdateUsernameSuccessfulMessage = "Your username has been updated";
		public const string UpdatePasswordMessage = "You've been logged out. Biometric and remember me have been turned off.";
		public const string UpdatePasswordinfoMessage = "Please sign in to continue. Enable biometric and remember me feature for faster access.";
        public const string UpdatePasswordSuccessMessage = "Password changed";
        public const string UpdateSecurityQuestionSuccessfulMessage = "Your selected Security Question has been updated";
        public const string UpdateSecurityQuestionFailureMessage = "Your Security Question update has failed";
        public const string UpdateUsernameFailureMessage = "Your username update failed. Please try again.";
        public const string UpdatePasswordFailureMessage = "Your password update failed. Please try again.";
        public const string UpdateEmailSuccessfulMessage = "Your email has been updated and must be validated before your next login. We have sent a link to your new email address.";
        public const string UpdateEmailFailureMessage = "Your email update failed. Please try again.";
        public const string UpdatePhoneNumbersSuccessfulMessage = "Your phone number has been updated";
        public const string UpdatePhoneNumbersFailureMessage = "Your phone number update failed. Please try again.";
        public const string OutageReportFailureMessage = "Verify Outage unsuccessful";
        public const string NotAbleToFetchAccountNumberFailureMessage = "We're having trouble retrieving your account number. Please try again later or call Customer Service for assistance.";
        /// <summary>
        /// AlertFailureTitle is a const ending in a period. AlertTitle further down is a
        /// replaceable static with the same words and no period. Only the static one changes when
        /// InitializeSitecoreContent runs.
        /// </summary>
        public const string AlertSuccessTitle = "Success!";
        public const string AlertFailureTitle = "We're sorry.";
        public const string UpdateMailingAddressFailedMessage = "Your mailing address update failed. Please try again.";
        public const string UpdateMailingAddressSuccessMessage = "Your mailing address has been updated";
        public const string InvalidMailingAddressMessage = "Your mailing address is invalid. Please try again.";
        public const string MailingAddressNotValidatedAlertMessage = "The address entered cannot be verified by USPS. Mail from DALSALIN may not be delivered as expected.";
        public const string AlertPositiveTitle = "Please Note";
        /// <summary>
        /// The six texts here and at the two StartServiceUpdate fields below each begin with the
        /// action that failed, such as "Updating your mailing address". Each one reads as an item
        /// after StartServiceUpdatesFailureMessagePrefix, and StartServiceUpdateFailureRetryMessage
        /// reads as a closing line after the list.
        /// </summary>
        public const string AddingContactCustomersFailureMessageWhileStartService = "Adding your authorized contact. Please contact Customer Service for assistance.";
        public const string UpdatingNotificationPreferencesFailureMessageWhileStartService = "Updating your notifications preferences. You can update these later through your account settings.";
        public const string UpdatingEbillEnrollementFailureMessageWhileStartService = "Enrolling you in Paperless Billing. You can try enrolling again through your account settings.";
        public const string MailingAddressUpdateFailureMesageWhileStartService = "Updating your mailing address. You can update your mailing address later through your account settings.";
        public const string StartServiceUpdatesFailureMessagePrefix = "We had trouble making the following changes to your new service: ";
        public const string StartServiceUpdateFailureRetryMessage = "Default settings for these items will be used for now.";
        public const string StartServiceUpdateEmailAddress = "Updating your email address. You can update your email address later through your account settings.";
        public const string StartServiceUpdatePhoneNumber = "Updating your phone number. You can update your phone number later through your account settings.";

        /// <summary>
        /// The Error Message to inform the user an invalid date was entered
        /// </summary>
        public const string InvalidDateErrorMessage = "Invalid date";
        public const string OutageNotificationSuccess = "You will receive your outage message shortly.";
        public const string OutageNotificationSuccessTitle = "Thank You!";
        public const string OutageNotificationSubscriptionThroughEmailsFailureMessage = "Subscription for email updates failed. Please try again later.";
        public const string OutageNotificationSubscriptionThroughPhoneNumberFailureMessage = "Subscription through phonenumber failed. Please try again later.";
        public const string AccountInfoDescriptionStringOne = "Change your password or update your email and/or phone number";
        public const string AccountMailerDescriptionStringOne = "If you are responsible for multiple accounts, you may have all correspondence sent to one alternative mailing address. Please enter the information for each account and the alternative mailing address.";

        /// <summary>
        /// This is an IANA time zone id, the form TimeZoneInfo.FindSystemTimeZoneById expects on
        /// Android and iOS. The zone covers both standard and daylight time, so converting through
        /// it gives daylight offsets in summer despite the field name.
        /// </summary>
        public const string PacificStandardTime = "America/Los_Angeles";
        public const string ToBeDeterminedText = "To Be Determined";
        public const string OutageReportDescription = "Please provide a phone number in case we need to reach you about this outage.";
        public const string OutageVerifyNearByAddressContent = "You've entered an address that is near a location in our records.";
        public const string OutagePhoneDescription = "You're reporting an outage at:";
        public const string OutageVerifyNearByAddressHeader = "Please select the closest address below:";
        public const string OutageNotification = "I would like to receive text notifications about this outage.";
        public const string ConfirmationOutageScreenTopContent = "We’ll send notifications for your outage at:";
        public const string ConfirmationOutageScreenBottomContent = "Thank you. The outage has been reported. Please check back for updates.";
        public const string TextNotificationValidationMessage = "Notification need to be accepted";
        public const string AddressSelectionChangeText = "AddressSelectionChange";
        /// <summary>
        /// h is the 12-hour hour without a leading zero and tt is the AM/PM designator, so the time
        /// part looks like "9:05 PM". The time comes before the date here, and TodayTimeFormat
        /// below is exactly that time part on its own.
        /// </summary>
        public const string FullDayFormat = "h:mm tt MMM dd, yyyy";
        public const string TodayTimeFormat = "h:mm tt";
        /// <summary>
        /// In .NET custom formats, "/" is the culture's date separator and ":" its time separator,
        /// not fixed characters. These formats write slashes only under a culture such as en-US or
        /// the invariant culture. M and d give no leading zero, and yy gives a two-digit year.
        /// </summary>
        public const string AccountHistoryDateFormat = "M/d/yy";
        /// <summary>
        /// Passing CultureInfo.GetCultureInfo of this name when formatting makes MMM, dddd and tt
        /// produce English month names, weekday names and AM/PM, whatever the device's own culture
        /// is.
        /// </summary>
        public const string CurrentCultureName = "en-US";
        /// <summary>
        /// The dashes here are literal characters and the fields run year, month, day with zero
        /// padding. Strings in this format sort in date order as plain text.
        /// </summary>
        public const string StatmentHistoryDateFormat = "yyyy-MM-dd";
        /// <summary>
        /// StartDateFormat and HomePageDueDateFormat are the same pattern: the month without a
        /// leading zero and the day padded to two digits. ChangeDateListFormat uses literal dashes
        /// in place of the culture separator.
        /// </summary>
        public const string StartDateFormat = "M/dd/yyyy";
        public const string ChangeDateListFormat = "M-dd-yyyy";
        /// <summary>
        /// dddd writes the full weekday name, for example "Monday" under en-US, followed by a
        /// zero-padded date. InstallmentDateFormat instead writes the weekday with an abbreviated
        /// month and day and no year.
        /// </summary>
        public const string PA_DueDateFormat = "dddd MM/dd/yyyy";
        public const string InstallmentDateFormat = "dddd, MMM dd";
        public const string HomePageDueDateFormat = "M/dd/yyyy";
        public const string HomePageDueDateNormalFormat = "MMM dd, yyyy";

        // Outage Map key names
        public const string MAP_CUSTOMER_HOUSE_OK = "";
        /// <summary>
        /// The customer-house labels and the outage labels below repeat the same four texts in
        /// pairs. They are separate constants, so editing one side of a pair does not change the
        /// other.
        /// </summary>
        public const string MAP_CUSTOMER_HOUSE_REPORTED = "Outage reported";
        public const string MAP_CUSTOMER_HOUSE_WAITING = "Waiting for repairs";
        public const string MAP_CUSTOMER_HOUSE_REPAIR = "Repair crew onsite";
        public const string MAP_CUSTOMER_HOUSE_CREW = "Crew assigned";

        public const string MAP_OUTAGE_WAITING = "Waiting for repairs";
        public const string MAP_OUTAGE_REPORTED = "Outage reported";
        public const string MAP_OUTAGE_REPAIR = "Repair crew onsite";
        public const string MAP_OUTAGE_CREW = "Crew assigned";

        /// <summary>
        /// Both thresholds are compared against the main display's reported size in pixels, not in
        /// device-independent units.
        /// </summary>
        private const int smallWightResolution = 828;
        private const int smallHeightResolution = 1792;

        /// <summary>
        /// The display is read on every get, so no value is cached and no platform check is made
        /// here. Both dimensions must be strictly greater than the thresholds: a display of exactly
        /// 828 by 1792 returns false, while 1170 by 2532 returns true.
        /// </summary>
        public static bool IsiOSHighResDevice
        {
            get
            {
                var mainDisplayInfo = Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo;
                double currentDeviceWidth = mainDisplayInfo.Width;
                double currentDeviceHeight = mainDisplayInfo.Height;

                return currentDeviceWidth > smallWightResolution && currentDeviceHeight > smallHeightResolution;
            }
        }

		#endregion

		#region Bounds
		// Bounds
		public static (double latMin, double latMax, double lonMin, double lonMax) WashingtonStateBounds => (
			latMin: 45.5,
			latMax: 49.1,
			lonMin: -124.8,
			lonMax: -116.9
		);

		// Washington State Fall back values
		public static (double latMin, double latMax, double lonMin, double lonMax) FallbackLocationBounds => (
			latMin: 47.75,
			latMax: 47.76,
			lonMin: -120.75,
			lonMax: -120.73
		);

		/// <summary>
		/// Determines if a location is within the specified bounds.
		/// </summary>
		/// <param name="latitude">The latitude to check.</param>
		/// <param name="longitude">The longitude to check.</param>
		/// <param name="bounds">The bounds to compare against.</param>
		/// <returns>True if the location is within the bounds, otherwise false.</returns>
		public static bool IsWithinBounds(double latitude, double longitude, (double latMin, double latMax, double lonMin, double lonMax) bounds)
        {
            // Both ranges are inclusive. For example, latitude 47.6 and longitude -122.3 lie
            // inside WashingtonStateBounds, because 45.5 ≤ 47.6 ≤ 49.1 and -124.8 ≤ -122.3 ≤
            // -116.9. Any NaN input returns false, because comparisons with NaN are false. The
            // fallback box spans 0.01 degrees of latitude and 0.02 of longitude and lies inside
            // the Washington box. Both bounds properties build a new tuple on every read.
            return latitude >= bounds.latMin && latitude <= bounds.latMax &&
                   longitude >= bounds.lonMin && longitude <= bounds.lonMax;
        }
		#endregion

		#region ManageMyPresmises

		public const string CancelStartServiceHeader = "Cancel Service Request";

        public const string CancelAddressString = "You are choosing to cancel your service address the following location:";

        public const string CancelMessage = "Are you sure you would like to continue?";

        public const string RequestCancelHeader = "Request Cancelled";

        public const string ChangedDateHeader = "Date Changed!";

        public const string ServiceAddressCancelString = "You are choosing to cancel your request to start service at:";

        public const string CancelMoveInSuccessMessage = "Your start service date has been successfully cancelled.";

        /// <summary>
        /// This is a const, so the $ and braces are plain text, not string interpolation.
        /// String.Replace("{reconnectFee}", "25.00") yields "$25.00" in the sentence. string.Format
        /// would throw FormatException on the named placeholder.
        /// </summary>
        public const string ReconnectionFee = "Electric service at this location has been disconnected. A ${reconnectFee} fee for reconnection will be added to your first invoice.";

        /// <summary>
        /// static readonly is read at run time, unlike a const, which is copied into callers when
        /// compiled. StartServicePriorMoveinMessage takes this number as its {0}, so Format with 7
        /// yields "within 7 days".
        /// </summary>
        public static readonly int StartServicePriorMoveinDaysToCheck = 7;

        public const string StartDateChangeHeader = "Service Start Date";

        public const string StartDateMessage = "You are requesting to change your service start date.Please select your new service start date below.";

        public const string CurrentStartDateString = "Current Start Service Date:";

        public const string ChangeMoveInDateSuccessMessage = "Your start service date has successfully changed to";

        public const string StartServicePriorMoveinMessage = "A request to start service within {0} days of the date you selected has been requested for this address. If you feel this is an error, please email customercare@utility.example. You will now be redirected to the homepage.";

        /// <summary>
        /// IfFraudMessage and UnableToProcessRequestMessage hold identical text. They change
        /// independently if one is edited.
        /// </summary>
        public const string IfFraudMessage = "We're unable to complete your request. Please call Customer Service at 1-800-555-0100.";

        public const string IfFraudTitle = "We're Sorry";

        public const string UnableToProcessRequestMessage = "We're unable to complete your request. Please call Customer Service at 1-800-555-0100.";

        #endregion ManageMyPresmises

        #region UpdateAccountServicesInformation

        public const string AddressNotFoundMsg = "Not finding the address you're looking for? Please check your entry and try again or call Customer Service at 1-800-555-0100";

        public const string AlreadyEnrolledWithAnotherEBill = "You are already enrolled in another paperless billing program through your bank. To sign up for DALSALIN’s paperless billing, you’ll need to un-enroll from your current program.";

        /// <summary>
        /// Lowercase phone type codes, separate from the capitalized display labels in the Phone
        /// Number Type Cell region. A comparison with == is case-sensitive, so "Cell" won't equal
        /// PHONE_CELL_TYPE.
        /// </summary>
        public const string PHONE_CELL_TYPE = "cell";
        public const string PHONE_HOME_TYPE = "home";
        public const string PHONE_WORK_TYPE = "work";
        public const string NotificationUnsubscribedUsageAlerts = "You have been unenrolled from bill notifications";
        public const string NotificationDefaultUsageAlertIneligibilityMessage = "These notifications are not available for this account.";

        #endregion UpdateAccountServicesInformation


        #region API Service Configuration file        

        /// <summary>
        /// Service configuration file
        /// this file is used to store all the service endpoints and urls, know that everything gets sent or publsihed.
        /// </summary>
        public const string SVC_CONFIG_FILE = "DALSALIN.MAUIConfig.SvcConfig.dev.json";

        #endregion

        public const string BillNotAvailableException = "Bill not available yet.";
        /// <summary>
        /// This field holds a message name rather than display text. A sender and a subscriber that
        /// both use this constant are guaranteed to agree, since MessagingCenter-style delivery
        /// matches names exactly.
        /// </summary>
        public const string CreateAccountPhoneNumbersUpdatedMessagingCenterMessage = "CreateAccountPhoneNumbersUpdated";

        // Start Move Stop

        #region Start Move Stop

        public const string SMSSubtitle = "Please select one of the options below.";

        public const string StartServiceSubPara = "I'm new to the area or adding another property to my existing DALSALIN account";
        public const string MoveServiceSubPara = "I'm a DALSALIN customer moving to a new location within the service area";
        public const string StopServiceSubPara = "I want to discontinue service at my address";

        public const string StartServiceTitle = "Start Service";
        public const string StopServiceTitle = "Stop Service";
        public const string MoveServiceTitle = "Move Service";
        public const string ManagePremisesTitle = "Manage My Services";

        public const string ManagePresmisesParaTitle = "If you've already submitted a start service request, you can change or cancel it here without signing into your DALSALIN online account";
        public const string ResumeSavedApplicationTitle = "Resume Saved Application";

        #endregion

        // Move Resources
        #region Move Resources

        public const string MoveServiceSubtitle = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Aenean euismod bibendum laoreet. Proin gravida dolor sit amet lacus accumsan et viverra justo commodo.";

        public const string MoveServiceSubtitlePara = "To start, please select one of the options below:";

        /// <summary>
        /// The three navigation titles pair by number with the three sub-titles below. Each title
        /// and its sub-title describe the same option, and the spaces at the start are part of the
        /// text.
        /// </summary>
        public const string MoveServiceNavigationTitle1 = " I have a DALSALIN online account";
        public const string MoveServiceNavigationTitle2 = " I have my account number";
        public const string MoveServiceNavigationTitle3 = " I don't have either";

        public const string MoveServiceSubNavigationTitle1 = " I have a DALSALIN username and password.";
        /// <summary>
        /// The "12-digit" wording matches AccountNumberLength, so the text and the constant have to
        /// move together.
        /// </summary>
        public const string MoveServiceSubNavigationTitle2 = " Your 12-digit account number can be found on the top of your DALSALIN bill.";
        public const string MoveServiceSubNavigationTitle3 = " I don't have a DALSALIN online account or my account information at this time.";

        #endregion

        // Stop Resources
        #region Stop Resources

        public const string StopServiceSubtitle = "To complete this request, you'll be asked to:";

        public const string StopServicePara = "To stop service, please select one of the options below: ";

        public const string StopServiceSubtitle2 = "Sign in";
        public const string StopServiceSubtitle3 = "Or provide your account number or your service address and phone number, along with the identifying information you provided when you started service.";

        #endregion

        public const string Mailingaddressnavigationcontent = "The primary mailing address for your past account(s) is reflected below. If it needs to be updated or if you would like to use a different mailing address specifically for this account, please let us know.";

        // Send Feedback Form Constants
        public const string cuFormSubject = "Notification From DALSALIN Mobile, ID:";
        public const string cuFormAccNumberTitle = "Account Number";
        public const string cuFormCustomerFeedback = "Customer Feedback: ";
        public const string cuFormTopic = "Topic";
        public const string cuFormSubTopic = "Sub Topic";
        public const string cuFormFirstNameTitle = "First Name";
        public const string cuFormInitalTitle = "Initials";
        public const string cuFormLastNameTitle = "Last Name";
        public const string cuFormPhoneNumberTitle = "Phone Number";
        public const string cuFormPhoneNumberTypeTitle = "Phone Type";
        public const string cuFormEmailTitle = "Email";
        public const string cuFormAddress1Title = "Address1";
        public const string cuFormAddress2Title = "Address2";
        public const string cuFormMailingAddress1Title = "Mailing Address1";
        public const string cuFormMailingAddress2Title = "Mailing Address2";
        public const string cuFormMailingZipTitle = "Mailing Zip";
        public const string cuFormZipTitle = "Zip";
        public const string cuFormCityTitle = "City";
        public const string cuFormPersonNameTitle = "Person Name";
        public const string cuFormPersonPhoneTitle = "Contact Phone";
        public const string cuFormPersonPhoneType = "Contact Phone Type";
        public const string cuFormMessageTextTitle = "Message";
        public const string cuFormPaymentTitle = "Payment";
        public const string cuFormPaymentTypeTitle = "Payment Type";
        public const string cuFormPaymentDateTitle = "Payment Date";
        public const string contactFormType = "CCC";
        //for _personally_dev and devint
        public const string cuFormNotificationEmailAddress_DEV_QA = "devcare@utility.example";
        /// <summary>
        /// The DEV_QA and PROD addresses are a pair, and this class doesn't pick between them. The
        /// choice is made wherever a caller reads one field or the other.
        /// </summary>
        public const string cuFormNotificationEmailAddress_PROD = "customercare@utility.example";
        public const string cuFormMessageChannel = "email";



        // Resource Download View
        public const string LOCAL_SITECORE_CONTENT = "DALSALIN.MAUI.SitecoreContent.SitecoreBackupContent.json";

        #region Payment Arrangement Excpetional Scenarios

        /// <summary>
        /// Built once when the Constants type is first used. Each AppResources value is read at
        /// that moment, so its text reflects the culture current then, and a later culture change
        /// does not update these entries. The keys are strings, so a numeric code must be turned to
        /// text first. "121" and "901" map to the same resource, and an unknown code throws
        /// KeyNotFoundException with the indexer, while TryGetValue returns false.
        /// </summary>
        public static Dictionary<string, string> PaymentArrangementEligiblityCodes = new Dictionary<string, string>
        {
            { "106", AppResources.PaymentArrangementEligiblityStatusNotValid },
            { "108", AppResources.PaymentArrangementEligiblityActiveArrangement },
            { "110", AppResources.PaymentArrangementEligiblityClosedMoreThan3 },
            { "115", AppResources.PaymentArrangementEligiblityActiveDunning },
            { "116", AppResources.PaymentArrangementEligiblityAutopayActive },
            { "117", AppResources.PaymentArrangementEligiblityActiveFraud },
            { "118", AppResources.PaymentArrangementEligiblityBalanceLessThan1 },
            { "119", AppResources.PaymentArrangementEligiblityReturnedMessage },
            { "121", AppResources.PaymentArrangementEligiblityNoMatchingAccounts },
            { "122", AppResources.PaymentArrangementEligiblityCancelFailed },
            { "123", AppResources.PaymentArrangementEligiblityCreateFailed },
            { "900", AppResources.PaymentArrangementEligiblitySyncNotPerformed },
            { "901", AppResources.PaymentArrangementEligiblityNoMatchingAccounts },
            { "902", AppResources.PaymentArrangementEligiblitySyncError }
        };



        #endregion Payment Arrangement Excpetional Scenarios

        #region System Specific or Hard Coded Messages in the App

        /// <summary>
        /// These messages are static fields rather than consts so that InitializeSitecoreContent
        /// can overwrite them at run time. A const would be fixed in each caller when it is
        /// compiled. The strings below start with built-in defaults.
        /// </summary>
        public static string NameAsPerBillRequiredMessage = "The name on the account is required";
        public static string AccountNumberRequiredMessage = "The 12-digit account number is required";
        public static string UserNameRequiredMessage = "You must enter a username";
        public static string PasswordRequiredMessage = "You must enter a password";
        public static string ConfirmPasswordRequiredMessage = "Please confirm your password";
        public static string EmailRequiredMessage = "Email is formatted incorrectly";
        public static string ConfirmEmailRequiredMessage = "Please confirm your email";
        public static string PhoneNumberRequiredMessage = "You must include a phone number";
        public static string PhoneTypeRequiredMessage = "Please select a phone number type";
        public static string AddressRequiredMessage = "Address is required";
        public static string CityRequiredMessage = "City is required";
        public static string StateRequiredMessage = "State is required";
        public static string CountryRequiredMessage = "Country is required";
        public static string ZipCodeRequiredMessage = "ZIP code is required";
        public static string ZipCodeInvalidMessage = "ZIP code contains invalid characters";
        public static string ZipCodeLengthErrorMessage = "Please enter a 5 digit ZIP code";
        public static string ServiceAddZipCodeLengthErrorMessage = "ZIP code should be between 5 to 10 digits";
        public static string PhoneNumberExtensionRequiredMessage = "Work extension is required";
        public static string UserNameMinimumLengthValidationErrorMessage = "Your username must include at least 6 characters";
        public static string UserNameRangeValidationErrorMessage = "Username should between 6 to 50 characters";
        public static string PasswordRangeValidationErrorMessage = "Password should between 8 and 64 characters long.";
        public static string SelectedAnsweValidationErrorMessage = "Answers must be at least 5 characters long, and no more than 50 characters";
        public static string ConfirmPasswordValidationErrorMessage = "Must match new password";
        public static string ConfirmEmailValidationErrorMessage = "The emails you entered don't match. Please try again.";
        public static string ConfirmSecurityQuestionOneValidationErrorMessage = "The same security question may not be used more than once.";
        public static string NameAsPerBillValidationErrorMessage = "Numbers are not allowed in the name field";
        public static string AccountNumberValidationErrorMessage = "Account number must be 12 digits";
        public static string UserNameValidationErrorMessage = "Username is invalid";
        public static string PasswordValidationErrorMessage = "Password is invalid";
        public static string EmailValidationErrorMessage = "Email is formatted incorrectly";
        public static string EmailValidationMatchingErrorMessage = "Confirm email is not matching";
        public static string SubscribeNotificationEmailErrorMsg = "Please specify a valid email address";
        public static string PhoneNumberValidationErrorMessage = "Phone number is invalid";
        public static string SubscribeNotificationPhoneNumErrorMsg = "Please specify a valid phone number";
        public static string PhoneNumberRangeValidationErrorMessage = "Enter 10 digits";
        public static string PhoneNumberExtensionRangeValidationErrorMessage = "A maximum 10 digits are allowed";
        public static string SecurityQuestionValidationMessage = "Please select a security question";
        public static string SecurityQuestionAnswerRequiredValidationMessage = "Please enter your answer";
        public static string AccountAlreadyExistsContent = "Please return to the home page to sign in or recover your username/password.";
        public static string UserNameAlreadyExistsContent = "We're sorry. That username isn't available. Please try another one.";
        public static string CannotFindAccountContent = "We don’t recognize the name and/or account number you entered.  Please try again.";

        /// <summary>
        /// AlertTitleRCD is not assigned by InitializeSitecoreContent, so it keeps this text while
        /// AlertTitle below may be replaced.
        /// </summary>
        public static string AlertTitleRCD = "Please Note";

        public static string AlertTitle = "We're sorry";
        public static string UserAlert = "Your Account Already Exists";
        public static string DefaultTextForAlertButton = "Ok";

        /// <summary>
        /// This message and the "Go" and "Cancel" button texts after it are all replaced by
        /// InitializeSitecoreContent when the content item is present.
        /// </summary>
        public static string MoreThanFiveContractAccountsMessage = "We’re sorry, our app is unable to accommodate customers with more than 5 service accounts. Please visit utility.example to access your accounts.";
        public static string VisitDALSALINWebSiteButtonText = "Go";
        public static string CancelButtonText = "Cancel";

        public static string UserHasOnlyDAAccountsMessage = "We apologize for the inconvenience. The DALSALIN Mobile app does not currently support delegate account access. Please visit utility.example to manage delegate accounts. Thank you for your understanding.";

        /// <summary>
        /// SigninErrorMessage is not assigned by InitializeSitecoreContent. SignInFailureMessage in
        /// the API failure region is a separate const with different wording.
        /// </summary>
        public static string SigninErrorMessage = "The username or password you entered is incorrect. Please try again.";

        /// <summary>
        /// The accounts call's notification that the customer has too many accounts for the app.
        /// </summary>
        public const string ServiceNotificationOptimizeMsgFromServer = "Optimize";

        /// <summary>
        /// The landing page's key in the navigation service.
        /// </summary>
        public const string LandingPage = "LandingPage";
        #endregion

        #region remote configuration 
        /// <summary>
        /// Maps numeric page ids to page key names. The ids are not contiguous, so a missing id
        /// throws KeyNotFoundException with the indexer. Several ids share one page: 1007 and 2108
        /// both give SignInPage, 1014 and 2310 give StartServiceMailingAddressPage, and 2303/2304
        /// and 2308/2309 likewise. The map therefore can't be inverted to a unique id.
        /// </summary>
        public static Dictionary<int, string> PageKeyIDs = new Dictionary<int, string>()
        {
            { 1000, "StartMoveStopLandingPage" },
            { 1001, "ManageMyPremisesPage" },
            { 1003, "StartServiceLandingPage" },
            { 1007, "SignInPage" },
            { 1014, "StartServiceMailingAddressPage" },
            { 2101, "TenantOwnerPage" },
            { 2108, "SignInPage" },
            { 2114, "ResidentialOrBusinessWebOnlyPage" },
            { 2201, "StartServiceServiceAddressPage" },
            { 2202, "LeasedServicesInstallationPage" },
            { 2210, "StartDateChangePage" },
            { 2211, "ChangeStartDateConfirmationPage" },
            { 2212, "CancelStartServicePage" },
            { 2213, "CanelStartServiceConfirmationPage" },
            { 2302, "StartServiceLeasedServicesCustomerInformationPage" },
            { 2303, "StartServiceCreatePersonalIdentifierPage" },
            { 2304, "StartServiceCreatePersonalIdentifierPage" },
            { 2308, "StartServiceStartDateRenewablePage" },
            { 2309, "StartServiceStartDateRenewablePage" },
            { 2310, "StartServiceMailingAddressPage" },
            { 2311, "StartServiceMailingServiceNavigationPage" },
            { 2402, "StartServiceAccountAdditionsPage" },
            { 2403, "StartServiceSummaryPage" },
            { 2404, "StartServiceConfirmationPage" },
        };
        /// <summary>
        /// It only overwrites static fields, so calling it again with newer content replaces the
        /// texts again. Strings already read into labels or bindings before the call keep their old
        /// values, because each string is immutable and the field now points at a new one.
        /// </summary>
        public static void InitializeSitecoreContent(SiteCoreRepositoryModel content)
        {
            // content is dereferenced without a check, so it must not be null. When only
            // MobileErrorMessagesItem is null, the method returns with every message left as it
            // was.
            if (content.MobileErrorMessagesItem != null)
            {
                // Each value is copied as is, with no null or empty check, so a missing text in
                // the content model replaces the default with that value. StateRequiredMessage,
                // CountryRequiredMessage, ServiceAddZipCodeLengthErrorMessage,
                // PhoneNumberExtensionRangeValidationErrorMessage,
                // EmailValidationMatchingErrorMessage, both SubscribeNotification messages,
                // CannotFindAccountContent, AlertTitleRCD, UserHasOnlyDAAccountsMessage and
                // SigninErrorMessage are not assigned here.
                AlertTitle = content.MobileErrorMessagesItem.AlertTitle;
                UserAlert = content.MobileErrorMessagesItem.UserAlert;
                DefaultTextForAlertButton = content.MobileErrorMessagesItem.DefaultTextForAlertButton;
                MoreThanFiveContractAccountsMessage = content.MobileErrorMessagesItem.MoreThanFiveContractAccountsMessage;
                VisitDALSALINWebSiteButtonText = content.MobileErrorMessagesItem.VisitDALSALINWebSiteButtonText;
                CancelButtonText = content.MobileErrorMessagesItem.CancelButtonText;
                NameAsPerBillRequiredMessage = content.MobileErrorMessagesItem.NameAsPerBillRequiredMessage;
                AccountNumberRequiredMessage = content.MobileErrorMessagesItem.AccountNumberRequiredMessage;
                UserNameRequiredMessage = content.MobileErrorMessagesItem.UserNameRequiredMessage;
                PasswordRequiredMessage = content.MobileErrorMessagesItem.PasswordRequiredMessage;
                ConfirmPasswordRequiredMessage = content.MobileErrorMessagesItem.ConfirmPasswordRequiredMessage;
                EmailRequiredMessage = content.MobileErrorMessagesItem.EmailRequiredMessage;
                ConfirmEmailRequiredMessage = content.MobileErrorMessagesItem.ConfirmEmailRequiredMessage;
                PhoneNumberRequiredMessage = content.MobileErrorMessagesItem.PhoneNumberRequiredMessage;
                PhoneTypeRequiredMessage = content.MobileErrorMessagesItem.PhoneTypeRequiredMessage;
                AddressRequiredMessage = content.MobileErrorMessagesItem.AddressRequiredMessage;
                CityRequiredMessage = content.MobileErrorMessagesItem.CityRequiredMessage;
                ZipCodeRequiredMessage = content.MobileErrorMessagesItem.ZipCodeRequiredMessage;
                ZipCodeInvalidMessage = content.MobileErrorMessagesItem.ZipCodeInvalidMessage;
                ZipCodeLengthErrorMessage = content.MobileErrorMessagesItem.ZipCodeLengthErrorMessage;
                PhoneNumberExtensionRequiredMessage = content.MobileErrorMessagesItem.PhoneNumberExtensionRequiredMessage;
                UserNameMinimumLengthValidationErrorMessage = content.MobileErrorMessagesItem.UserNameMinimumLengthValidationErrorMessage;
                PasswordRangeValidationErrorMessage = content.MobileErrorMessagesItem.PasswordRangeValidationErrorMessage;
                ConfirmPasswordValidationErrorMessage = content.MobileErrorMessagesItem.ConfirmPasswordValidationErrorMessage;
                ConfirmEmailValidationErrorMessage = content.MobileErrorMessagesItem.ConfirmEmailValidationErrorMessage;
                NameAsPerBillValidationErrorMessage = content.MobileErrorMessagesItem.NameAsPerBillValidationErrorMessage; ;
                AccountNumberValidationErrorMessage = content.MobileErrorMessagesItem.AccountNumberValidationErrorMessage;
                UserNameValidationErrorMessage = content.MobileErrorMessagesItem.UserNameValidationErrorMessage;
                PasswordValidationErrorMessage = content.MobileErrorMessagesItem.PasswordValidationErrorMessage;
                EmailValidationErrorMessage = content.MobileErrorMessagesItem.EmailValidationErrorMessage;
                PhoneNumberValidationErrorMessage = content.MobileErrorMessagesItem.PhoneNumberValidationErrorMessage;
                PhoneNumberRangeValidationErrorMessage = content.MobileErrorMessagesItem.PhoneNumberRangeValidationErrorMessage;
                SecurityQuestionValidationMessage = content.MobileErrorMessagesItem.SecurityQuestionValidationMessage;
                SecurityQuestionAnswerRequiredValidationMessage = content.MobileErrorMessagesItem.SecurityQuestionAnswerRequiredValidationMessage;
                AccountAlreadyExistsContent = content.MobileErrorMessagesItem.AccountAlreadyExistsContent;
                UserNameAlreadyExistsContent = content.MobileErrorMessagesItem.UserNameAlreadyExistsContent;
                UserNameRangeValidationErrorMessage = content.MobileErrorMessagesItem.UserNameRangeValidationErrorMessage;
                SelectedAnsweValidationErrorMessage = content.MobileErrorMessagesItem.SelectedAnsweValidationErrorMessage;
                ConfirmSecurityQuestionOneValidationErrorMessage = content.MobileErrorMessagesItem.ConfirmSecurityQuestionOneValidationErrorMessage;
            }

        }

        #endregion

        #region Contact Us

        /// <summary>
        /// readonly fixes only the list reference. Add, Remove or an index assignment still changes
        /// the shared list for every reader. The entries are held in display order.
        /// </summary>
        public static readonly List<string> PersonalIdentifierType = new List<string>
        {
            "Last four of Social Security number",
            "Date of birth (MM/DD/YYYY)",
            "Passport number",
            "Driver's license number",
            "Military ID number",
        };

        /// <summary>
        /// The amounts are text for display, not parsed numbers. They rise in steps of $4.50 up to
        /// $13.50, and the last entry is $22.50.
        /// </summary>
        public static readonly List<string> PurchaseAmountCarbonBalance = new List<string>
        {
            "$4.50 (minimum)",
            "$9.00 (800 lbs offset)",
            "$13.50 (1200 lbs offset)",
            "$22.50 (1600 lbs offset)",
        };

        /// <summary>
        /// Each RNG block is $5 and 2.7 therms, so three blocks are $15 and 8.1 therms, as the last
        /// entry states.
        /// </summary>
        public static readonly List<string> PurchaseAmountNaturalGas = new List<string>
        {
            "$5 (1 RNG block = 2.7 therms)",
            "$10 (2 RNG blocks = 5.4 therms)",
            "$15 (3 RNG blocks = 8.1 therms)",
        };

        /// <summary>
        /// Index 0 is a plan name with no dollar amount, while every later entry pairs a monthly
        /// price with a kWh figure. Code that parses prices from these strings has to skip the
        /// first entry.
        /// </summary>
        public static readonly List<string> PurchaseAmountGreenPower = new List<string>
        {
            "100% Green Power",
            "$4/mo (400 kWH)",
            "$6/mo (600 kWH)",
            "$8/mo (800kWH)",
            "$10/mo (1000kWH)",
            "$12/mo (1200 kWH)",
            "$14/mo (1400 kWH)",
            "$16/mo (1600 kWH)",
            "$18/mo (1800 kWH)",
            "$20/mo (2000 kWH)",
        };

        /// <summary>
        /// Two solar options where each $5 per month equals 150 kWh, so $10 is 300 kWh.
        /// </summary>
        public static readonly List<string> PurchaseAmountSolarPower = new List<string>
        {
            "$5/mo (150 kWH)",
            "$10/mo (300 kWH)"
        };

        /// <summary>
        /// readonly fixes the array reference only. Its five elements can still be reassigned by
        /// index, although the length cannot change.
        /// </summary>
        public static readonly string[] CondFieldPaymentTypes = 
        {
                "MoneyPak/Green Dot",
                "Electronic Check",
                "Debit Card",
            "Credit Card",
            "Other",
        };

        #endregion Contact Us

        #region Billing Alerts
        /// <summary>
        /// The ${min} and ${max} markers are literal text in a const, not interpolation. Replacing
        /// "{min}" with "10" and "{max}" with "500" yields "$10" and "$500", while string.Format
        /// would throw FormatException on these named braces.
        /// </summary>
        public const string BillingAlertsAmountValidationMessage = "Please enter an amount between ${min} and ${max}";

        /// <summary>
        /// Filled the same way by replacing "{recommendedVal}". A value of "84.20" gives "$84.20."
        /// with the sentence's own period after it.
        /// </summary>
        public const string BillingAlertsSuggestedThresholdMessage = "Based on an average of your past bills, we recommend a value of ${recommendedVal}.";

        #endregion Billing Alerts
    }
}
