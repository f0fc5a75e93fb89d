/*
 * Installation kinds; UNKNOWN is zero, so it is the default value.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum InstallationType
    {
        UNKNOWN,
        ELECTRIC,
        GAS,
        LEASE,
        INTOLIGHT,
        OTHER
    }
}
