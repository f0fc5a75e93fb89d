using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class CreateAccountCredentialsPage : BaseContentPage
{
    /// <summary>
    /// The account info comes from the first step; the page it names is opened once the account
    /// is created.
    /// </summary>
    public CreateAccountCredentialsPage(CreateAccountInfo accountInfo)
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.CreateAccount;
        var viewModel = App.Locator.CreateAccountCredentialsViewModel;
        viewModel.ResetContents();
        viewModel.AccountInfo = accountInfo;
        viewModel.DestinationPage = accountInfo?.DestinationNavigationPage;
        BindingContext = viewModel;
    }
}
