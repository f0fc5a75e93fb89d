/*
 * Enumerates four product kinds; Greenpower is value zero, the default.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum ProductType
    {
        Greenpower,
        RenewableNaturalGas,
        Solar,
        Carbon
    }
}
