/*
 * Lists six relationship kinds, with other as the catch-all.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum Relationship
    {
        spouse,
        roommate,
        propertyManager,
        employee,
        president,
        other
    }
}
