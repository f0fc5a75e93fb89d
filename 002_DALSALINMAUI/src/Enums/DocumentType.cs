/*
 * Document kinds; AccountStatement is the only member and the default value.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum DocumentType
    {
        AccountStatement
    }
}
