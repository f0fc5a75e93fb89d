/*
 * Shows an FAQ answer's web page and turns the shared busy indicator on while each navigation runs
 * and off when it ends.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class FAQWebViewPage : BaseContentPage
{
    /// <summary>
    /// The url is the FAQ answer's page on the web site.
    /// </summary>
    public FAQWebViewPage(string url)
    {
        InitializeComponent();
        BindingContext = App.Locator.ExtendedViewModelBase;
        CurrentNavIcon = NavigationBarIconType.Home;
        webView.Source = url;
    }

    /// <summary>
    /// The cast holds because the constructor binds the page to ExtendedViewModelBase.
    /// </summary>
    void webOnNavigating(object sender, WebNavigatingEventArgs e)
    {
        ((ExtendedViewModelBase)BindingContext).IsActivityInProgress = true;
    }

    void webOnEndNavigating(object sender, WebNavigatedEventArgs e)
    {
        ((ExtendedViewModelBase)BindingContext).IsActivityInProgress = false;
    }
}
