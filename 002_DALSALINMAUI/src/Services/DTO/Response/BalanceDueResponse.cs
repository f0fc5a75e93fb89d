/*
 * Two amounts: the amount due and the past-due amount.
 */
namespace DALSALIN.MAUI.Services.DTO.Response
{
    public class BalanceDueResponse
    {
        public double amountDue { get; set; }

        public double pastDue { get; set; }
    }
}
