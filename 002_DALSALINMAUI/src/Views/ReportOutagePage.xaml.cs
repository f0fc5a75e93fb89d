/*
 * Code-behind for the outage report page. The constructor binds the page to the view model from
 * App.Locator. The appearing and disappearing hooks pass the page lifecycle on to that view model
 * and to the notification view. Two dropdown handlers copy a suggested address into the address,
 * city, zip and unit fields, then hide the suggestions.
 */
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;
using DALSALIN.MAUI.Services;
using System;
using System.Linq;

namespace DALSALIN.MAUI.Views;

public partial class ReportOutagePage : BaseContentPage
{
	private ReportOutageViewModel reportOutageViewModel;

	public ReportOutagePage()
	{
		try
		{
			InitializeComponent();

			CurrentNavIcon = NavigationBarIconType.Outage;

			reportOutageViewModel = App.Locator.ReportOutageViewModel;
			BindingContext = reportOutageViewModel;
		}
		catch (Exception ex)
		{
			App.Telemetry.Error(ex, GetType(), ".ctor");
		}

	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();
		// The notification holder is called only after the view model's appearing work has
		// finished.
		await reportOutageViewModel.OnAppearingAsync();
		outageNotificationViewHolder.ParentPageOnAppearing();
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		reportOutageViewModel.OnDisappearingAsync();
		reportOutageViewModel.ResetEntryPage();
	}

	private void ServiceAddressAutoCompleteDropDown_ItemSelected(object sender, SelectedItemChangedEventArgs e)
	{
		CloudSearchAddress suggesAddress = reportOutageViewModel.SuggestedAddresses[e.SelectedItemIndex];
		// Trim drops the joining space when one part is empty. For example, house "" and street
		// "Main St" give " Main St", which becomes "Main St".
		reportOutageViewModel.lastAddress1Value = (suggesAddress.house + " " + suggesAddress.street).Trim();
		ServiceAddressLineOneEntryField.Text = reportOutageViewModel.lastAddress1Value;
		CityEntryField.Text = suggesAddress.city;
		ZipCodeEntryField.Text = suggesAddress.postal;
		UnitEntryField.Text = suggesAddress.unit;
		reportOutageViewModel.IsAddressSuggestionsShowing = false;
	}

	private void ServiceAddressAutoCompleteDropDown_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		try
		{
			string selected = e.CurrentSelection[0] as string;
			// The trimmed full_address is compared with the selected text. If nothing matches,
			// selectedAddress is null, the fields are cleared to null and the first line becomes
			// "".
			var selectedAddress = reportOutageViewModel.SuggestedAddresses.Where(x => x.full_address.Trim().Equals(selected)).FirstOrDefault();

			reportOutageViewModel.lastAddress1Value = (selectedAddress?.house + " " + selectedAddress?.street).Trim();
			ServiceAddressLineOneEntryField.Text = reportOutageViewModel.lastAddress1Value;
			CityEntryField.Text = selectedAddress?.city;
			ZipCodeEntryField.Text = selectedAddress?.postal;
			UnitEntryField.Text = selectedAddress?.unit;
			reportOutageViewModel.IsAddressSuggestionsShowing = false;
		}
		catch (Exception ex)
		{
			App.Telemetry.Error(ex, GetType(), nameof(ServiceAddressAutoCompleteDropDown_SelectionChanged));
		}
	}
}
