/*
 * Loads the requested URL under the given title, flags the shared view model busy while
 * navigating, then strips header and footer by script before showing the view.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class WebviewWithUrlPage : BaseContentPage
{
	public WebviewWithUrlPage((string url, string name) request)
	{
		InitializeComponent();
		BindingContext = App.Locator.ExtendedViewModelBase;
		Title = request.name;

		webView.Source = request.url;

		// Stays hidden until webOnEndNavigating runs, so the page appears only after the strip
		// script is sent.
		webView.IsVisible = false;

		CurrentNavIcon = NavigationBarIconType.Home;
	}

	void webOnNavigating(object sender, WebNavigatingEventArgs e)
	{
		(BindingContext as ExtendedViewModelBase)!.IsActivityInProgress = true;
	}

	void webOnEndNavigating(object sender, WebNavigatedEventArgs e)
	{
		(BindingContext as ExtendedViewModelBase)!.IsActivityInProgress = false;
		// The script calls the page's own $ function, jQuery-style, on header and footer elements.
		webView.EvaluateJavaScriptAsync("$('header').remove();$('footer').remove();");
		webView.IsVisible = true;
	}
}
