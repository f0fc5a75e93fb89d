/*
 * Binds this page to a view model taken from the app-wide locator and, each time the page appears,
 * resets that view model and then reinitializes it.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using DALSALIN.MAUI.ViewModels;
using System;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.Views;

public partial class StartServiceSummaryPage : BaseContentPage
{
	private StartServiceSummaryViewModel ssSummaryVM;
	public StartServiceSummaryPage()	{

		try
		{
			InitializeComponent();
			this.CurrentNavIcon = NavigationBarIconType.MyAccount;
			ssSummaryVM = App.Locator.StartServiceSummaryViewModel;
			this.BindingContext = ssSummaryVM;
		}
		catch (Exception ex)
		{
			string m = ex.Message;

		}
	}
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The reset runs before the load on every appearance, so content left from an earlier
        // visit is cleared before loading again.
        ssSummaryVM.ResetContent();
        ssSummaryVM.OnLoadInitialize();
    }
}
