/*
 * Arrangement intervals whose values are days: 7, 14 and 28.
 */
namespace DALSALIN.MAUI.Models
{
    public enum ArrangementType
    {
        Weekly = 7,
        BiWeekly = 14,
        Monthy = 28
    }
}
