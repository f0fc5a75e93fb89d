using Microsoft.Maui.Controls;

namespace DALSALIN.MAUI.Views
{
    /// <summary>
    /// The app's navigation container; NavigationService pushes and pops every page on it.
    /// </summary>
    public class CustomNavigationView : NavigationPage
    {
        public CustomNavigationView(Page root) : base(root is NavigationPage navigationPage ? navigationPage.RootPage : root)
        {
        }
    }
}
