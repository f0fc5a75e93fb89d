/*
 * Builds a header row and a body label in a vertical stack. Each label's text and colour are bound
 * to this view's own bindable properties with the source set to the view itself, so they follow
 * the view's values and not its binding context. A tap on the header either toggles IsBodyVisible,
 * which shows or hides the body through its IsVisible binding, or passes the whole view to
 * FAQPageViewModel.OpenAnswerOnWebView. A change to IsBodyVisible or to either header colour
 * reruns UpdateHeaderBackground, so the header shows the opened colour exactly while the body is
 * visible.
 */
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Accordion row: a header that opens and closes the body below it, or, when
/// ShouldOpenAnswerOnWeb is set, opens the row's answer in the web view instead.
/// </summary>
public class AccordionSectionView : ContentView
{
    public static readonly BindableProperty HeaderFormattedTextProperty =
        BindableProperty.Create(nameof(HeaderFormattedText), typeof(FormattedString), typeof(AccordionSectionView), null);

    public static readonly BindableProperty BodyFormattedTextProperty =
        BindableProperty.Create(nameof(BodyFormattedText), typeof(FormattedString), typeof(AccordionSectionView), null);

    /// <summary>
    /// TwoWay by default, so a binding on IsBodyVisible receives the state that a header tap sets.
    /// Its change callback recolours the header.
    /// </summary>
    public static readonly BindableProperty IsBodyVisibleProperty =
        BindableProperty.Create(nameof(IsBodyVisible), typeof(bool), typeof(AccordionSectionView), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((AccordionSectionView)bindable).UpdateHeaderBackground());

    /// <summary>
    /// Read only when the header is tapped, so setting it does not close a body that is already
    /// open.
    /// </summary>
    public static readonly BindableProperty ShouldOpenAnswerOnWebProperty =
        BindableProperty.Create(nameof(ShouldOpenAnswerOnWeb), typeof(bool), typeof(AccordionSectionView), false);

    /// <summary>
    /// Both header colours rerun UpdateHeaderBackground, so a colour set after the body opened
    /// still takes effect. The header gets no background until one of these three properties
    /// changes, because the constructor never calls UpdateHeaderBackground.
    /// </summary>
    public static readonly BindableProperty HeaderBackgroundColorProperty =
        BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(AccordionSectionView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((AccordionSectionView)bindable).UpdateHeaderBackground());

    public static readonly BindableProperty HeaderOpenedBackgroundColorProperty =
        BindableProperty.Create(nameof(HeaderOpenedBackgroundColor), typeof(Color), typeof(AccordionSectionView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((AccordionSectionView)bindable).UpdateHeaderBackground());

    public static readonly BindableProperty HeaderTextColorProperty =
        BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(AccordionSectionView), null);

    public static readonly BindableProperty BodyTextColorProperty =
        BindableProperty.Create(nameof(BodyTextColor), typeof(Color), typeof(AccordionSectionView), null);

    /// <summary>
    /// Kept as a field so UpdateHeaderBackground can recolour it. The body label needs no field
    /// because bindings drive it.
    /// </summary>
    private readonly Grid header;

    public AccordionSectionView()
    {
        var headerLabel = new Label { Margin = new Thickness(10) };
        headerLabel.SetBinding(Label.FormattedTextProperty, new Binding(nameof(HeaderFormattedText), source: this));
        headerLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(HeaderTextColor), source: this));
        // The tap recognizer sits on the grid, so a tap anywhere in the header row counts, not
        // only a tap on the label text.
        header = new Grid { Children = { headerLabel } };
        var tap = new TapGestureRecognizer();
        tap.Tapped += (sender, e) => OnHeaderTapped();
        header.GestureRecognizers.Add(tap);

        var body = new Label { Margin = new Thickness(10) };
        body.SetBinding(Label.FormattedTextProperty, new Binding(nameof(BodyFormattedText), source: this));
        body.SetBinding(Label.TextColorProperty, new Binding(nameof(BodyTextColor), source: this));
        // The body starts hidden because IsBodyVisible defaults to false.
        body.SetBinding(IsVisibleProperty, new Binding(nameof(IsBodyVisible), source: this));

        Content = new VerticalStackLayout { Children = { header, body } };
    }

    public FormattedString HeaderFormattedText
    {
        get => (FormattedString)GetValue(HeaderFormattedTextProperty);
        set => SetValue(HeaderFormattedTextProperty, value);
    }

    public FormattedString BodyFormattedText
    {
        get => (FormattedString)GetValue(BodyFormattedTextProperty);
        set => SetValue(BodyFormattedTextProperty, value);
    }

    public bool IsBodyVisible
    {
        get => (bool)GetValue(IsBodyVisibleProperty);
        set => SetValue(IsBodyVisibleProperty, value);
    }

    public bool ShouldOpenAnswerOnWeb
    {
        get => (bool)GetValue(ShouldOpenAnswerOnWebProperty);
        set => SetValue(ShouldOpenAnswerOnWebProperty, value);
    }

    public Color HeaderBackgroundColor
    {
        get => (Color)GetValue(HeaderBackgroundColorProperty);
        set => SetValue(HeaderBackgroundColorProperty, value);
    }

    public Color HeaderOpenedBackgroundColor
    {
        get => (Color)GetValue(HeaderOpenedBackgroundColorProperty);
        set => SetValue(HeaderOpenedBackgroundColorProperty, value);
    }

    public Color HeaderTextColor
    {
        get => (Color)GetValue(HeaderTextColorProperty);
        set => SetValue(HeaderTextColorProperty, value);
    }

    public Color BodyTextColor
    {
        get => (Color)GetValue(BodyTextColorProperty);
        set => SetValue(BodyTextColorProperty, value);
    }

    /// <summary>
    /// While ShouldOpenAnswerOnWeb is true a tap never toggles the body, so IsBodyVisible keeps its
    /// value.
    /// </summary>
    private void OnHeaderTapped()
    {
        if (ShouldOpenAnswerOnWeb)
        {
            FAQPageViewModel.OpenAnswerOnWebView(this);
        }
        else
        {
            IsBodyVisible = !IsBodyVisible;
        }
    }

    /// <summary>
    /// Example: with IsBodyVisible true the header takes HeaderOpenedBackgroundColor. A second tap
    /// sets it false, and the header goes back to HeaderBackgroundColor.
    /// </summary>
    private void UpdateHeaderBackground()
    {
        header.BackgroundColor = IsBodyVisible ? HeaderOpenedBackgroundColor : HeaderBackgroundColor;
    }
}
