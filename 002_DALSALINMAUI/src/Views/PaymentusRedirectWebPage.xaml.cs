using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Services.DTO.Request;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class PaymentusRedirectWebPage : BaseContentPage
{
    readonly PaymentusRedirectWebViewModel paymentusRedirectWebViewModel;

    /// <summary>
    /// The request's destination is the payment site's address, carrying the SSO token.
    /// </summary>
    public PaymentusRedirectWebPage(PaymentusWebViewRequest request)
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.MyBill;
        paymentusRedirectWebViewModel = App.Locator.PaymentusRedirectWebViewModel;
        BindingContext = paymentusRedirectWebViewModel;
        webView.Source = request.Destination;
    }

    void webOnNavigating(object sender, WebNavigatingEventArgs e)
    {
        // The payment site's close and logo links come back as addresses carrying a redirect
        // identifier; they leave the web view for the matching page of the app.
        if (paymentusRedirectWebViewModel.ShouldRedirect(e.Url))
        {
            e.Cancel = true;
            paymentusRedirectWebViewModel.ManageNavigation(e.Url);
            return;
        }
        paymentusRedirectWebViewModel.IsActivityInProgress = true;
    }

    void webOnEndNavigating(object sender, WebNavigatedEventArgs e)
    {
        paymentusRedirectWebViewModel.IsActivityInProgress = false;
    }
}
