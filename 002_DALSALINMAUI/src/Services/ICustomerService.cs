using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using System.Threading.Tasks;
using DALSALIN.MAUI.Services.DTO.Request;

namespace DALSALIN.MAUI.Services
{

    public interface ICustomerService
    {
        /// <summary>
        /// Creates Profile
        /// </summary>
        /// <param name="accountInfo"></param>
        /// <returns></returns>
        Task<bool> CreateProfileAsync(CreateAccountInfo accountInfo);


        /// <summary>
        /// Gets the customer full name.Based on the signed logged in user
        /// </summary>
        /// <param name="authToken"></param>
        /// <param name="useCache"></param>
        /// <returns></returns>
        Task<ProfileInfo> GetProfileInfoAsync(string authToken, bool useCache = true);

        /// <summary>
        /// useCache defaults to true, so a fresh name after a profile change needs false.
        /// </summary>
        Task<CustomerNameResponse> GetCustomerNameAsync(string token, bool useCache = true);

        /// <summary>
        /// Passes the token explicitly instead of relying on the stored session.
        /// </summary>
        Task<bool> UpdateEmailAsync(string newEmail, string token);

        /// <summary>
        /// Sends the full updated list of phone numbers in one call.
        /// </summary>
        Task<bool> UpdatePhoneNumbersAsync(List<LegacyPhoneNumberInfo> updatedPhoneNumbers, string token);

        /// <summary>
        /// It is to lookup the BP id for the existing Customer
        /// </summary>
        /// <param name="accountInfo"></param>
        /// <returns></returns>
        Task<CustomerLookUp> GetBpIdAsync(CreateAccountInfo accountInfo);

        /// <summary>
        /// Cancels the Moved In
        /// </summary>
        /// <param name="authToken"></param>
        /// <returns></returns>
        Task<CancelMoveInResponse> CancelMoveInAsync(string authToken, string contactId);

        /// <summary>
        /// Changes the MoveIn Date
        /// </summary>
        /// <param name="authToken"></param>
        /// <param name="accountNumber"></param>
        /// <param name="newMoveInDate"></param>
        /// <returns></returns>
        Task<ChangeMoveInResponse> ChangeMoveInAsync(string authToken, string accountNumber, DateTime newMoveInDate);

        /// <summary>
        /// Gets the Invalid Service Dates
        /// </summary>
        /// <param name="moveInFrom"></param>
        /// <param name="moveInTo"></param>
        /// <param name="useCache"></param>
        /// <returns></returns>
        Task<List<DateTime>> GetInvalidServiceDatesAsync(DateTime moveInFrom, DateTime moveInTo, bool useCache = true);

        /// <summary>
        /// Gets the valid list of Personal identifier.
        /// This will be used to check who can be used for PersonalIdentier due ot exisiting accounts etc...
        /// </summary>
        /// <returns></returns>
        Task<List<string>> GetPersonaldentiferTypesAsync();

        /// <summary>
        /// Validates the Personal identfier / SSN / DL
        /// This is used to check if there were exisitng connection to this premise.
        /// </summary>
        /// <param name="identifierType"></param>
        /// <param name="identifierNumber"></param>
        /// <returns></returns>
        Task<bool> ValidatePersonalIdentifierAsync(PersonalIdentifierType identifierType, string identifierNumber);

        /// <summary>
        /// Create Personal Identifier
        /// </summary>
        /// <param name="identifierType"></param>
        /// <param name="identiferNumber"></param>
        ///  <param name="IdEntryDate"></param>
        /// <returns></returns>
        Task<PersonalIdentiferResponse> CreatePersonalIdentifierAsync(PersonalIdentifierType identifierType, string identiferNumber, string IdEntryDate);

        /// <summary>
        /// LG enhancement to capture Authotized contact.
        /// </summary>
        /// <param name="authContactRequest"></param>
        /// <returns></returns>
        Task<AuthorizedContactResponse> AddAuthorizedContactAsync(AuthorizedContactRequest authContactRequest);

        /// <summary>
        /// Cleans the Move In
        /// </summary>
        /// <param name="clearnMoveInRequest"></param>
        /// <returns></returns>
        Task<CleanMoveInResponse> CleanMoveInAsync(CleanMoveInRequest clearnMoveInRequest);

        /// <summary>
        /// Gets the muiltiple premises linked to a user contact info
        /// </summary>
        /// <param name="token"></param>
        /// <param name="bpId"></param>
        /// <param name="useCache"></param>
        /// <returns></returns>
        Task<GetPremisesResponse> GetPremisesAsync(string token, string bpId, bool useCache = true);
        /// <summary>
        /// For Bug DALSALIN_ENHANCE_927
        /// Since the service calls are very similar to Move Out Flow using the same service calls
        /// </summary>
        /// <param name="contractId"></param>
        /// <param name="installmentIds"></param>
        /// <param name="moveOutDate"></param>
        /// <param name="authToken"></param>
        /// <param name="isFlowStop"></param>
        /// <param name="letterOfCredit"></param>
        /// <returns></returns>
        Task<MoveOutStopServiceResponse> MoveOutStopServiceAsync(long contractId, List<long> installmentIds, DateTime moveOutDate, string authToken, bool isFlowStop, bool? letterOfCredit = false);
        ///<summary>
        /// Creates Customer Interaction with Initial print requirement to print Interaction Id 
        /// </summary>
        Task<CustomerInteractionResponse> CreateCustomerInteractionAsync(CreateCustomerInteractionRequest request);
        
        /// <summary>
        /// Returns an int rather than a response object, unlike the other update calls here.
        /// </summary>
        Task<int> UpdatePrimaryMailingaddressAsync(UpdateMailingAddressRequest request);

        /// <summary>
        /// Start-service drafts are saved, listed, fetched and deleted by premise; the draft calls
        /// below work as a set.
        /// </summary>
        Task<ApplicationDraftsResponse> GetStartServiceApplicationDraftsAsync(string authToken);
        
        /// <summary>
        /// The draft to delete is picked by premise id, passed here as a string, while the details
        /// call takes it as a long.
        /// </summary>
        Task<ApplicationDraftDeletedResponse> DeleteStartServiceApplicationDraftAsync(string authToken, string permiseId);

        /// <summary>
        /// Saves the whole start-service manager state as the draft.
        /// </summary>
        Task<ApplicationDraftSavedResponse> SaveStartServiceApplicationDraftAsync(StartServiceManager request);

        /// <summary>
        /// Gets GetStartServiceApplicationDraftDetails  
        /// </summary>
         Task<ApplicationDraftDetailsResponse> GetStartServiceApplicationDraftDetails(string authToken, long premiseId);

    }
}
