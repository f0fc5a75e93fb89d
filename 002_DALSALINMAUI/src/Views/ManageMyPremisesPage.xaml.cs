using DALSALIN.MAUI.Behaviors.Attached;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Extensions;

namespace DALSALIN.MAUI.Views;

public partial class ManageMyPremisesPage : BaseContentPage
{
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await App.Locator.ManageMyPremisesViewModel.OnLoadInitializer();
    }

    void goButton_Clicked(object sender, EventArgs e)
    {
        // The row's premise goes to the view model as the chosen action on that premise.
        var premises = (ViewModels.ManageMyPremisesViewModel.Premises)((Button)sender).CommandParameter;
        App.Locator.ManageMyPremisesViewModel.GoCommand.Execute(new Models.ManagePremises
        {
            ServiceAddress = premises.Premisesaddress + " " + premises.CityandZip,
            ServiceAddressValue = premises.ServiceAddress,
            AccountNumber = premises.InstallaccountNumber,
            SelectedPickerItem = premises.SelectedAction,
            // A pending start's row shows "Move in Date: " before the date; the change page reads the date alone.
            MoveInDate = premises.MoveInDate?.Replace("Move in Date: ", "")
        });
    }
}
