/*
 * Result of a personal identifier lookup: the identifier record, or an error message and status
 * code.
 */
using Newtonsoft.Json;
namespace DALSALIN.MAUI.Services;

public class PersonalIdentiferResponse
{
    public PersonalIdentifierTypeDTO bpIdType{get;set;}

    public string errorMessage{get;set;}

    public string httpStatusCode{get;set;}
}

public class PersonalIdentifierTypeDTO
{
    /// <summary>
    /// JSON property names map the camel-case payload keys onto these Pascal-case properties, so a
    /// property can be renamed without changing the wire format.
    /// </summary>
    [JsonProperty(PropertyName = "identifierType")]
    public int IdentifierType { get; set; }
    [JsonProperty(PropertyName = "bpId")]
    public string BPID { get; set; }
    [JsonProperty(PropertyName = "identifierNo")]
    public string IdenetifierNumber { get; set; }
    [JsonProperty(PropertyName = "idEntryDate")]
    public string IdEntryDate { get; set; }
}
