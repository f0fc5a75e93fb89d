/*
 * Contract for shared helpers: adding validation rules to ValidatableObject fields, JSON
 * serialization, building transaction IDs, local statement PDF storage, formatting names, phones,
 * addresses and amounts, network checks and sign-out.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Validations;

namespace DALSALIN.MAUI.Interfaces
{
    public interface IHelper
    {
        void AddTextMatchRule(ValidatableObject<string> fieldToBeValidated, string validationMessage, string text2Match);

        void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage);

        void AddRegexPatternMatchRule(ValidatableObject<string> fieldToBeValidated, string validationMessage, string regexPatternToBeMatched);

        /// <summary>
        /// Length bounds are given as minimumLength and maximumLength; the WithTrim variant is a
        /// separate rule with the same bounds.
        /// </summary>
        void AddRangeValidationRule<T>(ValidatableObject<T> fieldTobeValidated, int minimumLength, int maximumLength, string validationMessage);
        void AddRangeValidationWithTrimRule<T>(ValidatableObject<T> fieldTobeValidated, int minimumLength, int maximumLength, string validationMessage);
        void AddFormattedPhoneNumberValidationRule<T>(ValidatableObject<T> fieldTobeValidated, int length, string validationMessage);
        string SearilizeData(object tobeSearilizedObject);

        T Desearilize<T>(string tobeDesearilizedJson);

        /// <summary>
        /// The transaction ID is built from the session ID plus the OS and app version strings.
        /// </summary>
        string GenerateTransactionID(string sessionId, string appOs, string appVersion);

        string GetOSType();

        Task OpenUrlAsync(string url);

        /// <summary>
        /// The directory name from this method is what the existence check and GetPDFFullPath take,
        /// so it is computed first.
        /// </summary>
        string GenerateStatementTokenDirectoryName(BillViewType billViewType, string statementToken);

        bool IsStatmementExistsInLocal(string statmentTokenDirectoryName);

        string GetPDFFullPath(string statmentTokenDirectoryName);

        void DeleteAllStatements();

        /// <summary>
        /// Returns a bool result; the phone type is passed as a plain string, not the PhoneType
        /// enum.
        /// </summary>
        Task<bool> UpdateCreateAccountPhoneNumber(string phoneNumber, string phonetype, string authToken);

        string GetFormattedFullName(string unformattedFullName);

        string ToFirstLetterToUpperCase(string stringToBeFormatted);

        string GetTodayDate();

        Task SetGpsPosition();

        string GetBPId(string jwtToken);

        string GetFormattedAddrress(AddressInfo addressInfo);

        /// <summary>
        /// The two-argument overload also names the page to go to after signing out.
        /// </summary>
        Task PerformSignoutAsync(string currentPageKey);
        Task PerformSignoutAsync(string currentPageKey, string destinationPageKey);

        string GetFormattedWarmFundAmount(double warmFundAmount);

        string FormatURlWithHttps(string unformattedUrl);

        string GetFormattedPhoneNumber(string phoneNumber);

        string GetDueStatusString(DateTime dateTime, double payAmount, bool isAccountClosed);

        string GetBalanceTitleString(double payAmount);

        string HTMLConvert(List<ContactUsHTML> contactUsHTML);

        /// <summary>
        /// HasNetworkAccess gives a yes or no, while GetNetworkAccessStatus returns the status as
        /// text.
        /// </summary>
        bool HasNetworkAccess();

        string GetNetworkAccessStatus();
    }
}
