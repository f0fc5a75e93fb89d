/*
 * Shows a confirmation message after the service start date changes, binding the page to a view
 * model from the app locator. When the page appears, it removes the earlier date-change page from
 * the navigation stack.
 */
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class ChangeStartServiceDateConfirmationPage : BaseContentPage
{
    private ChangeStartDateConfirmationViewModel changeStartServiceDateConfirmationPage;
    
	public ChangeStartServiceDateConfirmationPage(string newDate)
	{
		InitializeComponent();
        CurrentNavIcon = Enums.NavigationBarIconType.MyAccount;

        changeStartServiceDateConfirmationPage = App.Locator.ChangeStartDateConfirmationViewModel;
        // The message is the localized success text, then a space, then newDate exactly as passed
        // in.
        changeStartServiceDateConfirmationPage.ContentWithNewDate = $"{Resx.AppResources.ChangeMoveInDateSuccessMessage} {newDate}";
        BindingContext = changeStartServiceDateConfirmationPage;
    }

    protected override void OnAppearing()
    {
		try
		{
            var navService = (Services.NavigationService)App.Locator.NavigationService;
            var stackNavigationPage = navService.NavigationPage;

            // First throws if no page of that type is on the stack; the catch then logs it and
            // leaves the stack as it is.
            var objectRemove=stackNavigationPage.Navigation.NavigationStack.First(q => q.GetType()== navService.GetTypeFromKey("StartDateChangePage")); 
            Navigation.RemovePage(objectRemove);
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), "OnAppearing");
        }
    }
}
