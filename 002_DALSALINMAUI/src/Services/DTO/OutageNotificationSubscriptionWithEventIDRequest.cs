/*
 * Like the device-location subscription request, but it identifies the outage by an order id
 * string.
 */
namespace DALSALIN.MAUI.Services.DTO
{
    public class OutageNotificationSubscriptionWithEventIDRequest
    {
        public string email { get; set; }

        public string phoneNumber { get; set; }

        public string orderId { get; set; }
    }
}
