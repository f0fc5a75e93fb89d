/*
 * Plain body carrying session id, transaction id, account number and ZIP code under their property
 * names.
 */
namespace DALSALIN.MAUI.Services.DTO.Request
{
    public class BillMatrixForAnonymousRequest
    {
        public string SessionId { get; set; }
        public string TransactionId { get; set; }
        public string AccountNumber { get; set; }
        public string ZipCode { get; set; }
    }
}
