/*
 * Code-behind for the e-bill enrollment page, which binds the view model taken from App.Locator,
 * gives it a callback that moves screen-reader focus to the confirmation popup label, and passes
 * page appearing and disappearing events on to it.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class EbillEnrollPage : BaseContentPage
{
    private readonly EbillEnrollViewModel ebillEnrollViewModel;

    public EbillEnrollPage()
    {
        try
        {
            InitializeComponent();
            CurrentNavIcon = NavigationBarIconType.MyAccount;
            ebillEnrollViewModel = App.Locator.EbillEnrollViewModel;
            // Lets the view model move accessibility focus to the popup label without holding a
            // reference to the view.
            ebillEnrollViewModel.SetPopupSemanticFocus = SetPopupSemanticFocus;
            // Hides the popup on construction, since the view model from the locator may keep
            // earlier state.
            ebillEnrollViewModel.IsConfirmationPopUpVisible = false;
            BindingContext = ebillEnrollViewModel;
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), ".ctor");
        }
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing(); //DO NOT REMOVE THIS LINE
        await ebillEnrollViewModel.OnAppearingAsync();
        // Runs only after OnAppearingAsync has completed.
        await ebillEnrollViewModel.OnLoadInitializer(true);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        ebillEnrollViewModel.OnDisappearingAsync();
    }

    private void SetPopupSemanticFocus() => confirmationPopupLbl.SetSemanticFocus();
}
