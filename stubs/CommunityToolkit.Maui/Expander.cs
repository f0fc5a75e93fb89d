// Stands in for CommunityToolkit.Maui's Expander: a header that, when tapped, shows or hides the content
// below it; IsExpanded binds both ways.
namespace CommunityToolkit.Maui.Views;

[ContentProperty(nameof(Content))]
public class Expander : ContentView
{
    public static readonly BindableProperty HeaderProperty =
        BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), propertyChanged: OnHeaderChanged);

    public static new readonly BindableProperty ContentProperty =
        BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), propertyChanged: OnContentChanged);

    public static readonly BindableProperty IsExpandedProperty =
        BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay, propertyChanged: OnIsExpandedChanged);

    /// <summary>
    /// Content always sits in the row below the header, unlike the toolkit's Expander, whose
    /// Direction property can also put it above.
    /// </summary>
    readonly Grid grid = new() { RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) } };
    readonly TapGestureRecognizer headerTap;

    public Expander()
    {
        headerTap = new TapGestureRecognizer { Command = new Command(() => IsExpanded = !IsExpanded) };
        base.Content = grid;
    }

    public View Header
    {
        get => (View)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public new View Content
    {
        get => (View)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }

    static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var expander = (Expander)bindable;
        if (oldValue is View oldHeader)
        {
            oldHeader.GestureRecognizers.Remove(expander.headerTap);
            expander.grid.Remove(oldHeader);
        }
        if (newValue is View header)
        {
            header.GestureRecognizers.Add(expander.headerTap);
            expander.grid.Add(header, 0, 0);
        }
    }

    static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var expander = (Expander)bindable;
        if (oldValue is View oldContent)
        {
            expander.grid.Remove(oldContent);
        }
        if (newValue is View content)
        {
            content.IsVisible = expander.IsExpanded;
            expander.grid.Add(content, 0, 1);
        }
    }

    /// <summary>
    /// Only the content's visibility changes here; the toolkit's Expander also raises
    /// ExpandedChanged and runs its Command.
    /// </summary>
    static void OnIsExpandedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var expander = (Expander)bindable;
        if (expander.Content is not null)
        {
            expander.Content.IsVisible = (bool)newValue;
        }
    }
}
