/*
 * An empty class with no members.
 */
namespace DALSALIN.MAUI.Services.DTO.Response
{
    public class HeaderBillingModel
    {
    }
}
