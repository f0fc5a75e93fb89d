/*
 * Lists the personal identifier types on offer.
 */
using DALSALIN.MAUI.Models;
namespace DALSALIN.MAUI.Services
{
    public class PersonalIdentifierTypesResponse
    {
        public List<PersonalIdentifierInfo> identifiers { get; set; }
    }
}
