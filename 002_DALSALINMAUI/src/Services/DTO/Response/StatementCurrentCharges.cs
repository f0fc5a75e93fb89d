/*
 * One charge: a charge type name and its amount.
 */
namespace DALSALIN.MAUI.Services.DTO.Response
{
    public class StatementCurrentCharges
    {
        public string ChargeType { get; set; }

        public double Amount { get; set; }
    }
}
