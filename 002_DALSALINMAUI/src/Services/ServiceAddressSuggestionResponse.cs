/*
 * Address search suggestions nested as hits, then a hit array, with each entry holding an id and
 * the address fields.
 */
using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Services;

public class ServiceAddressSuggestionResponse
{
    public ServiceAddressSuggestions hits { get; set; }
}
public class ServiceAddressSuggestions
{
    /// <summary>
    /// This is an array, not a list, so its size is fixed once deserialized.
    /// </summary>
    public ServiceAddressSuggestion[] hit {get;set;}
}
public class ServiceAddressSuggestion
{
    public string id { get; set; }
    public CloudSearchAddress fields { get; set; }

}
