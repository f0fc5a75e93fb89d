/*
 * Contract for address work: service address lists, outage address checks, mailing address
 * validation, state and country lists, and search suggestions. GetCloudSearchQuery is synchronous
 * and returns a string of the kind GetAddressSuggestionList takes as its cloudSearchQuery.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;

namespace DALSALIN.MAUI.Interfaces
{
    public interface IAddressService
    {
        Task<List<ServiceAddress>> GetElectricServiceList(string address1, string address2, string city, string postalCode);
        Task<VerifyOutageAddressResponse> VerifyOutageReport(VerifyAddressRequest requestbody);
        Task<ServiceAddressResponse> ValidateAddress(string address1, string address2, string city, string postalCode);
        /// <summary>
        /// States and countries come back as string-to-string maps; the token and cache flag are
        /// passed on each call.
        /// </summary>
        Task<Dictionary<string, string>> GetStates(string token, bool cache);
        Task<Dictionary<string,string>> GetCountry(string token, bool cache);
        Task<ValidateMailingAddressResponse> MailingValidateAddress(string address1, string address2 , string city, string postalCode, string state, string country);
        Task<ServiceAddressSuggestionResponse> GetAddressSuggestions(string searchString);
        Task<List<CloudSearchAddress>> GetAddressSuggestionList(string cloudSearchQuery);
        string GetCloudSearchQuery(string address1);
    }
}
