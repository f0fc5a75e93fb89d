/*
 * Mailing address fields, including country and a care_of line, with lowercase and snake_case
 * names as they stand.
 */
namespace DALSALIN.MAUI.Models;

public class MailingAddressModel
{
    public string city { get;set;}
    public string country { get;set;}
    public string address1 { get;set;}
    public string address2 { get;set; }
    public string stateOrProvince { get;set;}
    public string postalCode { get;set; }
    public string care_of { get;set; }

}
