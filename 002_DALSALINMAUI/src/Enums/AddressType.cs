/*
 * Address kinds; the only member defined is uSStandard, the default.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum AddressType
    {
        uSStandard
    }
}
