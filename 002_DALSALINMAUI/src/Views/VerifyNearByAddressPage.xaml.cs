/*
 * Lists nearby addresses and lets the user pick one by tapping. Each tap restores the previously
 * tapped cell's look, highlights the new cell and its first label, shows the select button and
 * passes the cell's parent binding context to the view model as the selected address.
 */
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.ViewModels;
using System.Collections.Generic;
using System.Linq;
namespace DALSALIN.MAUI.Views;

public partial class VerifyNearByAddressPage : BaseContentPage
{
    /// <summary>
    /// Remembers the last highlighted cell so the next tap can restore its colours; it is null
    /// until the first tap.
    /// </summary>
    private StackLayout? previousCell;
    private VerifyNearByAddressPageViewModel verifyNearByAddressPageViewModel;
    public VerifyNearByAddressPage(List<LegacyVerifyAddressInfo> addressList)
    {
        InitializeComponent();
        CurrentNavIcon = Enums.NavigationBarIconType.Outage;
        verifyNearByAddressPageViewModel = App.Locator.VerifyNearByAddressPageViewModel;
        // Hidden until a tap makes a selection.
        verifyNearByAddressPageViewModel.IsSelectButtonVisible = false;
        BindingContext = verifyNearByAddressPageViewModel;
        verifyNearByAddressPageViewModel.AddressList = addressList;
    }
    void OnAddressTapped(object sender, EventArgs e)
    {
        if (previousCell is not null)
        {
            previousCell.BackgroundColor = Colors.Transparent;
            // Matches the exact Label type only, so a Label subclass child is not restyled.
            var previousLabel = previousCell.Children.FirstOrDefault(q => q.GetType() == typeof(Label)) as Label;
            if (previousLabel is not null)
            {
                previousLabel.FontAttributes = FontAttributes.None;
                previousLabel.TextColor = (Color)Resources["DefaultTextColor"];
            }
        }
        // The cast assumes the tap gesture sits on a StackLayout; any other sender throws
        // InvalidCastException.
        var cell = (StackLayout)sender;
        cell.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];
        var label = cell.Children.FirstOrDefault(q => q.GetType() == typeof(Label)) as Label;
        if (label is not null)
        {
            label.FontAttributes = FontAttributes.Bold;
            label.TextColor = (Color)Resources["AddressSelecctedTextColor"];
        }
        previousCell = cell;

        verifyNearByAddressPageViewModel.IsSelectButtonVisible = true;
        // The address comes from the parent's context, not the cell's own; a different context
        // type gives null.
        var selectedContext = cell.Parent.BindingContext as VerifyAddressInfoFormattedAddressMapper;
        verifyNearByAddressPageViewModel.SelectedAddress = selectedContext;
    }
}
