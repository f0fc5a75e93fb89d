/*
 * Pairs a statement with its account number and the bill view type to show it in.
 */
using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.Models
{
    public class BillInfoMapper
    {
        public BillViewType BillType { get; set; }
        public string AccountNumber { get; set; }
        public Statement BillInfo { get; set; }
    }
}
