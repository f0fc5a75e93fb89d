/*
 * A subscription request keyed by device location id, with an email and a phone number.
 */
namespace DALSALIN.MAUI.Services.DTO
{
    public class OutageNotificationSubscriptionRequest
    {
        public string email { get; set; }

        public string phoneNumber { get; set; }

        public long deviceLocationId { get; set; }
    }
}
