/*
 * Page that marks the create-account navigation icon as current and binds its XAML to a view model
 * from the app locator.
 */
using DALSALIN.MAUI.ViewModels;
namespace DALSALIN.MAUI.Views;

public partial class StartMoveStopLandingPage : BaseContentPage
{
    private StartMoveStopLandingPageViewModel startMoveStopLandingPageViewModel;

    public StartMoveStopLandingPage()
    {
        InitializeComponent();
        this.CurrentNavIcon = Enums.NavigationBarIconType.CreateAccount;
        startMoveStopLandingPageViewModel = App.Locator.StartMoveStopLandingPageViewModel;
        // The page's XAML elements bind against this locator view model.
        BindingContext = startMoveStopLandingPageViewModel;
    }
}
