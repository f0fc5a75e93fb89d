/*
 * Wraps a list of PaymentMS entries under the name history.
 */
using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Services.DTO.Response
{
    public class PaymentHistoryResponse
    {
        public List<PaymentMS> history { get; set; }
    }
}
