using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Services.DTO.Response
{
    /// <summary>
    /// A row of the account history list: a bill, payment, arrangement or budget billing event.
    /// </summary>
    public class BillingAndPayment
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public DateTime Date { get; set; }

        public string Amount { get; set; }

        public string Activity { get; set; }

        public string ActivityType { get; set; }

        public string BillActivity { get; set; }

        public string BillType { get; set; }

        public string PaymentDueDate { get; set; }

        public bool ISVisibleNotes { get; set; }

        public Statement BillInfo { get; set; }
    }
}
