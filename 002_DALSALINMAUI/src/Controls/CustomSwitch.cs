/*
 * Holds three switch colours as bindable properties, with defaults of green for on, light grey for
 * off and white for the thumb. The switch only stores them; nothing here reacts when they change.
 */
namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Switch whose track and thumb colours CustomSwitchHandler applies on and off.
/// </summary>
public class CustomSwitch : Switch
{
    /// <summary>
    /// These defaults apply when a page sets none, so an unstyled CustomSwitch still has all three
    /// colours set.
    /// </summary>
    public static readonly BindableProperty SwitchOnColorProperty =
        BindableProperty.Create(nameof(SwitchOnColor), typeof(Color), typeof(CustomSwitch), Colors.Green);

    public static readonly BindableProperty SwitchOffColorProperty =
        BindableProperty.Create(nameof(SwitchOffColor), typeof(Color), typeof(CustomSwitch), Colors.LightGray);

    public static readonly BindableProperty SwitchThumbColorProperty =
        BindableProperty.Create(nameof(SwitchThumbColor), typeof(Color), typeof(CustomSwitch), Colors.White);

    public Color SwitchOnColor
    {
        get => (Color)GetValue(SwitchOnColorProperty);
        set => SetValue(SwitchOnColorProperty, value);
    }

    public Color SwitchOffColor
    {
        get => (Color)GetValue(SwitchOffColorProperty);
        set => SetValue(SwitchOffColorProperty, value);
    }

    public Color SwitchThumbColor
    {
        get => (Color)GetValue(SwitchThumbColorProperty);
        set => SetValue(SwitchThumbColorProperty, value);
    }
}
