/*
 * Builds the stop-service page, marks the account icon as current in the navigation bar, and binds
 * the page to a view model taken from the app's locator.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views.StopService;

public partial class StopServiceIntolightPage : BaseContentPage
{
    StopServiceIntolightViewModel stopServiceIntolightViewModel;

    public StopServiceIntolightPage()
	{
		InitializeComponent();
		CurrentNavIcon = NavigationBarIconType.MyAccount;
		stopServiceIntolightViewModel = App.Locator.StopServiceIntolightViewModel;
		// Bindings declared in the XAML resolve against this view model once it is set as the
		// context.
		BindingContext = stopServiceIntolightViewModel;
    }
}
