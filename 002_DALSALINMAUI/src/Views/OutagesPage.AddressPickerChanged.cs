/*
 * Reacts to a change in the outage address picker by copying the view model's
 * AddressPickerSelectedAccount into Selectedpicker and then calling
 * MyOutageAddressPickerSelectionUpdated, but only for users with multiple accounts.
 */
using CommunityToolkit.Mvvm.Messaging;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.ViewModels;
using System.Collections.Concurrent;
using Location = DALSALIN.MAUI.Models.Location;

namespace DALSALIN.MAUI.Views;

public partial class OutagesPage : BaseContentPage
{
    private async void Picker_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            var _pickerAddress = (Picker)sender;
            // A null SelectedItem means the picker has no selection, so nothing is updated.
            if (outagesViewModel.HasMultipleAccounts && _pickerAddress.SelectedItem != null)
            {
                outagesViewModel.Selectedpicker = outagesViewModel.AddressPickerSelectedAccount;
                MyOutageAddressPickerSelectionUpdated();
            }
        }
        catch (Exception ex)
        {
            // Exceptions thrown from an async void handler cannot be observed by the caller, so
            // they are logged here.
            App.Telemetry.Error(ex, GetType(), nameof(Picker_SelectedIndexChanged));
        }
    }
}
