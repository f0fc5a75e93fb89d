/*
 * Holds the numeric status code from a mailing address update.
 */
namespace DALSALIN.MAUI.Services
{
    public class UpdateMailingAddressResponse
    {
        public int StatusCode { get; set; }
    }
}
