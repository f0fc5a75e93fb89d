/*
 * Wraps a single OutageStatusMicroModel under the name status.
 */
namespace DALSALIN.MAUI.Services.DTO
{
    public class OutageStatusMicroResponse
    {
        public OutageStatusMicroModel status { get; set; }
    }
}
