/*
 * Service kinds G, E, Both or None; G is zero.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum ServiceType
    {
        G,
        E,
        Both,
        None
    }
}
