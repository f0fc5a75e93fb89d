/*
 * Builds a contact page entirely in code: a scroll view wrapping a 24-row grid with an emergency
 * header, a contact form button and several phone sections. Most labels bind by path to the view
 * model's ContactModel. Phone labels also get a tap gesture that passes the bound number to
 * LaunchPhoneNumberCommand. Styles are looked up by key once, at build time. Background colors use
 * dynamic resources, so they follow resource changes.
 */
using DALSALIN.MAUI.Extensions;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace DALSALIN.MAUI.Views;

public partial class ContactUsLandingPage : BaseContentPage
{
    private ScrollView ContactScrollView;
    private Grid ContactFormHeaderGrid;
    private Label WarningLabel3;
    private Label WarningLabelPhone;
    private Label AskQuestion;
    private Label ContactFormTitle2;
    private Grid CompleteFormButtonGrid;
    private Label CustInfoLabelTitle;
    private Label CustInfoHrsLabel;
    private Label CustInfoLabelPhone;
    private Label CustInfoHrsLabel1;
    private Label CustInfoHrsLabel2;
    private Label CustSvcTTYLabel;
    private Label CustSvcTTYPhone;
    private Label CustSvcTRSLabel;
    private Label CustSvcTRSPhone;
    private Label CustSvcLabelTitle;
    private Label CustSvcLabelPhone;
    private Label EnergyLabel;
    private Label EnergyLabelPhone;

    /// <summary>
    /// The chained constructor runs first, so BindingContext is already the view model when
    /// InitializeComponent builds the views. Only this constructor builds the views.
    /// </summary>
    public ContactUsLandingPage() : this(App.Locator.ContactUsLandingViewModel)
    {
        InitializeComponent();
    }

    public ContactUsLandingPage(ViewModels.ContactUsLandingViewModel viewModel)
    {
        BindingContext = viewModel;
    }

    /// <summary>
    /// Content rows 0 through 23 are used, matching CreateAutoRows(24). Adding a row means raising
    /// that count and shifting every later row index.
    /// </summary>
    private void InitializeComponent()
    {
        this.SetBinding(TitleProperty, "ContactModel.ContactLandingPageTitle");

        ContactScrollView = new ScrollView { StyleId = "ContactScrollView" };
        ContactScrollView.SetDynamicResource(VisualElement.BackgroundColorProperty, "GlobalWhite");

        var rootGrid = new Grid
        {
            RowDefinitions = CreateAutoRows(1)
        };
        rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottomTabColor");

        var contentGrid = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions = CreateAutoRows(24)
        };
        Grid.SetRow(contentGrid, 0);

        // Emergency header
        ContactFormHeaderGrid = new Grid
        {
            StyleId = "ContactFormHeaderGrid",
            RowSpacing = 0,
            Margin = new Thickness(0, 0, 0, 0),
            RowDefinitions = CreateAutoRows(3)
        };
        Grid.SetRow(ContactFormHeaderGrid, 0);
        ContactFormHeaderGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "ContactFormHeaderColor");

        var warningGrid = new Grid
        {
            ColumnSpacing = 0,
            Margin = new Thickness(25, 15, 0, 5),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto))
        };
        Grid.SetRow(warningGrid, 0);

        WarningLabel3 = new Label { StyleId = "WarningLabel3" };
        Grid.SetColumn(WarningLabel3, 0);
        WarningLabel3.SetBinding(Label.TextProperty, "ContactModel.WarningLabel3");
        WarningLabel3.Style = GetStyle("ContactusHeaderStyle");
        WarningLabel3.HorizontalOptions = LayoutOptions.StartAndExpand;
        warningGrid.Children.Add(WarningLabel3);

        WarningLabelPhone = new Label { StyleId = "WarningLabelPhone", Margin = new Thickness(5, 0, 0, 0) };
        Grid.SetColumn(WarningLabelPhone, 1);
        WarningLabelPhone.SetBinding(Label.TextProperty, "ContactModel.WarningLabelPhone");
        WarningLabelPhone.Style = GetStyle("ContactusHeaderStyle");
        WarningLabelPhone.HorizontalOptions = LayoutOptions.StartAndExpand;
        AddPhoneTap(WarningLabelPhone, "ContactModel.WarningLabelPhone");
        warningGrid.Children.Add(WarningLabelPhone);

        ContactFormHeaderGrid.Children.Add(warningGrid);

        var bulletGrid = new Grid
        {
            Margin = new Thickness(25, 0, 0, 20),
            ColumnSpacing = 10,
            RowDefinitions = CreateAutoRows(4),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto))
        };
        Grid.SetRow(bulletGrid, 1);

        bulletGrid.Children.Add(CreateBullet(0, LayoutOptions.Center));
        bulletGrid.Children.Add(CreateBulletContent(0, "PowerOutageBullettedContent", LayoutOptions.Fill));
        bulletGrid.Children.Add(CreateBullet(1, LayoutOptions.Start));
        bulletGrid.Children.Add(CreateBulletContent(1, "GasSmellBullettedContent", LayoutOptions.Fill));
        bulletGrid.Children.Add(CreateBullet(2, LayoutOptions.Center));
        bulletGrid.Children.Add(CreateBulletContent(2, "AnyEmergencyBullettedContent", LayoutOptions.Center));
        bulletGrid.Children.Add(CreateBullet(3, LayoutOptions.Center));
        bulletGrid.Children.Add(CreateBulletContent(3, "UrgentComplaintBullettedContent", LayoutOptions.Center));

        ContactFormHeaderGrid.Children.Add(bulletGrid);
        contentGrid.Children.Add(ContactFormHeaderGrid);

        // Contact form
        AskQuestion = new Label { StyleId = "AskQuestion", Margin = new Thickness(25, 10, 15, 5) };
        Grid.SetRow(AskQuestion, 1);
        AskQuestion.SetBinding(Label.TextProperty, "ContactModel.ContactFormTitle");
        AskQuestion.FontSize = 16;
        AskQuestion.Style = GetStyle("ContactUsFormStyleBold");
        AskQuestion.HorizontalOptions = LayoutOptions.CenterAndExpand;
        contentGrid.Children.Add(AskQuestion);

        ContactFormTitle2 = CreateLabel(2, new Thickness(25, 10, 15, 5), "ContactModel.ContactFormTitle2", "ContactUsStyle", "ContactFormTitle2");
        contentGrid.Children.Add(ContactFormTitle2);

        CompleteFormButtonGrid = new Grid
        {
            StyleId = "CompleteFormButtonGrid",
            Margin = new Thickness(0),
            RowSpacing = 0
        };
        Grid.SetRow(CompleteFormButtonGrid, 3);

        var buttonStack = new StackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center
        };

        var completeFormButton = new Button
        {
            CornerRadius = 0,
            Margin = new Thickness(5)
        };
        completeFormButton.SetBinding(Button.TextProperty, "ContactModel.CompleteFormLinkTitle");
        completeFormButton.Style = GetStyle("ButtonFilledStyle");
        completeFormButton.Padding = new Thickness(50, 13, 50, 13);
        completeFormButton.SetBinding(Button.CommandProperty, "LaunchContactFormCommand");

        buttonStack.Children.Add(completeFormButton);
        CompleteFormButtonGrid.Children.Add(buttonStack);
        contentGrid.Children.Add(CompleteFormButtonGrid);

        contentGrid.Children.Add(CreateSeparator(4, 15, new Thickness(0, 5, 0, 10), "GrayDefaultColor"));

        // Customer care
        CustInfoLabelTitle = CreateLabel(5, new Thickness(15, 5, 15, 10), "ContactModel.CustSvcLabelTitle", "ContactUsFormHeadingStyle", "CustInfoLabelTitle");
        contentGrid.Children.Add(CustInfoLabelTitle);

        CustInfoHrsLabel = CreateLabel(6, new Thickness(15, 5, 15, 0), "ContactModel.CustomerCareCenter", "ContactUsStyle", "CustInfoHrsLabel");
        contentGrid.Children.Add(CustInfoHrsLabel);

        CustInfoLabelPhone = CreateLabel(7, new Thickness(15, 5, 15, 10), "ContactModel.CustSvcLabelPhone", "PhoneLinkStyle", "CustInfoLabelPhone");
        AddPhoneTap(CustInfoLabelPhone, "ContactModel.CustSvcLabelPhone");
        contentGrid.Children.Add(CustInfoLabelPhone);

        CustInfoHrsLabel1 = CreateLabel(8, new Thickness(15, 5, 15, 0), "ContactModel.CustSvcHrsLabel1", "ContactUsStyle", "CustInfoHrsLabel1");
        contentGrid.Children.Add(CustInfoHrsLabel1);

        CustInfoHrsLabel2 = CreateLabel(9, new Thickness(15, 0, 15, 10), "ContactModel.CustSvcHrsLabel2", "ContactUsFormStyleBold", "CustInfoHrsLabel2");
        SemanticProperties.SetDescription(CustInfoHrsLabel2, "(Monday to Friday, 7:30 a.m. to 6:30 p.m.) or 24 hours for emergency");
        contentGrid.Children.Add(CustInfoHrsLabel2);

        contentGrid.Children.Add(CreateSeparator(10, 1.5, new Thickness(15, 0, 15, 0), "DefaultLineColor"));

        // TTY and relay services
        CustSvcTTYLabel = CreateLabel(11, new Thickness(15, 10, 15, 0), "ContactModel.CustSvcTTYLabel", "ContactUsFormStyleBold", "CustSvcTTYLabel");
        contentGrid.Children.Add(CustSvcTTYLabel);

        CustSvcTTYPhone = CreateLabel(12, new Thickness(15, 0, 15, 10), "ContactModel.CustSvcTTYPhone", "PhoneLinkStyle", "CustSvcTTYPhone");
        AddPhoneTap(CustSvcTTYPhone, "ContactModel.CustSvcTTYPhone");
        contentGrid.Children.Add(CustSvcTTYPhone);

        CustSvcTRSLabel = CreateLabel(13, new Thickness(15, 10, 15, 0), "ContactModel.CustSvcTRSLabel", "ContactUsFormStyleBold", "CustSvcTRSLabel");
        contentGrid.Children.Add(CustSvcTRSLabel);

        CustSvcTRSPhone = CreateLabel(14, new Thickness(15, 0, 15, 10), "ContactModel.CustSvcTRSPhone", "PhoneLinkStyle", "CustSvcTRSPhone");
        AddPhoneTap(CustSvcTRSPhone, "ContactModel.CustSvcTRSPhone");
        contentGrid.Children.Add(CustSvcTRSPhone);

        contentGrid.Children.Add(CreateSeparator(15, 1.5, new Thickness(15, 10, 15, 0), "DefaultLineColor"));

        // Construction services
        CustSvcLabelTitle = CreateLabel(16, new Thickness(15, 5, 15, 0), "ContactModel.CustSvcHrsLabel3", "ContactUsFormStyleBold", "CustSvcLabelTitle");
        contentGrid.Children.Add(CustSvcLabelTitle);

        CustSvcLabelPhone = CreateLabel(17, new Thickness(15, 0, 15, 5), "ContactModel.CustSvcLabelPhone", "PhoneLinkStyle", "CustSvcLabelPhone");
        AddPhoneTap(CustSvcLabelPhone, "ContactModel.CustSvcLabelPhone");
        contentGrid.Children.Add(CustSvcLabelPhone);

        contentGrid.Children.Add(CreateLabel(18, new Thickness(15, 5, 15, 0), "ContactModel.CustSvcHrsLabel1", "ContactUsStyle", null));

        var constructionTimingLabel = CreateLabel(19, new Thickness(15, 0, 15, 0), "ContactModel.ConstructionServiceTiming", "ContactUsFormStyleBold", null);
        SemanticProperties.SetDescription(constructionTimingLabel, "(Monday to Friday, 7:00 a.m. to 5:00 p.m.)");
        contentGrid.Children.Add(constructionTimingLabel);

        contentGrid.Children.Add(CreateSeparator(20, 1.5, new Thickness(15, 15, 15, 5), "DefaultLineColor"));

        // Energy advisor
        EnergyLabel = CreateLabel(21, new Thickness(15, 5, 15, 0), "ContactModel.EnergyAdvisor", "ContactUsFormStyleBold", "EnergyLabel");
        contentGrid.Children.Add(EnergyLabel);

        EnergyLabelPhone = CreateLabel(22, new Thickness(15, 0, 15, 10), "ContactModel.EnergyAdvisorPhoneNumber", "PhoneLinkStyle", "EnergyLabelPhone");
        AddPhoneTap(EnergyLabelPhone, "ContactModel.EnergyAdvisorPhoneNumber");
        contentGrid.Children.Add(EnergyLabelPhone);

        contentGrid.Children.Add(CreateSeparator(23, 1.5, new Thickness(15, 5, 15, 40), "DefaultLineColor"));

        rootGrid.Children.Add(contentGrid);
        ContactScrollView.Content = rootGrid;
        BaseContent = ContactScrollView;
    }

    private static RowDefinitionCollection CreateAutoRows(int count)
    {
        // One Auto-height row per count; for example, 3 gives three rows, each sized to its
        // content.
        return new RowDefinitionCollection(
            Enumerable.Range(0, count).Select(_ => new RowDefinition(GridLength.Auto)).ToArray());
    }

    private Style GetStyle(string key)
    {
        // Page resources are checked first; the application's resources are searched only when the
        // page lacks the key. A missing key or a non-Style value yields null.
        if (Resources.TryGetValue(key, out var value) || Application.Current?.Resources.TryGetValue(key, out value) == true)
        {
            return value as Style;
        }

        return null;
    }

    private Label CreateLabel(int row, Thickness margin, string textPath, string styleKey, string styleId)
    {
        var label = new Label { Margin = margin };
        // Passing null leaves StyleId unset, as done for the two unnamed construction labels.
        if (styleId != null)
        {
            label.StyleId = styleId;
        }
        Grid.SetRow(label, row);
        label.SetBinding(Label.TextProperty, textPath);
        label.Style = GetStyle(styleKey);
        label.HorizontalOptions = LayoutOptions.StartAndExpand;
        return label;
    }

    private Label CreateBullet(int row, LayoutOptions verticalOptions)
    {
        var bullet = new Label
        {
            VerticalOptions = verticalOptions,
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetRow(bullet, row);
        Grid.SetColumn(bullet, 0);
        bullet.Style = GetStyle("ContactusHeaderStyle");
        bullet.Text = "•";
        // The decorative dot is hidden from screen readers, so only the bullet text is announced.
        AutomationProperties.SetExcludedWithChildren(bullet, true);
        AutomationProperties.SetIsInAccessibleTree(bullet, false);
        return bullet;
    }

    private Label CreateBulletContent(int row, string textPath, LayoutOptions verticalOptions)
    {
        var content = new Label { VerticalOptions = verticalOptions };
        Grid.SetRow(content, row);
        Grid.SetColumn(content, 1);
        content.Style = GetStyle("ContactUsFormStyle");
        content.SetBinding(Label.TextProperty, textPath);
        return content;
    }

    private static Grid CreateSeparator(int row, double height, Thickness margin, string colorKey)
    {
        var separator = new Grid
        {
            HeightRequest = height,
            Margin = margin,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow(separator, row);
        // A dynamic resource lets the line color update when the keyed resource changes.
        separator.SetDynamicResource(VisualElement.BackgroundColorProperty, colorKey);
        return separator;
    }

    private static void AddPhoneTap(Label label, string phonePath)
    {
        var tap = new TapGestureRecognizer();
        // Both bindings resolve against the label's inherited BindingContext. Reusing the label's
        // text path makes a tap dial the number that is displayed.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, "LaunchPhoneNumberCommand");
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, phonePath);
        label.GestureRecognizers.Add(tap);
    }
}
