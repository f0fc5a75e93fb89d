/*
 * FAQ display modes; TopThreeMode, the only member, is the default.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum FAQViewMode
    {
        TopThreeMode
    }
}
