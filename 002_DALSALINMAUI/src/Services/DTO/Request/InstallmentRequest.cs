/*
 * One instalment: a payment amount and its due date as a string.
 */
namespace DALSALIN.MAUI.Services.DTO.Request
{
    public class InstallmentRequest
    {
        public double Payment { get; set; }

        public string DueDate { get; set; }
    }
}
