#if ANDROID
using Microsoft.Maui.Platform;
#endif

namespace DALSALIN.MAUI.Behaviors.Attached;


/// <summary>
/// Attached properties that draw an entry's underline in LineColor when ApplyLineColor is set.
/// </summary>
public static class LineColorBehavior
{
    public static readonly BindableProperty ApplyLineColorProperty =
        BindableProperty.CreateAttached("ApplyLineColor", typeof(bool), typeof(LineColorBehavior), false,
            propertyChanged: OnApplyLineColorChanged);

    public static readonly BindableProperty LineColorProperty =
        BindableProperty.CreateAttached("LineColor", typeof(Color), typeof(LineColorBehavior), null,
            propertyChanged: (bindable, oldValue, newValue) => ApplyLineColor(bindable as Entry));

    public static bool GetApplyLineColor(BindableObject view) => (bool)view.GetValue(ApplyLineColorProperty);

    public static void SetApplyLineColor(BindableObject view, bool value) => view.SetValue(ApplyLineColorProperty, value);

    public static Color GetLineColor(BindableObject view) => (Color)view.GetValue(LineColorProperty);

    public static void SetLineColor(BindableObject view, Color value) => view.SetValue(LineColorProperty, value);

    private static void OnApplyLineColorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not Entry entry)
        {
            return;
        }

        // The native view exists only once a handler is set, so the colour is applied again then.
        entry.HandlerChanged -= OnHandlerChanged;
        if ((bool)newValue)
        {
            entry.HandlerChanged += OnHandlerChanged;
        }
        ApplyLineColor(entry);
    }

    private static void OnHandlerChanged(object sender, EventArgs e) => ApplyLineColor(sender as Entry);

    private static void ApplyLineColor(Entry entry)
    {
        if (entry == null || !GetApplyLineColor(entry) || GetLineColor(entry) == null)
        {
            return;
        }
#if ANDROID
        if (entry.Handler?.PlatformView is Android.Widget.EditText editText)
        {
            editText.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(GetLineColor(entry).ToPlatform());
        }
#endif
    }
}
