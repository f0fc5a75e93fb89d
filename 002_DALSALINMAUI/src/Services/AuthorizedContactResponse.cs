/*
 * Result of an authorized contact lookup: a business partner id, or an error message and status
 * code.
 */
namespace DALSALIN.MAUI.Services;

public class AuthorizedContactResponse
{
    public string bpId{get;set;}
    public string errorMessage{get;set;}
    public string httpStatusCode{get;set;}
}
