/*
 * Which bill view is shown: none, a history bill, or its insert.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum BillViewType
    {
        None,
        HistoryBillView,
        HistoryBillInsertView
    }
}
