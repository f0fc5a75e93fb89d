// The namespace that Models/Sitecore/FAQPageItem.cs names in a using; its texts are Resx.AppResources.
namespace DALSALIN.MAUI.Resources
{
}
