namespace DALSALIN.MAUI.Controls;

/// <summary>
/// Collapsible panel of the outage pages: a tappable header (HeaderLabel, showing Title) over
/// AccordionContent, which shows while IsOpen. A tap raises AccordionClickEvent when it opens the
/// panel and AccordionCloseEvent when it closes it; a close from code raises AccordionCloseEvent
/// only while TriggerAccordionClickEvent is set, so a page can close a panel without its
/// handler running.
/// </summary>
[ContentProperty(nameof(AccordionContent))]
public class Accordion : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(Accordion), propertyChanged: (bindable, oldValue, newValue) => ((Accordion)bindable).HeaderLabel.Text = (string)newValue);

    private readonly Grid header;
    private readonly ContentView body;
    private bool isOpen;
    private bool isTapping;

    public Accordion()
    {
        HeaderLabel = new Label { Margin = new Thickness(15, 12), VerticalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold };
        header = new Grid { Children = { HeaderLabel } };
        header.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => TitleTapped(this, EventArgs.Empty)) });
        body = new ContentView { IsVisible = false };
        Content = new VerticalStackLayout { Children = { header, body } };
    }

    public event EventHandler AccordionClickEvent;
    public event EventHandler AccordionCloseEvent;

    public Label HeaderLabel { get; }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public Color HeaderBackgroundColor
    {
        get => header.BackgroundColor;
        set => header.BackgroundColor = value;
    }

    public View AccordionContent
    {
        get => body.Content;
        set => body.Content = value;
    }

    public bool TriggerAccordionClickEvent { get; set; } = true;

    public bool IsOpen
    {
        get => isOpen;
        set
        {
            if (isOpen == value)
            {
                return;
            }

            isOpen = body.IsVisible = value;
            OnPropertyChanged();
            if (!value && !isTapping && TriggerAccordionClickEvent)
            {
                AccordionCloseEvent?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// True while another accordion of the same page is open.
    /// </summary>
    public bool OtherItemsOpen
    {
        get
        {
            Element root = this;
            while (root.Parent != null && root is not Page)
            {
                root = root.Parent;
            }

            return ((IVisualTreeElement)root).GetVisualTreeDescendants().OfType<Accordion>().Any(accordion => accordion != this && accordion.IsOpen);
        }
    }

    public void TitleTapped(object sender, EventArgs e)
    {
        isTapping = true;
        IsOpen = !IsOpen;
        isTapping = false;
        (IsOpen ? AccordionClickEvent : AccordionCloseEvent)?.Invoke(this, e);
    }
}
