/*
 * Binds the page to a view model taken from the app locator, gives it a callback that moves
 * screen-reader focus to the confirmation popup label, and forwards appearing and disappearing
 * events to it.
 */
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class EbillUnenrollPage : BaseContentPage
{
    private EbillUnenrollViewModel ebillunenrollViewModel;

    public EbillUnenrollPage()
    {
        try
        {
            InitializeComponent();
            CurrentNavIcon = Enums.NavigationBarIconType.MyAccount;

            this.ebillunenrollViewModel = App.Locator.EbillUnenrollViewModel;

            this.ebillunenrollViewModel.SetPopupSemanticFocus = SetPopupSemanticFocus;
            // Hides the confirmation popup whenever a page is built.
            this.ebillunenrollViewModel.IsConfirmationPopUpVisible = false;
            BindingContext = this.ebillunenrollViewModel;
        }
        catch(Exception ex)
        {
            // Errors are logged, not rethrown, so the page can exist without a binding context.
            App.Telemetry.Error(ex, GetType(), ".ctor");
        }       
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Runs the load initializer before the appearing logic.
        await ebillunenrollViewModel.OnLoadInitializer(true);
        await ebillunenrollViewModel.OnAppearingAsync();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        ebillunenrollViewModel.OnDisappearingAsync();
    }

    private void SetPopupSemanticFocus()
    {
        this.confirmationPopupLbl.SetSemanticFocus();
    }
}
