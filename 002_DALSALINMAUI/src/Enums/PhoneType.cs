/*
 * Lists phone kinds; NONE is value zero, the default.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum PhoneType
    {
        NONE,
        HOME,
        CELL,
        WORK
    }
}
