/*
 * An empty class with no members.
 */
namespace DALSALIN.MAUI.Services.DTO
{
    public class Summary
    {
    }
}
