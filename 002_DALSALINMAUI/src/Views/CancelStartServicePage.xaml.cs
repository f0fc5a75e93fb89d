/*
 * Builds the page for cancelling a pending start-service request, binding it to a view model from
 * App.Locator filled with the premises' address and account number.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class CancelStartServicePage : BaseContentPage
{
    CancelStartServiceViewModal cancelStartServiceViewModal;

    public CancelStartServicePage(ManagePremises managePremises)
    {
        try
        {
            InitializeComponent();
            CurrentNavIcon = NavigationBarIconType.MyAccount;
            cancelStartServiceViewModal = App.Locator.CancelStartServiceViewModal;
            BindingContext = cancelStartServiceViewModal;
            // A null managePremises throws here, leaving AccountNumber unset.
            cancelStartServiceViewModal.Address = "You are choosing to cancel your request to start service at:" + managePremises.ServiceAddress;
            cancelStartServiceViewModal.AccountNumber = managePremises.AccountNumber;
        }
        catch (Exception ex)
        {
            // Exceptions are logged and swallowed, so the caller still gets a page, possibly
            // partly set up.
            App.Telemetry.Error(ex, GetType(), ".ctor");
        }
    }
}
