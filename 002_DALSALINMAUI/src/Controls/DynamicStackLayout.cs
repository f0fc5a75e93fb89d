/*
 * Forwards its two bindable properties to the BindableLayout attached properties on itself, so the
 * framework's bindable layout builds the children and keeps them updated. The properties here only
 * hold the values and pass each new one on.
 */
using System.Collections;

namespace DALSALIN.MAUI.Controls;


/// <summary>
/// StackLayout that builds one child from ItemTemplate for each item of ItemsSource and follows
/// changes of an observable source.
/// </summary>
public class DynamicStackLayout : StackLayout
{
    /// <summary>
    /// Each change passes the new value on, so setting ItemsSource to null hands null to
    /// BindableLayout as well.
    /// </summary>
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DynamicStackLayout), null,
            propertyChanged: (bindable, oldValue, newValue) => BindableLayout.SetItemsSource(bindable, (IEnumerable)newValue));

    /// <summary>
    /// Each new template is forwarded the same way as ItemsSource.
    /// </summary>
    public static readonly BindableProperty ItemTemplateProperty =
        BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(DynamicStackLayout), null,
            propertyChanged: (bindable, oldValue, newValue) => BindableLayout.SetItemTemplate(bindable, (DataTemplate)newValue));

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public DataTemplate ItemTemplate
    {
        get => (DataTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }
}
