using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

/// <inheritdoc />
public partial class AppStartupPage : BaseContentPage
{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="navigationService">An implementation of <see cref="IDalsalinNavigationService"/></param>
    /// <param name="dialogService">An implementation of <see cref="IDialogService"/></param>
    public AppStartupPage(IDalsalinNavigationService navigationService, IDialogService dialogService)
    {
        this.InitializeComponent();
        // The view model is created here rather than injected.
        this.BindingContext = new AppStartupViewModel(navigationService, dialogService);
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // If BindingContext is not an AppStartupViewModel, the null-conditional yields a null Task
        // and awaiting it throws NullReferenceException.
        await (this.BindingContext as AppStartupViewModel)?.OnAppearingAsync();
    }
}
