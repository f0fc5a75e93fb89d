/*
 * Collects app-wide utilities behind IHelper: adding rules to ValidatableObject fields, Newtonsoft
 * JSON conversion, a SHA-256 transaction ID, and text formatting for names, phone numbers,
 * addresses, amounts and due-status labels. It also covers local statement PDF lookup, sign-out
 * navigation, GPS capture and connectivity checks. The class has no fields, so the methods keep no
 * instance state and take their services from the static App.Locator. Several methods catch
 * exceptions, log them through App.Telemetry and return a fallback instead of throwing.
 * SetGpsPosition writes the shared App.DeviceLatitude and App.DeviceLongitude. The statement-path
 * methods take a directory name like the one GenerateStatementTokenDirectoryName returns.
 */
#nullable disable

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Networking;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using DALSALIN.MAUI.Validations.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using DALSALIN.MAUI.Validations.Common;

namespace DALSALIN.MAUI.Utilities
{
    public class Helper : IHelper
    {
        /// <summary>
        /// Adds an IsNotNullOrEmptyRule carrying validationMessage to fieldToBeValidated; each call
        /// appends another rule to the list rather than replacing an existing one.
        /// </summary>
        public void AddIsNullOrEmptyRule(ValidatableObject<string> sourcefieldToBeValidated, ValidatableObject<string> fieldToBeValidated, string validationMessage)
        {
            fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule<string>() { ValidationMessage = validationMessage });
        }

        public void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
        {
            fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule<string>() { ValidationMessage = validationMessage });
        }

        public void AddRegexPatternMatchRule(ValidatableObject<string> fieldToBeValidated, string validationMessage, string regexPatternToBeMatched)
        {
            fieldToBeValidated.Validations.Add(new RegexPatternMatchRule<string>() { ValidationMessage = validationMessage, RegexPatternTobeMatched = regexPatternToBeMatched });
        }

        public void AddTextMatchRule(ValidatableObject<string> fieldToBeValidated, string validationMessage, string text2Match)
        {
            fieldToBeValidated.Validations.Add(new TextMatchRule<string>() { ValidationMessage = validationMessage, TextTobeMatched = text2Match });
        }

        /// <summary>
        /// No check that minimumLength is at most maximumLength happens here; the rule receives
        /// both bounds exactly as given.
        /// </summary>
        public void AddRangeValidationRule<T>(ValidatableObject<T> fieldTobeValidated, int minimumLength, int maximumLength, string validationMessage)
        {
            fieldTobeValidated.Validations.Add(new RangeValidationRule<T>() { MinimumLength = minimumLength, MaxLength = maximumLength, ValidationMessage = validationMessage });
        }

        public void AddRangeValidationWithTrimRule<T>(ValidatableObject<T> fieldTobeValidated, int minimumLength, int maximumLength, string validationMessage)
        {
            fieldTobeValidated.Validations.Add(new RangeValidationRuleWithTrim<T>() { MinimumLength = minimumLength, MaxLength = maximumLength, ValidationMessage = validationMessage });
        }

        public void AddFormattedPhoneNumberValidationRule<T>(ValidatableObject<T> fieldTobeValidated, int length, string validationMessage)
        {
            fieldTobeValidated.Validations.Add(new PhoneNumberValidatonRule<T>() { PhoneNumberLength = length, ValidationMessage = validationMessage });
        }

        public string SearilizeData(object tobeSearilizedObject)
        {
            // Uses Newtonsoft.Json with its default settings in both directions, so any naming or
            // converter behaviour comes from Newtonsoft defaults.
            return Newtonsoft.Json.JsonConvert.SerializeObject(tobeSearilizedObject);
        }

        public T Desearilize<T>(string tobeDesearilizedJson)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(tobeDesearilizedJson);
        }

        public string GenerateTransactionID(string sessionId, string appOs, string appVersion)
        {
            // The "|" separator keeps the fields apart, e.g. ("ab","c","1") hashes "ab|c|1", not
            // the same bytes as ("a","bc","1"); a null part interpolates as empty text.
            var combination = $"{sessionId}|{appOs}|{appVersion}";
            var hashingProvider = SHA256.Create();
            // SHA-256 yields 32 bytes, so the Base64 result is always 44 characters, and the same
            // three inputs always give the same ID.
            var encryptedData = hashingProvider.ComputeHash(Encoding.UTF8.GetBytes(combination));
            return Convert.ToBase64String(encryptedData);
        }

        public string GetOSType()
        {
            // Platforms other than iOS and Android fall through both checks and return an empty
            // string.
            string currentOSType = string.Empty;

            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
            {
                currentOSType = "IOS";
            }
            else if (DeviceInfo.Current.Platform == DevicePlatform.Android)
            {
                currentOSType = "Android";
            }

            return currentOSType;
        }
        public async Task OpenUrlAsync(string url)
        {
            try
            {
                // new Uri throws for relative or malformed text, which reaches the catch just like
                // a Launcher failure: the error is logged and the user sees OpenUrlMessage instead
                // of an exception.
                await Launcher.OpenAsync(new System.Uri(url));
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OpenUrlAsync));
                await App.Locator.DialogService.ShowMessage(AppResources.OpenUrlMessage, Constants.AlertTitle);
            }
        }
        public string GenerateStatementTokenDirectoryName(BillViewType billViewType, string statementToken)
        {
            string folderName = string.Empty;
            // Example: token "T1" gives "T1_BillInsert" for HistoryBillInsertView and
            // "T1_ViewBill" for every other view type, so the two views of one statement use
            // separate folders.
            if (billViewType == BillViewType.HistoryBillInsertView)
            {
                folderName = $"{statementToken}_{"BillInsert"}";
            }
            else
            {
                folderName = $"{statementToken}_{"ViewBill"}";
            }
            return folderName;
        }

        public string GetPDFFullPath(string statmentTokenDirectoryName)
        {
            // The file name comes from AppResources.StatementPdfName, so every statement directory
            // holds its PDF under the same name.
            return App.Locator.FileHelper.GetStatementsPath(statmentTokenDirectoryName, AppResources.StatementPdfName);
        }
   
        public bool IsStatmementExistsInLocal(string statmentTokenDirectoryName)
        {
            // The && short-circuits, so File.Exists runs only when the token directory exists.
            return App.Locator.FileHelper.IsStatementTokenDirectoryExists(statmentTokenDirectoryName)
                && File.Exists(GetPDFFullPath(statmentTokenDirectoryName));
        }

        public void DeleteAllStatements()
        {
            App.Locator.FileHelper.DeleteStatementDirectory();
        }

        public async Task<bool> UpdateCreateAccountPhoneNumber(string phoneNumber, string phonetype, string authToken)
        {
            try
            {
                // UpdatePhoneNumbersAsync takes a list, so the single number is wrapped in one;
                // phonetype is sent as LocationCode.
                var phoneNumbers = new List<LegacyPhoneNumberInfo>();
                phoneNumbers.Add(new LegacyPhoneNumberInfo() { Number = phoneNumber, LocationCode = phonetype });
                return await App.Locator.CustomerService.UpdatePhoneNumbersAsync(phoneNumbers, authToken);
            }
            catch (Exception ex)
            {
                // Any exception, including one from the service call, is logged and returned as
                // false, so callers see the same result as a service that answered false.
                App.Telemetry.Error(ex, GetType(), nameof(UpdateCreateAccountPhoneNumber));
                return false;
            }
        }

        /// <summary>
        /// Method to convert Name to Capital First letter
        /// </summary>
        public string GetFormattedFullName(string unformattedFullName)
        {
            try
            {
                string formattedFullName = string.Empty;

                // Splitting on single spaces turns double spaces into empty entries, which pass
                // through unchanged; only the first three entries are kept, e.g. "ALPHA beta GAMMA
                // delta" becomes "Alpha Beta Gamma". ToLower uses the current culture.
                var nameAsarray = unformattedFullName.Split(' ');

                if (nameAsarray.Length > 0)
                {
                    formattedFullName = ToFirstLetterToUpperCase(nameAsarray[0].ToLower());
                }
                if (nameAsarray.Length > 1)
                {
                    formattedFullName += $"{" "}{ToFirstLetterToUpperCase(nameAsarray[1].ToLower())}";
                }
                if (nameAsarray.Length > 2)
                {
                    formattedFullName += $"{" "}{ToFirstLetterToUpperCase(nameAsarray[2].ToLower())}";
                }
                return formattedFullName;
            }
            catch (Exception ex)
            {
                // A null name throws in Split and ends here, and the input is returned as it came
                // in.
                App.Telemetry.Error(ex, GetType(), nameof(GetFormattedFullName));
                return unformattedFullName;
            }
        }

        /// <summary>
        /// Method to Convert First letter of string to Upper Case
        /// </summary>
        public string ToFirstLetterToUpperCase(string stringToBeFormatted)
        {
            if (string.IsNullOrEmpty(stringToBeFormatted))
            {
                return stringToBeFormatted;
            }

            // Only the first character is uppercased, using the current culture, and the rest
            // keeps its case, e.g. "aBc" becomes "ABc".
            var charArray = stringToBeFormatted.ToCharArray();
            charArray[0] = char.ToUpper(charArray[0]);
            return new string(charArray);
        }


        /// <summary>
        /// This method returns today's date in "yyyy-MM-dd" format
        /// </summary>
        public string GetTodayDate()
        {
            // Reads the device's local clock; InvariantCulture keeps the digits and dashes fixed
            // whatever the user's locale.
            return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns Bp number
        /// </summary>
        public string GetBPId(string jwtTokenString)
        {

            try
            {
                // A null or empty token returns null without creating a handler.
                if (string.IsNullOrEmpty(jwtTokenString))
                {
                    return null;
                }
                var tokenHandler = new JwtSecurityTokenHandler();
                // ReadToken throws on text that is not a JWT, and a token without a "custom:bp"
                // claim leaves bp null; both cases reach the catch, are logged and return null.
                var tokenS = tokenHandler.ReadToken(jwtTokenString) as JwtSecurityToken;
                var bp = tokenS.Claims.ToList().Where(q => q.Type == "custom:bp").FirstOrDefault();
                return bp.Value;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(GetBPId));
            }
            return null;
        }

        public string GetFormattedAddrress(AddressInfo addressInfo)
        {
            // Each part is trimmed through ?. so missing parts stay null; the filter then drops
            // null and blank parts, e.g. " A ", null, "B", " ", null, "C" gives "A, B, C". A null
            // addressInfo throws.
            var formattedAddress = new[]
             {
                    addressInfo.line_1?.Trim(),
                    addressInfo.line_2?.Trim(),
                    addressInfo.city?.Trim(),
                    addressInfo.state?.Trim(),
                    addressInfo.country?.Trim(),
                    addressInfo.postal_code?.Trim()
                };
            return string.Join(", ", formattedAddress.Where(s => !string.IsNullOrEmpty(s) || !string.IsNullOrWhiteSpace(s)));
        }

        /// <summary>
        /// This method will navigate to LandingPage
        /// based on currentPageKey it will also remove the page from the stack
        /// If currnent page is LandingPage, it will popToroot directly and no need to remove the LandingPage from stack
        /// </summary>
        /// <param name="currentPageKey">Key of the page from which the user signs out</param>
        public async Task PerformSignoutAsync(string currentPageKey)
        {
            // The cast to NavigationService exposes NavigationPage and the sign-out stack methods
            // used below; it sits outside the try, so a failed cast is not caught here.
            var navService = (NavigationService)App.Locator.NavigationService;
            try
            {
                //Logout
                App.Locator.AuthenticationService.LogOut();

                //If the first page of the stack is LandingPage, Pop to Root
                var firstPage = navService.NavigationPage.Navigation.NavigationStack.ElementAtOrDefault(0);

                // Compares the root page's runtime type with the type registered for the
                // "LandingPage" key; when they match, popping to root already shows LandingPage,
                // so the stack rewrite below is skipped.
                if (firstPage is not null && firstPage.GetType() == navService.GetTypeFromKey("LandingPage"))
                {
                    await navService.NavigationPage.Navigation.PopToRootAsync();
                    return;
                }
               
                // Order matters here: the stack is cleared and the root replaced before
                // navigating, and the signed-out page is removed only after LandingPage has been
                // pushed.
                navService.ClearStackWhileSignoutForRememberMeFlow();                
                navService.UpdateRootPageForLogOut();                
                await navService.NavigateToAsync("LandingPage");
                //Remove currently signed out page from the stack
                navService.RemovePageFromStackBasedOnPageKey(currentPageKey);
            }
            catch (Exception ex)
            {
                // On any failure the user is still sent to LandingPage before the error is logged;
                // if this navigation throws too, the exception leaves the method unlogged.
                await navService.NavigateToAsync("LandingPage");
                App.Telemetry.Error(ex, GetType(), nameof(PerformSignoutAsync));

            }
        }

        /// <summary>
        /// This method will navigate to destinationPageKey, or to LandingPage when it is empty
        /// based on currentPageKey it will also remove the page from the stack
        /// </summary>
        /// <param name="currentPageKey">Key of the page from which the user signs out</param>
        /// <param name="destinationPageKey">Key of the page to navigate to</param>
        public async Task PerformSignoutAsync(string currentPageKey,string destinationPageKey)
        {
            var navService = (NavigationService)App.Locator.NavigationService;
            // A null, empty or whitespace destination falls back to LandingPage, and the catch
            // below navigates to the same fallback.
            if (string.IsNullOrWhiteSpace(destinationPageKey))
            {
                destinationPageKey="LandingPage";
            }
            try
            {
                //Logout
                App.Locator.AuthenticationService.LogOut();

                // Unlike the single-argument overload, there is no LandingPage shortcut, and the
                // signed-out page is removed before navigating rather than after.
                navService.ClearStackWhileSignoutForRememberMeFlow();
                navService.UpdateRootPageForLogOut();
                //Remove currently signed out page from the stack
                navService.RemovePageFromStackBasedOnPageKey(currentPageKey);
                await navService.NavigateToAsync(destinationPageKey);

                await Task.FromResult(0);
            }
            catch (Exception ex)
            {
                // On failure, navigation to the same destination is tried once more, and then the
                // error is logged.
                await navService.NavigateToAsync(destinationPageKey);
                App.Telemetry.Error(ex, GetType(), nameof(PerformSignoutAsync));

            }
        }
        public string GetFormattedWarmFundAmount(double warmFundAmount)
        {
            try
            {
                // The sign is written before the dollar sign by formatting the absolute value,
                // e.g. -12.5 gives "-$12.50" and 3 gives "$3.00"; "0.00" rounds to two places and
                // uses the current culture's decimal separator.
                var formattedAmount = "{0}${1}";
                var signString = warmFundAmount >= 0 ? "" : "-";
                var absoluteValue = Math.Abs(warmFundAmount);
                return string.Format(formattedAmount, signString, absoluteValue.ToString("0.00"));
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public string FormatURlWithHttps(string unformattedUrl)
        {
            var result = unformattedUrl;
            if (!result.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                result = "https://" + result;
            }
            return result;
        }

        public string GetFormattedPhoneNumber(string phoneNumber)
        {
            // Only digits are kept before formatting, so "(123) 45-6" and "123456" give the same
            // result.
            var phNo = RegexPatternChecker.GetDigitsFromString(phoneNumber);
            if (string.IsNullOrEmpty(phNo) || phNo.Length <= 3)
            {
                return phNo;
            }
            // With 4 to 7 digits the result is a dash after the third, e.g. "1234567" gives
            // "123-4567".
            if (phNo.Length <= 7)
            {
                return phNo.Substring(0, 3) + "-" + phNo.Substring(3);
            }
            else if (phNo.Length > 7 && phNo.Length <= 10)
            {
                // With 8 to 10 digits, "1234567890" gives "(123) 456-7890" and "12345678" gives
                // "(123) 456-78".
                return $"({phNo.Substring(0, 3)}) {phNo.Substring(3, 3)}-{phNo.Substring(6)}";
            }
            // With more than 10 digits, only the first ten are used and the rest are dropped.
            return $"({phNo.Substring(0, 3)}) {phNo.Substring(3, 3)}-{phNo.Substring(6, 4)}";
        }

        public async Task SetGpsPosition()
        {
            try
            {
                // The cached fix is tried first because it returns quickly; only when none exists
                // is a fresh medium-accuracy fix requested, waiting up to 25 seconds.
                var locationh = await Geolocation.GetLastKnownLocationAsync();

                if (locationh == null)
                {
                    locationh = await Geolocation.GetLocationAsync(new GeolocationRequest
                    {
                        DesiredAccuracy = GeolocationAccuracy.Medium,
                        Timeout = TimeSpan.FromSeconds(25)
                    });
                }

                // If both lookups return null, App.DeviceLatitude and App.DeviceLongitude keep
                // their previous values.
                if (locationh == null)
                {
                    return;
                }
                App.DeviceLatitude = locationh.Latitude;
                App.DeviceLongitude = locationh.Longitude;
            }
            catch (FeatureNotSupportedException ex)
            {
                // Every catch only logs, so callers never see location errors, and the stored
                // coordinates stay unchanged.
                App.Telemetry.Error(ex, GetType(), nameof(SetGpsPosition));
            }
            catch (FeatureNotEnabledException ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(SetGpsPosition));
            }
            catch (PermissionException ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(SetGpsPosition));
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(SetGpsPosition));
            }
        }

        public string GetDueStatusString(DateTime dateTime, double payAmount, bool isAccountClosed)
        {
            // new DateTime(1, 1, 1), which equals DateTime.MinValue, marks "no date"; any other
            // value is shown as MM/dd/yyyy.
            var isDateTime = !DateTime.Equals(dateTime, new DateTime(1, 1, 1));
            string date = isDateTime ? dateTime.ToString("MM/dd/yyyy") : string.Empty;
            string dueStatus;
            // payAmount.ToString() uses the current culture and no fixed decimals, so 40 shows
            // "$40" and 12.5 shows "$12.5".
            string amount = "$" + payAmount.ToString();
            if (payAmount < 0)
            {
                // Negative amounts are credits: the date is dropped and the minus moves before
                // "$", e.g. -12.5 gives "-$12.5 " followed by CreditAmount.
                dueStatus = AppResources.CreditAmount;
                date = string.Empty;
                amount = "-$" + (-payAmount).ToString();
            }
            else if (payAmount == 0)
            {
                // A zero amount has no status text; a closed account gets an empty label, while an
                // open one keeps the date and "$0", each followed by a space.
                dueStatus = string.Empty;
                date = isAccountClosed ? string.Empty : date;
                amount = isAccountClosed ? string.Empty : amount;
            }
            else if (isDateTime)
            {
                // With a date and a positive amount, the label is DueAmount when GetLaterDate
                // returns the due date itself, and PastDueAmount otherwise.
                dueStatus = DateTimeExtension.GetLaterDate(System.DateTime.Now, dateTime) == dateTime ? AppResources.DueAmount : AppResources.PastDueAmount;
            }
            else
            {
                // A positive amount without a date shows only DueAmount, with no date or amount.
                date = string.Empty;
                amount = string.Empty;
                dueStatus = AppResources.DueAmount;
            }
            // A non-empty date and amount are each followed by a space, then the status, e.g.
            // "<date> $40 " plus DueAmount.
            var finalLabel = (date != string.Empty ? date + " " : string.Empty) + (amount != string.Empty ? (amount) + " " : string.Empty) + dueStatus;
            return finalLabel;
        }


        public string GetBalanceTitleString(double payAmount)
        {
            // Zero and negative amounts both take AccountBalance; only a positive amount shows
            // CurBalanceText.
            if (payAmount > 0)
            {
                return AppResources.CurBalanceText;
            }
            else
            {
                return AppResources.AccountBalance;
            }
        }

        public string HTMLConvert(List<ContactUsHTML> contactUsHTML)
        {
            StringBuilder sbHtml = new StringBuilder();
            // "\\n" in a regular string appends a backslash and the letter n, not a line break.
            sbHtml.Append("<TABLE>\\n");
            foreach (var item in contactUsHTML)
            {
                StringBuilder itemHtml = new StringBuilder();
                // Items with a null or empty Value are skipped, so an empty list gives only the
                // table tags; ConstantName and Value go in as they are, so markup in Value becomes
                // part of the cell.
                if (!string.IsNullOrEmpty(item.Value))
                {
                    itemHtml.Append("<TR>\\n");
                    itemHtml.Append("<TD>" + item.ConstantName + "</TD>\\n");
                    itemHtml.Append("<TD>\\n");
                    itemHtml.Append(item.Value);
                    itemHtml.Append("</TD>\\n");
                    itemHtml.Append("</TR>\\n");
                }
                sbHtml.Append(itemHtml);
            }
            sbHtml.Append("</TABLE>");
            return sbHtml.ToString();
        }

        public bool HasNetworkAccess()
        {
            // Only full Internet access counts; ConstrainedInternet, Local, None and Unknown all
            // return false.
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }

        public string GetNetworkAccessStatus()
        {
            // Uses the same test as HasNetworkAccess but through Connectivity.Current, and maps
            // the result to a localized status string.
            return (Connectivity.Current.NetworkAccess != NetworkAccess.Internet) ? AppResources.NetworkNotConnected : AppResources.NetworkConnected;
        }


    }
}
