#if ANDROID
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.View.Menu;
using AndroidX.ConstraintLayout.Widget;
using Google.Android.Material.TextField;
using Java.Lang;
#endif
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Microsoft.Maui.Handlers;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Utilities;
using System;
using System.Collections.ObjectModel;
#if ANDROID
using static Android.Provider.CalendarContract;
#endif

namespace DALSALIN.MAUI;

/// <summary>
/// Picker whose entries come from CustomItemSource instead of ItemsSource.
/// </summary>
public class CustomPickerWithImage : Picker
{
    /// <summary>
    /// The declaring type given is CustomPicker, not this class.
    /// </summary>
    public static readonly BindableProperty CustomItemSourceProperty =
        BindableProperty.Create(nameof(CustomItemSource),
            typeof(ObservableCollection<CustomImagePickerItem>),
            typeof(CustomPicker),
            null,
            BindingMode.OneWay);

    /// <summary>
    /// Hides nothing in Picker; it fires only through NotifyItemSelected.
    /// </summary>
    public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

    public CustomPickerWithImage()
    {
    }

    public ObservableCollection<CustomImagePickerItem> CustomItemSource
    {
        get => (ObservableCollection<CustomImagePickerItem>)GetValue(CustomItemSourceProperty);
        set => SetValue(CustomItemSourceProperty, value);
    }

    /// <summary>
    /// Lets code outside the control raise ItemSelected with the chosen item and its id.
    /// </summary>
    public void NotifyItemSelected(object item, int id)
    {
        ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, id));
    }
}
