/*
 * Builds the stop-service date selection screen, binding it to a view model taken from the app
 * locator and having that view model fill its date range during construction.
 */
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views.StopService;

public partial class StopServiceDateSelectionPage : BaseContentPage
{
    StopServiceDateSelectionViewModel stopServiceDateSelectionViewModel;
    public StopServiceDateSelectionPage()
	{
		InitializeComponent();
        CurrentNavIcon = Enums.NavigationBarIconType.MyAccount;
        stopServiceDateSelectionViewModel = App.Locator.StopServiceDateSelectionViewModel;
        BindingContext = (object)stopServiceDateSelectionViewModel;
        // Runs after BindingContext is assigned, so the page is already bound when the view model
        // fills its date range.
        stopServiceDateSelectionViewModel.PopulateStopServiceDateRange();
    }
}
