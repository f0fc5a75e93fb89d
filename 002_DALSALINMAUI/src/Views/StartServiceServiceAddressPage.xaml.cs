/*
 * Runs a page where the user enters a service address and picks one from a list, bound to the view
 * model taken from App.Locator. Tapping a row highlights it, clears the highlight on the previous
 * row, shows the green next button and stores the row's address as the view model's
 * SelectedAddress. OnAppearing resets view model state, attaches text-changed behaviours to the
 * four entry fields, subscribes to the view model's events and then awaits its OnAppearingAsync.
 * OnDisappearing clears those behaviours and removes both subscriptions. Choosing a suggestion
 * copies its parts into the entry fields.
 */
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.ViewModels;
using System;

namespace DALSALIN.MAUI.Views;

public partial class StartServiceServiceAddressPage : BaseContentPage
{
    /// <summary>
    /// Row highlighted by the last tap, kept so the next tap or the reset event can undo its
    /// styling; null until the first tap.
    /// </summary>
    private StackLayout previousCell;
    /// <summary>
    /// The same object becomes the BindingContext, so the XAML bindings and these handlers act on
    /// one view model.
    /// </summary>
    private StartServiceServiceAddressViewModel startServiceServiceAddressPage;

    public StartServiceServiceAddressPage()
    {
        try
        {
            InitializeComponent();
            CurrentNavIcon = Enums.NavigationBarIconType.MyAccount;
        }

        catch (Exception ex)
        {
            var message = ex.Message;
        }
        startServiceServiceAddressPage = App.Locator.StartServiceServiceAddressViewModel;
        BindingContext = startServiceServiceAddressPage;
        nextButton.IsVisible = false; // to not display Green button
        nextButtongrey.IsVisible = true;
    }

    private void OnAddressTapped(object sender, EventArgs e)
    {
        // Any tap counts as a selection, so the active button replaces the grey one.
        nextButton.IsVisible = true;
        nextButtongrey.IsVisible = false;
        if (previousCell != null)
        {
            previousCell.BackgroundColor = Colors.Transparent;

            // The first Label child is treated as the row's text; a row without one only gets its
            // background reset.
            if ((previousCell as StackLayout)?.Children.FirstOrDefault(q => q.GetType() == typeof(Label)) is Label previousLabel)
            {
                previousLabel.FontAttributes = FontAttributes.None;
                previousLabel.TextColor = Application.Current.RequestedTheme == AppTheme.Dark ?
                    (Color)Resources["HeadlineUnSelectedDarkTextColor"] : (Color)Resources["DefaultTextColor"];
            }
        }

        // The cast assumes the tap came from a StackLayout row and throws for any other sender.
        var s = (StackLayout)sender;
        var label = s.Children.FirstOrDefault(q => q.GetType() == typeof(Label)) as Label;

        // Background and text resource keys are chosen by the current theme.
        if (Application.Current.RequestedTheme == AppTheme.Dark)
        {
            s.BackgroundColor = (Color)Resources["AddressSelectedDarkBackgroundColor"];
            if (label != null)
            {
                label.FontAttributes = FontAttributes.Bold;
                label.TextColor = (Color)Resources["HeadlineSelectedDarkTextColor"];
            }
        }
        else
        {
            s.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];
            if (label != null)
            {
                label.FontAttributes = FontAttributes.Bold;
                label.TextColor = (Color)Resources["AddressSelecctedTextColor"];
            }
        }

        previousCell = s;
        // The address comes from the parent's binding context; if that isn't a
        // FormattedServiceAddress, SelectedAddress becomes null.
        var model = s.Parent.BindingContext as FormattedServiceAddress;
        startServiceServiceAddressPage.SelectedAddress = model;

    }

    protected async override void OnAppearing()
    {
        startServiceServiceAddressPage.IsVerifyNearByAddressVisible = false;
        startServiceServiceAddressPage.ResetPage();
        startServiceServiceAddressPage.IsAddressSuggestionsShowing = false;
        // A behaviour is added only when the collection is empty, so repeated appearances don't
        // stack duplicates; OnDisappearing empties them again.
        if (ServiceAddressLineOneEntryField.Behaviors.Count == 0)
        {
            ServiceAddressLineOneEntryField.Behaviors.Add(ServiceAddressTextChangedBehaviour);
        }
        if (UnitEntryField.Behaviors.Count == 0)
        {
            UnitEntryField.Behaviors.Add(UnitTextChangedBehaviour);
        }
        if (CityEntryField.Behaviors.Count == 0)
        {
            CityEntryField.Behaviors.Add(CityTextChangedBehaviour);
        }
        if (ZipCodeEntryField.Behaviors.Count == 0)
        {
            ZipCodeEntryField.Behaviors.Add(ZipCodeTextChangedBehaviour);
        }

        // Removing before adding leaves exactly one subscription even if OnAppearing runs twice in
        // a row.
        startServiceServiceAddressPage.ResetSelectedCellEvent -= ResetPreviouslySelectedListItem;
        startServiceServiceAddressPage.ResetSelectedCellEvent += ResetPreviouslySelectedListItem;

        startServiceServiceAddressPage.ScrollToValidatedVerifyAddressListView += ScrollToValidatedServiceAddressListView;
        // Called after the subscriptions, so any event it raises reaches this page's handlers.
        await startServiceServiceAddressPage.OnAppearingAsync();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        ServiceAddressLineOneEntryField.Behaviors.Clear();
        UnitEntryField.Behaviors.Clear();
        CityEntryField.Behaviors.Clear();
        ZipCodeEntryField.Behaviors.Clear();

        startServiceServiceAddressPage.ResetSelectedCellEvent -= ResetPreviouslySelectedListItem;
        startServiceServiceAddressPage.ScrollToValidatedVerifyAddressListView -= ScrollToValidatedServiceAddressListView;

    }

    /// <summary>
    /// Raised by the view model; hides the green button and undoes the row styling, but
    /// previousCell keeps its reference.
    /// </summary>
    private void ResetPreviouslySelectedListItem(object sender, EventArgs args)
    {
        nextButton.IsVisible = false; // to not display Green button
        nextButtongrey.IsVisible = true;
        try
        {
            if (previousCell != null)
            {
                previousCell.BackgroundColor = Colors.Transparent;
                if ((previousCell as StackLayout)?.Children.FirstOrDefault(q => q.GetType() == typeof(Label)) is Label previousLabel)
                {
                    previousLabel.FontAttributes = FontAttributes.None;
                    previousLabel.TextColor = (Color)Resources["DefaultTextColor"];
                }
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(ResetPreviouslySelectedListItem));
        }
    }

    private async void ScrollToValidatedServiceAddressListView(object sender, EventArgs e)
    {
        // Waits half a second, then animates lastElementOnPage into view; as an async void
        // handler, its exceptions don't reach the code that raised the event.
        await Task.Delay(500);
        await scrollServiceAddress.ScrollToAsync(lastElementOnPage, ScrollToPosition.MakeVisible, true);

    }

    private void ServiceAddressAutoCompleteDropDown_ItemSelected(object sender, EventArgs e)
    {
        try
        {
            // The row's binding context is expected to be a suggestion's full_address string,
            // matched against each trimmed full_address; with no match selectedAddress is null,
            // the next line throws, and the catch logs it with the fields unchanged.
            var bindingContext = (sender as StackLayout)?.BindingContext;
            var selectedAddress = startServiceServiceAddressPage.SuggestedAddresses.FirstOrDefault(x => x.full_address.Trim() == (string)bindingContext);
            // House "12" and street "Main St" give "12 Main St"; an empty house gives " Main St",
            // trimmed to "Main St".
            startServiceServiceAddressPage.lastAddress1Value = (selectedAddress.house + ' ' + selectedAddress.street).Trim();
            ServiceAddressLineOneEntryField.Text = startServiceServiceAddressPage.lastAddress1Value;
            CityEntryField.Text = selectedAddress.city;
            ZipCodeEntryField.Text = selectedAddress.postal;
            UnitEntryField.Text = selectedAddress.unit;
            startServiceServiceAddressPage.IsAddressSuggestionsShowing = false;
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(ServiceAddressAutoCompleteDropDown_ItemSelected));
        }
    }
}
