/*
 * Account count status against five; Unknown is zero, the default value.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum MoreFiveAccountsStatus
    {
        Unknown,
        LessThanOrEqualToFive,
        MoreThanFive
    }
}
