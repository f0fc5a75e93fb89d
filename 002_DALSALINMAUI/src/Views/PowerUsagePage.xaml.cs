/*
 * Shows an HTML page built by a template from an auth request, with the shared base view model
 * from the locator as binding context. Its navigation handlers toggle that model's
 * IsActivityInProgress flag, and each finished navigation runs script that strips and restyles
 * parts of the loaded page.
 */
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Services.DTO.Request;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views
{
    public partial class PowerUsagePage : BaseContentPage
    {
        public PowerUsagePage(WebViewAuthRequest webViewAuthRequest)
        {
            InitializeComponent();

            var _template = new oPowerPageTemplate() { Model = webViewAuthRequest };

            Title = Resx.AppResources.PowerUsagePageTitle;
            CurrentNavIcon = NavigationBarIconType.MyAccount;

            webViewHtml.Html = _template.GenerateString();
            BindingContext = App.Locator.ExtendedViewModelBase;
        }

        /// <summary>
        /// Raised when navigation starts; the flag stays set until webOnEndNavigating clears it.
        /// </summary>
        void webOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            (BindingContext as ExtendedViewModelBase).IsActivityInProgress = true;
        }

        void webOnEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            (BindingContext as ExtendedViewModelBase).IsActivityInProgress = false;
            //hidding header on oPower webview
            webView.EvaluateJavaScriptAsync("$('header, footer').remove();$('.user-account-info-wrapper').hide();$('.dalsalin-form-btn, .btn-action, .back-next-link .h8 a').css('font-size','16px');$('.form-step.current').css('margin','0');$('.body-l').css('text-align','left')");
        }

    }
}
