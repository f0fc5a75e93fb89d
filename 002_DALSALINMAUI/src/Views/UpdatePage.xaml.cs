/*
 * Binds this page to the locator's update view model and runs that model's appearing work after
 * configuring navigation, with the bar shown only on iOS. Back presses close the app rather than
 * navigating.
 */
#region

using DALSALIN.MAUI.ViewModels;

#endregion

namespace DALSALIN.MAUI.Views;

public partial class UpdatePage : BaseContentPage
{
    #region Constructor

    public UpdatePage()
    {
        InitializeComponent();

        viewModel = App.Locator.UpdateAppViewModel;
        BindingContext = viewModel;
    }

    #endregion

    #region Properties

    private readonly UpdateAppViewModel viewModel;

    #endregion

    #region Public methods

    protected override async void OnAppearing()
    {
        if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
        {
            NavigationPage.SetHasNavigationBar(this, true);
        }
        else
        {
            NavigationPage.SetHasNavigationBar(this, false);
        }

        NavigationPage.SetHasBackButton(this, false);

        base.OnAppearing();
        await viewModel.OnAppearingAsync();
    }

    protected override bool OnBackButtonPressed()
    {
        App.Locator.CloseApplication?.closeApplication();
        // Returning true marks the press handled, so no back navigation occurs even when
        // CloseApplication is null.
        return true;
    }

    #endregion

}
