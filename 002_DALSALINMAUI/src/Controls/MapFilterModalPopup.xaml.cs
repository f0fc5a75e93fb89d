/*
 * Content view that hides itself by setting IsVisible to false whenever either of its tap or click
 * handlers runs.
 */
using DALSALIN.MAUI.ViewModels;
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace DALSALIN.MAUI.Controls;
public partial class MapFilterModalPopup : ContentView
{
    public MapFilterModalPopup()
    {
        // Loads the XAML-defined layout, which must happen before any child element exists.
        InitializeComponent();
    }

    void DismissPopup(object sender, TappedEventArgs e)
    {
        IsVisible = false;
    }

    private void DoneButtonClicked(object sender, EventArgs e)
    {
        IsVisible = false;
    }
}
