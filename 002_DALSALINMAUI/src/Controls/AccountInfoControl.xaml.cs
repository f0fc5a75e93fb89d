/*
 * Shows one account's name, number, address, unit, balance, balance title and credit text through
 * bindable properties, and hosts an account picker that callers reach through AccountsPicker.
 * Focus events on the picker rotate a drop-down arrow and switch its label between show-more and
 * show-less text. On Android, a selection change resets that indicator, unfocuses the picker and
 * sends the chosen AccountInfo as a SelectedAccountChanged message through the default
 * weak-reference messenger. When the control loses its handler, the picker's item and selection
 * bindings are removed.
 */
using System;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

using System;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Graphics;
using DALSALIN.MAUI.Converters.ValueConverters;

using DALSALIN.MAUI.Messages;
using Microsoft.Maui.Controls.Shapes;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Controls;

public partial class AccountInfoControl : ContentView
{
    /// <summary>
    /// The four text properties default to string.Empty, so an unbound control reads an empty
    /// string rather than null.
    /// </summary>
    public static readonly BindableProperty AccountNameProperty = BindableProperty.Create(nameof(AccountName),
                                                 typeof(string),
                                                 typeof(AccountInfoControl),
                                                 string.Empty,
                                                 BindingMode.OneWay);
    public static readonly BindableProperty AccountNumberProperty = BindableProperty.Create(nameof(AccountNumber),
                                                 typeof(string),
                                                 typeof(AccountInfoControl),
                                                 string.Empty,
                                                 BindingMode.OneWay);

    public static readonly BindableProperty AddressProperty = BindableProperty.Create(nameof(Address),
                                                 typeof(string),
                                                 typeof(AccountInfoControl),
                                                 string.Empty,
                                                 BindingMode.OneWay);

    public static readonly BindableProperty UnitNumberProperty = BindableProperty.Create(nameof(UnitNumber),
                                                 typeof(string),
                                                 typeof(AccountInfoControl),
                                                 string.Empty,
                                                 BindingMode.OneWay);


    /// <summary>
    /// Defaults to null, so an unset balance can be told apart from a balance of zero; no mode is
    /// given, so Create's default mode applies.
    /// </summary>
    public static readonly BindableProperty PaymentBalanceProperty = BindableProperty.Create(nameof(PaymentBalance),
                                                                                              typeof(double?),
                                                                                              typeof(AccountInfoControl),
                                                                                              default(double?));


    public static readonly BindableProperty BalanceTitleProperty = BindableProperty.Create(nameof(BalanceTitle),
                                                                                              typeof(string),
                                                                                              typeof(AccountInfoControl),
                                                                                              string.Empty);

    /// <summary>
    /// Despite its name this holds a string, not a flag, and defaults to empty.
    /// </summary>
    public static readonly BindableProperty ShouldDisplayCreditTextProperty =
        BindableProperty.Create(nameof(ShouldDisplayCreditText),
                                typeof(string),
                                typeof(AccountInfoControl),
                                string.Empty);


    public string AccountName
    {
        get => (string)GetValue(AccountNameProperty);
        set => SetValue(AccountNameProperty, value);
    }

    public string AccountNumber
    {
        get => (string)GetValue(AccountNumberProperty);
        set => SetValue(AccountNumberProperty, value);
    }

    public string Address
    {
        get => (string)GetValue(AddressProperty);
        set => SetValue(AddressProperty, value);
    }

    public string UnitNumber
    {
        get => (string)GetValue(UnitNumberProperty);
        set => SetValue(UnitNumberProperty, value);
    }

    public double? PaymentBalance
    {
        get => (double?)GetValue(PaymentBalanceProperty);
        set => SetValue(PaymentBalanceProperty, value);
    }

    public string BalanceTitle
    {
        get => (string)GetValue(BalanceTitleProperty);
        set => SetValue(BalanceTitleProperty, value);
    }

    public string ShouldDisplayCreditText
    {
        get => (string)GetValue(ShouldDisplayCreditTextProperty);
        set => SetValue(ShouldDisplayCreditTextProperty, value);
    }

    public AccountInfoControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Exposes the XAML-named picker so code outside this control can reach it.
    /// </summary>
    public AccountsPicker AccountsPicker => accountsDdl;

    /// <summary>
    /// A page that has left the stack loses its handlers but would keep its picker bound to the
    /// shared view model: no longer following the account list, the picker would clamp the
    /// selection to the accounts it last knew and send that other account back. Its bindings end
    /// with its handler.
    /// </summary>
    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();
        if (Handler == null)
        {
            // Only these two picker bindings are removed; any other bindings on the picker stay in
            // place.
            accountsDdl.RemoveBinding(Microsoft.Maui.Controls.Picker.SelectedItemProperty);
            accountsDdl.RemoveBinding(Microsoft.Maui.Controls.Picker.ItemsSourceProperty);
        }
    }

    void Handle_Unfocused(object sender, FocusEventArgs e)
    {
        // RotateTo starts an animation that is not awaited, so the label text changes while the
        // arrow is still turning back to 0 degrees.
        DropDownIcon.RotateTo(0);
        DropDownLabel.Text = AppResources.DropDownLabelShowMore;
    }

    void Handle_Focused(object sender, FocusEventArgs e)
    {
        // A turn of 180 degrees points the arrow the other way while the list is open;
        // Handle_Unfocused returns it to 0.
        DropDownIcon.RotateTo(180);
        DropDownLabel.Text = AppResources.DropDownLabelShowLess;
    }

    void accountsDdl_SelectedIndexChanged(System.Object sender, System.EventArgs e)
    {
        // Only Android acts on a selection change here; on other platforms this handler does
        // nothing.
        if(DeviceInfo.Current.Platform == DevicePlatform.Android)
        {
            // Sets the same closed-state arrow and label that Handle_Unfocused sets, before the
            // picker is unfocused.
            DropDownIcon.RotateTo(0);
            DropDownLabel.Text = AppResources.DropDownLabelShowMore;

            accountsDdl.Unfocus();

            if (sender != null)
            {
                if (sender is AccountsPicker accountsPicker)
                {
                    var selectedIndex = accountsPicker.SelectedIndex;

                    // Skips the send for index -1, which means nothing is selected, and for any
                    // index past the end. For example, with three accounts an index of 2 sends the
                    // third account, while -1 or 3 sends nothing.
                    if (selectedIndex >= 0 && selectedIndex < this.AccountsPicker.Items.Count)
                    {
                        // The cast requires ItemsSource to hold AccountInfo objects; any other
                        // item type throws InvalidCastException here.
                        var selectedItem = (AccountInfo)accountsPicker.ItemsSource[selectedIndex];

                        System.Console.WriteLine($"Selected Index: {selectedIndex}, Selected account number: {selectedItem.AccountNumber}");
                        // Every recipient registered for SelectedAccountChanged on the default
                        // messenger receives the account; the messenger keeps only weak references
                        // to those recipients.
                        WeakReferenceMessenger.Default.Send(new SelectedAccountChanged(selectedItem));
                    }
                }
            }
        }
    }
}
