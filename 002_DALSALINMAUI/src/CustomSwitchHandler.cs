/*
 * Binds CustomSwitch to a native Android Switch and tints its thumb and track by toggle state.
 * When the user flips the native switch, CheckedChange copies the state to the virtual view. When
 * a property changes, the mapper copies IsToggled or a color change to the native switch. Both
 * paths end in UpdateSwitchColors. When on, the thumb uses SwitchThumbColor and the track
 * SwitchOnColor. When off, the track uses SwitchOffColor and the thumb is light gray.
 */
using Android.Graphics;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics;
using Google.Android.Material.Chip;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using DALSALIN.MAUI.Controls;
using static Android.Views.ViewGroup;
using static Microsoft.Maui.Controls.Compatibility.Platform.Android.ExportRendererAttribute;
using AndroidColor = Android.Graphics.Color;
using Switch = Android.Widget.Switch;
namespace DALSALIN.MAUI;

public partial class CustomSwitchHandler : ViewHandler<CustomSwitch, Switch>
{
    /// <summary>
    /// UpdateSwitchColors reads its colors from this field, so the field must be set before any
    /// tint is applied.
    /// </summary>
    private CustomSwitch view = null!;

    public CustomSwitchHandler() : base(CustomMapper)
    {

    }
    protected override Switch CreatePlatformView()
    {
        return new Switch(this.Context);
    }

    protected override void ConnectHandler(Switch nativeView)
    {
        base.ConnectHandler(nativeView);
        // Must come before UpdateSwitchColors, which reads colors from this field.
        view = VirtualView;
        UpdateSwitchColors(nativeView);

        nativeView.CheckedChange += OnCheckedChange;
    }

    protected override void DisconnectHandler(Switch nativeView)
    {
        // Detached before the base disconnect so a torn-down handler gets no more native events.
        nativeView.CheckedChange -= OnCheckedChange;
        base.DisconnectHandler(nativeView);
    }

    private void OnCheckedChange(object? sender, CompoundButton.CheckedChangeEventArgs e)
    {
        // Setting IsToggled runs MapIsToggled, which sets Checked to the same value. Android fires
        // CheckedChange only when the state actually changes, so this loop stops after one pass.
        VirtualView.IsToggled = e.IsChecked;
        UpdateSwitchColors((Switch)sender);
    }

    private void UpdateSwitchColors(Switch nativeView)
    {

        // SrcAtop paints the color only over the drawable's existing pixels, so the thumb and
        // track keep their shapes.
        if (VirtualView.IsToggled)
        {
            if (nativeView.ThumbDrawable != null)
            {
                nativeView.ThumbDrawable.SetColorFilter(
                    BlendModeColorFilterCompat.CreateBlendModeColorFilterCompat((Android.Graphics.Color)view.SwitchThumbColor.ToPlatform(), BlendModeCompat.SrcAtop));
                nativeView.TrackDrawable.SetColorFilter(
                    BlendModeColorFilterCompat.CreateBlendModeColorFilterCompat(view.SwitchOnColor.ToAndroid(), BlendModeCompat.SrcAtop));
            }
        }
        else
        {            
            nativeView.TrackDrawable.SetColorFilter(
                BlendModeColorFilterCompat.CreateBlendModeColorFilterCompat(view.SwitchOffColor.ToAndroid(), BlendModeCompat.SrcAtop));
            nativeView.ThumbDrawable.SetColorFilter(
                BlendModeColorFilterCompat.CreateBlendModeColorFilterCompat(AndroidColor.LightGray, BlendModeCompat.SrcAtop));
        }
    }

    public static void MapIsToggled(CustomSwitchHandler handler, CustomSwitch view)
    {
        handler.PlatformView.Checked = view.IsToggled;
        handler.UpdateSwitchColors(handler.PlatformView);
    }    

    public static void MapSwitchThumbColor(CustomSwitchHandler handler, CustomSwitch view)
    {
        handler.UpdateSwitchColors(handler.PlatformView);
    }

    public static void MapSwitchOnColor(CustomSwitchHandler handler, CustomSwitch view)
    {
        handler.UpdateSwitchColors(handler.PlatformView);
    }

    public static void MapSwitchOffColor(CustomSwitchHandler handler, CustomSwitch view)
    {
        handler.UpdateSwitchColors(handler.PlatformView);
    }
    /// <summary>
    /// The ThumbColor and OnColor keys are bound to methods that read SwitchThumbColor and
    /// SwitchOnColor. Any of these changes repaints with all current colors.
    /// </summary>
    public static IPropertyMapper<CustomSwitch, CustomSwitchHandler> CustomMapper = new PropertyMapper<CustomSwitch, CustomSwitchHandler>(ViewMapper)
    {
        [nameof(Microsoft.Maui.Controls.Switch.IsToggled)] = MapIsToggled,
        [nameof(CustomSwitch.ThumbColor)] = MapSwitchThumbColor,
        [nameof(CustomSwitch.OnColor)] = MapSwitchOnColor,
        [nameof(CustomSwitch.SwitchOffColor)] = MapSwitchOffColor,
    };
}
