/*
 * Enumerates three partner categories; residential is value zero.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum PartnerCategory
    {
        residential,
        organization,
        authorizedContact
    }
}
