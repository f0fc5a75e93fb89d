/*
 * Content model holding alert text and per-field validation message strings on top of
 * SiteCoreBaseItem. No JSON attributes appear, so under default serializer rules each property is
 * filled from a key with the same name as the property. Each name must therefore match the content
 * key exactly as written here, and renaming a property would leave it empty.
 */
namespace DALSALIN.MAUI.Models.Sitecore
{
    public class MobileErrorMessagesItem : SiteCoreBaseItem
    {
        public string AlertTitle { get; set; }

        public string UserAlert { get; set; }

        public string DefaultTextForAlertButton { get; set; }

        /// <summary>
        /// Message text only; the limit the name mentions is not enforced anywhere in this class.
        /// </summary>
        public string MoreThanFiveContractAccountsMessage { get; set; }

        public string VisitDALSALINWebSiteButtonText { get; set; }

        public string CancelButtonText { get; set; }

        public string NameAsPerBillRequiredMessage { get; set; }

        public string AccountNumberRequiredMessage { get; set; }

        public string UserNameRequiredMessage { get; set; }

        public string PasswordRequiredMessage { get; set; }

        public string ConfirmPasswordRequiredMessage { get; set; }

        public string EmailRequiredMessage { get; set; }

        public string ConfirmEmailRequiredMessage { get; set; }

        public string PhoneNumberRequiredMessage { get; set; }

        public string PhoneTypeRequiredMessage { get; set; }

        public string AddressRequiredMessage { get; set; }

        public string CityRequiredMessage { get; set; }

        public string ZipCodeRequiredMessage { get; set; }

        /// <summary>
        /// The invalid and length zip messages are separate strings, so the caller picks which one
        /// to show.
        /// </summary>
        public string ZipCodeInvalidMessage { get; set; }

        public string ZipCodeLengthErrorMessage { get; set; }

        public string PhoneNumberExtensionRequiredMessage { get; set; }

        /// <summary>
        /// Minimum-length and range messages hold no numbers here; any limits live in the
        /// validation code that displays them.
        /// </summary>
        public string UserNameMinimumLengthValidationErrorMessage { get; set; }

        public string PasswordRangeValidationErrorMessage { get; set; }

        public string ConfirmPasswordValidationErrorMessage { get; set; }

        public string ConfirmEmailValidationErrorMessage { get; set; }

        public string NameAsPerBillValidationErrorMessage { get; set; }

        public string AccountNumberValidationErrorMessage { get; set; }

        public string UserNameValidationErrorMessage { get; set; }

        public string PasswordValidationErrorMessage { get; set; }

        public string EmailValidationErrorMessage { get; set; }

        public string PhoneNumberValidationErrorMessage { get; set; }

        public string PhoneNumberRangeValidationErrorMessage { get; set; }

        public string SecurityQuestionValidationMessage { get; set; }

        public string SecurityQuestionAnswerRequiredValidationMessage { get; set; }

        public string AccountAlreadyExistsContent { get; set; }

        public string UserNameAlreadyExistsContent { get; set; }

        public string UserNameRangeValidationErrorMessage { get; set; }

        /// <summary>
        /// The name must stay exactly as written to keep binding to its content key.
        /// </summary>
        public string SelectedAnsweValidationErrorMessage { get; set; }

        public string ConfirmSecurityQuestionOneValidationErrorMessage { get; set; }
    }
}
