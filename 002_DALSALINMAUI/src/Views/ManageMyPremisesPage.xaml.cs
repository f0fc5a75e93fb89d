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

    void gobtn_Clicked(object sender, EventArgs e)
    {
        App.Locator.ManageMyPremisesViewModel.GoCommand.Execute(((Button)sender).CommandParameter);
    }
}
