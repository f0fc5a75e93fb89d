/*
 * Builds the outage confirmation page and binds it to the view model from App.Locator, passing
 * that view model the address it was given.
 */
using DALSALIN.MAUI.ViewModels;
using DALSALIN.MAUI.Enums;
using Microsoft.Maui.Controls.Xaml;

namespace DALSALIN.MAUI.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ConfirmationOutagePage : BaseContentPage
{
    private ConfirmationOutageViewModel confirmationOutageViewModel;
    /// <summary>
    /// Chains with null, so the view model's CompleteAddress is set to null.
    /// </summary>
    public ConfirmationOutagePage() : this(null)
    {
    }

    public ConfirmationOutagePage(string completeaddress)
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.Outage;
        confirmationOutageViewModel = App.Locator.ConfirmationOutageViewModel;
        BindingContext = confirmationOutageViewModel;
        App.Locator.ConfirmationOutageViewModel.CompleteAddress = completeaddress;
    }
}
