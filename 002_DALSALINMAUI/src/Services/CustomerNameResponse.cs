/*
 * Holds a customer's full name as returned by the service.
 */
namespace DALSALIN.MAUI.Services;

public class CustomerNameResponse
{
    public string FullName { get; set; }
}
