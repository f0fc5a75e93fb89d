/*
 * Wraps the customer-account HTTP endpoints. Each public method builds a URL from
 * GlobalSetting.Instance, sends one request through the injected IRequestProvider and returns the
 * deserialized reply, or a bool derived from it. Phone updates are the exception and send one
 * request per modified entry. Several write calls treat a null or empty string reply as success.
 * Profile creation is the one multi-step flow: it calls GetBpIdAsync first and posts the new
 * profile only if that lookup returns an object. The personal-identifier calls read the current BP
 * ID from App.Locator.CredentialsService, so that service must already hold it when they run.
 */
using DALSALIN.MAUI.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices.JavaScript;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DALSALIN.MAUI.Services.DTO.Request;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Controls;

namespace DALSALIN.MAUI.Services
{
    public class CustomerService : ICustomerService
    {
        /// <summary>
        /// All network traffic in this class goes through this provider, which is set once in the
        /// constructor.
        /// </summary>
        private readonly IRequestProvider _requestProvider;
        /// <summary>
        /// Resolved from App.Locator on every read rather than injected, so it returns whatever
        /// settings object the locator holds at that moment.
        /// </summary>
        protected IAppSettings Settings { get => App.Locator.Settings; }
        public CustomerService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }
        /// <summary>
        /// Returns true only when the BP lookup returns an object and the create POST answers with
        /// a null or empty string; a null lookup returns false without posting anything.
        /// </summary>
        public async Task<bool> CreateProfileAsync(CreateAccountInfo accountInfo)
        {
            #region RequestBody

            // contractAccountNumber goes through Convert.ToInt64, which throws before any request
            // is sent if the account number can't be read as a 64-bit integer.
            CreateAccountRequest requestBody = new CreateAccountRequest()
            {
                customer = new Customer
                {
                    contractAccountNumber = Convert.ToInt64(accountInfo.AccountNumber),
                    nameOnBill = accountInfo.NameAsPerBill
                },
                customerCredentials = new CustomerCredentials
                {
                    password = accountInfo.Password,
                    userName = accountInfo.UserName,
                },
                email = accountInfo.EmailID,
                phone = new Phone
                {
                    number = accountInfo.PhoneNumber,
                    type = accountInfo.PhoneType.ToString(),
                    extension = null,
                }
            };

            // Security answers are attached only when email verification is off; otherwise
            // securityQuestionResponses stays null and its NullValueHandling.Ignore attribute
            // drops it from the JSON.
            if (!FeatureToggle.Features.EmailVerification.Enabled)
            {
                requestBody.securityQuestionResponses = new List<SecurityQuestionResponses>();
                requestBody.securityQuestionResponses.AddRange(accountInfo.SecurityModel);
            }

            #endregion

            // The lookup must come before the POST: a null result aborts with false, while a
            // result with an empty bpId still lets the create go ahead, just without a bpId field.
            CustomerLookUp bpIdResponse = await GetBpIdAsync(accountInfo);
            if (bpIdResponse != null)
            {
                if (!string.IsNullOrEmpty(bpIdResponse.bpId))
                {
                    requestBody.bpId = bpIdResponse.bpId;
                }
            }
            else
            {
                return false;
            }

            var uriBuilder = new UriBuilder(GlobalSetting.Instance.CreateProfileEndPoint_MicroAPI);
            var uri = uriBuilder.ToString();

            var data = await _requestProvider.PostAsync<string>(uri, requestBody);
            // Any non-empty reply body is read as failure; an empty or null body means the profile
            // was created.
            return string.IsNullOrEmpty(data) ? true : false;
        }

        /// <summary>
        /// The query is built by hand: the bill name is escaped (null becomes empty) and the
        /// account number is appended as is, so name "A &amp; B" with account 123 gives
        /// ?NameOnBill=A%20%26%20B&amp;ContractAccountNumber=123. The reply is returned as
        /// received, possibly null, which CreateProfileAsync treats as failure.
        /// </summary>
        public async Task<CustomerLookUp> GetBpIdAsync(CreateAccountInfo accountInfo)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.ProfileLookUpEndPoint_MicroAPI + "?NameOnBill=" + Uri.EscapeDataString(accountInfo.NameAsPerBill ?? string.Empty) + "&ContractAccountNumber=" + accountInfo.AccountNumber);
            var uri = uriBuilder.ToString();

            var data = await _requestProvider.GetAsync<CustomerLookUp>(uri, false);
            return data;
        }

        /// <summary>
        /// Fetches the profile in the micro-API shape and converts it with MicroAPIToLegacyMapper
        /// so callers receive ProfileInfo; a null reply returns null and skips the mapper.
        /// </summary>
        public async Task<ProfileInfo> GetProfileInfoAsync(string authToken, bool useCache = true)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.GetProfileEndPoint_MicroAPI);

            var uri = uriBuilder.ToString();

            var data = await _requestProvider.GetAsync<ProfileInfoMicro>(uri, false);

            if (data == null)
                return null;

            ProfileInfo legacyFormatProfileInfo = MicroAPIToLegacyMapper.Map(data);
            return legacyFormatProfileInfo;
        }
        
        public async Task<bool> UpdateEmailAsync(string newEmail, string token)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.EmailEndPoint_MicroAPI);

            var uri = uriBuilder.ToString();

            // The new address string itself is the PUT body, and success follows the same
            // empty-or-null reply rule as CreateProfileAsync.
            var data = await _requestProvider.PutAsync<string>(uri, newEmail);
            return string.IsNullOrEmpty(data) ? true : false;
        }

        /// <summary>
        /// Sends one PUT per phone flagged IsModified, one after another, and keeps going after a
        /// failed one; the result is false if any reply was non-empty. With no modified entries,
        /// including an empty list, nothing is sent and the result is true.
        /// </summary>
        public async Task<bool> UpdatePhoneNumbersAsync(List<LegacyPhoneNumberInfo> updatedPhoneNumbers, string token)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.PhoneNumberEndpoint_MicroAPI);

            var uri = uriBuilder.ToString();
            var responseList = new List<bool>();

            foreach (var phoneNumber in updatedPhoneNumbers)
            {
                if (phoneNumber.IsModified)
                {
                    // An empty or null number is sent as "0", and the type is LocationCode in
                    // lower case.
                    PhoneNumberInfo microPhoneTOUpdate = new PhoneNumberInfo()
                    {
                        extension = phoneNumber.Extension,
                        number = string.IsNullOrEmpty(phoneNumber.Number) ? "0" : phoneNumber.Number,
                        type = phoneNumber.LocationCode.ToLower()
                    };

                    var response = await _requestProvider.PutAsync<string>(uri, microPhoneTOUpdate);
                    responseList.Add(string.IsNullOrEmpty(response) ? true : false);
                }
            }

            if (responseList.Any(q => q == false))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Hits the same profile endpoint as GetProfileInfoAsync but keeps only a display name:
        /// OrganizationName when it is non-empty, otherwise CustomerName. A null reply still yields
        /// a CustomerNameResponse, with FullName null.
        /// </summary>
        public async Task<CustomerNameResponse> GetCustomerNameAsync(string token, bool useCache = true)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.GetProfileEndPoint_MicroAPI);

            var uri = uriBuilder.ToString();

            var data = await _requestProvider.GetAsync<ProfileInfoMicro>(uri, false);

            CustomerNameResponse customerNameInfo = new CustomerNameResponse
            {
                FullName = !string.IsNullOrEmpty(data?.OrganizationName) ? data.OrganizationName : data?.CustomerName
            };
            return customerNameInfo;

        }
        /// <summary>
        /// The contactId argument is sent as the request's contractId, and the reply is returned
        /// unchanged, possibly null.
        /// </summary>
        public async Task<CancelMoveInResponse> CancelMoveInAsync(string authToken, string contactId)
        {
            CancelMoveInRequest request = new CancelMoveInRequest();
            request.contractId = contactId;

            var uriBuilder = new UriBuilder(string.Format($"{GlobalSetting.Instance.CancelMoveInEndpoint_MicroAPI}"));

            var uri = uriBuilder.ToString();

            var data = await _requestProvider.PostAsync<CancelMoveInResponse>(uri, request);
            return data;
        }
        public async Task<ChangeMoveInResponse> ChangeMoveInAsync(string authToken, string accountNumber, System.DateTime newMoveInDate)
        {
            ChangeMoveInRequest request = new ChangeMoveInRequest();
            request.newMoveInDate = newMoveInDate;

            // The account number is appended straight onto the endpoint with no separator added,
            // so any slash must come from the configured endpoint; the new date travels in the
            // body.
            var uriBuilder = new UriBuilder(string.Format($"{GlobalSetting.Instance.ChangeMoveInEndpoint_MicroAPI}{accountNumber}"));

            var uri = uriBuilder.ToString();

            var data = await _requestProvider.PostAsync<ChangeMoveInResponse>(uri, request);
            return data;
        }
        public async Task<List<System.DateTime>> GetInvalidServiceDatesAsync(System.DateTime moveInFrom, System.DateTime moveInTo, bool useCache = true)
        {
            // InvalidMoveinDatesEndpoint is a format template whose first two placeholders receive
            // the range bounds in sortable "s" form (yyyy-MM-ddTHH:mm:ss, no offset). useCache is
            // passed through to the provider as its cache flag.
            var uriBuilder = new UriBuilder(string.Format(GlobalSetting.Instance.InvalidMoveinDatesEndpoint, moveInFrom.ToString("s"), moveInTo.ToString("s")));

            var uri = uriBuilder.ToString();

            var response = await _requestProvider.GetAsync<InvalidMoveinDatesResponse>(uri, useCache);
            // Returns null rather than an empty list when the reply is missing.
            return response?.invalidMoveinDates;
        }
        /// <summary>
        /// Returns an empty list, never null, when the reply or its identifiers list is missing;
        /// otherwise it holds one IdentifierType string per entry, in reply order.
        /// </summary>
        public async Task<List<string>> GetPersonaldentiferTypesAsync()
        {
            List<string> personalIdentifierTypes = new List<string>();

            // The BP ID is read from the credentials service at call time and placed into the
            // endpoint template.
            var uriBuilder = new UriBuilder(string.Format(GlobalSetting.Instance.GetPersonalIdentifierTypesEndpoint, App.Locator.CredentialsService.BPID));

            var uri = uriBuilder.ToString();

            var response = await _requestProvider.GetAsync<PersonalIdentifierTypesResponse>(uri, false);

            if (response != null && response.identifiers != null)
            {
                response.identifiers.ForEach(q =>
                {
                    personalIdentifierTypes.Add(q.IdentifierType);
                });
            }
            return personalIdentifierTypes;
        }
        public async Task<bool> ValidatePersonalIdentifierAsync(PersonalIdentifierType identifierType, string identifierNumber)
        {
            // For DateOfBirth only, input that DateTime.TryParse can read under the current
            // culture is rewritten as MM/dd/yyyy in invariant culture, so the server gets one
            // layout whatever the device locale; input that doesn't parse is sent as typed.
            if (identifierType == PersonalIdentifierType.DateOfBirth && DateTime.TryParse(identifierNumber, out DateTime parsedDate))
            {
                identifierNumber = parsedDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            }
            
            var request = new PersonalIdentiferRequest()
            {
                bpId = App.Locator.CredentialsService.BPID,
                identifierType = identifierType.ToString(),
                identifierNo = identifierNumber,
            };

            var uriBuilder = new UriBuilder(string.Format(GlobalSetting.Instance.ValidatePersonalIdentifierTypeResponseEndpoint));

            var uri = uriBuilder.ToString();

            var response = await _requestProvider.PostAsync<ValidatePersonalIdentifierResponse>(uri, request);
            // A missing reply counts as no match.
            return response != null ? response.piiMatch : false;
        }

        /// <summary>
        /// Unlike ValidatePersonalIdentifierAsync, this sends the identifier number and IdEntryDate
        /// exactly as passed, with no date normalization.
        /// </summary>
        public async Task<PersonalIdentiferResponse> CreatePersonalIdentifierAsync(PersonalIdentifierType identifierType, string identifierNumber, string IdEntryDate)
        {
            var request = new PersonalIdentiferRequest()
            {
                bpId = App.Locator.CredentialsService.BPID,
                identifierType = identifierType.ToString(),
                identifierNo = identifierNumber,
                idEntryDate = IdEntryDate,
            };

            var uriBuilder = new UriBuilder(string.Format(GlobalSetting.Instance.CreatePersonalIdentifierEndpoint));

            var uri = uriBuilder.ToString();

            var response = await _requestProvider.PostAsync<PersonalIdentiferResponse>(uri, request);
            return response;
        }
        public async Task<AuthorizedContactResponse> AddAuthorizedContactAsync(AuthorizedContactRequest authContactRequest)
        {
            var uriBuilder = new UriBuilder(string.Format(GlobalSetting.Instance.AddContactCustomerEndpoint));

            var uri = uriBuilder.ToString();

            var response = await _requestProvider.PostAsync<AuthorizedContactResponse>(uri, authContactRequest);
            return response;
        }

        public async Task<CleanMoveInResponse> CleanMoveInAsync(CleanMoveInRequest clearnMoveInRequest)
        {
            var uriBuilder = new UriBuilder(string.Format(GlobalSetting.Instance.CleanMoveInEndpoint));

            var uri = uriBuilder.ToString();

            var response = await _requestProvider.PostAsync<CleanMoveInResponse>(uri, clearnMoveInRequest);
            return response;
        }
        public async Task<GetPremisesResponse> GetPremisesAsync(string token, string bpId, bool useCache = true)
        {
            // bpId becomes the last path segment, after a slash.
            var uriBuilder = new UriBuilder($"{GlobalSetting.Instance.CustomerManagePremises_MicroAPI}/{bpId}");

            var uri = uriBuilder.ToString();

            var response = await _requestProvider.GetAsync<GetPremisesResponse>(uri, false);
            return response;
        }
        /// <summary>
        /// Posts to the configured endpoint string directly rather than through UriBuilder.
        /// </summary>
        public async Task<MoveOutStopServiceResponse> MoveOutStopServiceAsync(long contractId, List<long> installmentIds, DateTime moveOutDate, string authToken, bool isFlowStop, bool? letterOfCredit = false)
        {
            string uri = GlobalSetting.Instance.CustomerStopServiceMoveOutEndpoint;
            // The "zzz" specifier adds the local UTC offset, so a time part looks like
            // T14:30:00+02:00; tenantBPId is always sent as 0.
            var request = new MoveOutStopServiceRequest()
            {
                contractAccountId = contractId,
                installationIds = installmentIds,
                moveOutDate = moveOutDate.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                tenantBPId = 0,
            };

            if (letterOfCredit.Value)
            {
                request.letterOfCredit = "X";
            }
            else
            {
                request.letterOfCredit = string.Empty;
            }

            if (isFlowStop)
            {
                request.stopReason = "wEBO";
            }
            else
            {
                request.stopReason = "mOVE";
            }

            var data = await _requestProvider.PostAsync<MoveOutStopServiceResponse>(uri, request);
            return data;
        }
        public async Task<CustomerInteractionResponse> CreateCustomerInteractionAsync(CreateCustomerInteractionRequest request)
        {
            var uriBuilder = new UriBuilder(string.Format(GlobalSetting.Instance.InteractionEndpoint_MicroAPI));
            var uri = uriBuilder.ToString();

            var response = await _requestProvider.PostAsync<CustomerInteractionResponse>(uri, request);
            return response;
        }
        public async Task<int> UpdatePrimaryMailingaddressAsync(UpdateMailingAddressRequest request)
        {
            var uriBuilder = new UriBuilder(string.Format(GlobalSetting.Instance.UpdatePrimaryMailingAddressEndpoint));

            var uri = uriBuilder.ToString();

            // The PUT reply is deserialized as an int and returned unchanged.
            var response = await _requestProvider.PutAsync<int>(uri, request);
            return response;
        }

        #region Draft Applications

        public async Task<ApplicationDraftsResponse> GetStartServiceApplicationDraftsAsync(string authToken)
        {
            var uriBuilder = new UriBuilder(string.Format($"{GlobalSetting.Instance.GetDraftApplicationsListEndpoint}"));

            var uri = uriBuilder.ToString();

            var response = await _requestProvider.GetAsync<ApplicationDraftsResponse>(uri, false);
            return response;
        }
        public async Task<ApplicationDraftDeletedResponse> DeleteStartServiceApplicationDraftAsync(string authToken, string premiseId)
        {
            // premiseId is placed in the query string without escaping.
            var uriBuilder = new UriBuilder(string.Format($"{GlobalSetting.Instance.DeleteDraftApplicationEndpoint}?premiseId="+premiseId));

            var uri = uriBuilder.ToString();

            var response = await _requestProvider.DeleteAsync<ApplicationDraftDeletedResponse>(uri);
            return response;
        }


        public async Task<ApplicationDraftSavedResponse> SaveStartServiceApplicationDraftAsync(StartServiceManager request)
        {
            var uriBuilder = new UriBuilder(string.Format($"{GlobalSetting.Instance.SaveDraftApplicationEndpoint}"));

            var uri = uriBuilder.ToString();

            // The whole StartServiceManager object is serialized as the POST body.
            var response = await _requestProvider.PostAsync<ApplicationDraftSavedResponse>(uri, request);
            return response;
        }
        
        public async Task<ApplicationDraftDetailsResponse> GetStartServiceApplicationDraftDetails(string authToken, long premiseId)
        {
            var uriBuilder = new UriBuilder(string.Format($"{GlobalSetting.Instance.GetDraftApplicationDetailsEndpoint}"+"?premiseId="+premiseId.ToString()));

            var uri = uriBuilder.ToString();

            // Unlike the other draft calls, this GET passes true as the cache flag, so a repeated
            // request for the same premiseId may be answered from the provider's cache.
            var response = await _requestProvider.GetAsync<ApplicationDraftDetailsResponse>(uri, true);
            return response;
        }

        #endregion
    }
}
