/*
 * Builds the "manage my premises" page and the code-built item template for its premises list. The
 * constructor loads the XAML, binds the page to the shared view model from App.Locator, and
 * attaches the template to the stackpremisesmodels bindable layout. Each item is an eight-row,
 * two-column grid: address, city, account number and the two dates, then an action picker, an
 * iOS-only separator line and a pair of GO buttons. Static styles come from FindStaticResource,
 * while colours use dynamic resources so they follow resource changes. Both GO buttons send the
 * item's own binding context to goButton_Clicked.
 */
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ManageMyPremisesPage : BaseContentPage
{
    #region Constructor
    public ManageMyPremisesPage()
	{
        InitializeComponent();
        BindingContext = App.Locator.ManageMyPremisesViewModel;
        // This must run after InitializeComponent, because that call is what assigns the
        // stackpremisesmodels field from the XAML.
        BindableLayout.SetItemTemplate(stackpremisesmodels, CreatePremisesItemTemplate());
    }
    #endregion

    #region Item Template
    /// <summary>
    /// The factory runs once for every item the layout shows, so each item gets its own grid,
    /// labels and buttons. Every binding path resolves against that item's object, not against the
    /// page view model.
    /// </summary>
    private DataTemplate CreatePremisesItemTemplate() => new DataTemplate(() =>
    {
        // Rows are 0 to 7 from top to bottom. Most children span both star columns, so only the
        // dropdown icon uses column 1 on its own.
        var itemGrid = new Grid
        {
            Padding = new Thickness(0, 5, 0, 1),
            RowSpacing = 0,
            Margin = new Thickness(5, 0, 5, 0),
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            }
        };

        var addressLabel = new Label
        {
            AutomationId = "Line1AndLine2Address_AutoId",
            Style = (Style)FindStaticResource("ManagerMyPremsiesHeaderStyle"),
            HorizontalOptions = LayoutOptions.Fill
        };
        addressLabel.SetBinding(Label.TextProperty, new Binding("Premisesaddress"));
        itemGrid.Add(addressLabel, 0, 0);
        Grid.SetColumnSpan(addressLabel, 2);

        var cityLabel = new Label
        {
            AutomationId = "CityName_AutoId",
            Style = (Style)FindStaticResource("ManagerMyPremsiesTextStyle"),
            HorizontalOptions = LayoutOptions.Fill
        };
        cityLabel.SetBinding(Label.TextProperty, new Binding("CityandZip"));
        itemGrid.Add(cityLabel, 0, 1);
        Grid.SetColumnSpan(cityLabel, 2);

        var installationNumber = new Label
        {
            AutomationId = "AccountNumber_AutoId",
            Style = (Style)FindStaticResource("ManagerMyPremsiesTextStyle"),
            HorizontalOptions = LayoutOptions.Fill
        };
        installationNumber.SetBinding(Label.TextProperty, new Binding("InstallaccountNumberWithHash"));
        itemGrid.Add(installationNumber, 0, 2);
        Grid.SetColumnSpan(installationNumber, 2);

        var moveInDate = new Label
        {
            AutomationId = "MoveInDate_AutoId",
            Style = (Style)FindStaticResource("ManagerMyPremsiesTextStyle"),
            HorizontalOptions = LayoutOptions.Fill
        };
        moveInDate.SetBinding(Label.TextProperty, new Binding("MoveInDate"));
        // The date labels keep their row even when hidden, but an Auto row with no visible child
        // collapses, so a missing date leaves no gap.
        moveInDate.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMoveInDateVisible"));
        itemGrid.Add(moveInDate, 0, 3);
        Grid.SetColumnSpan(moveInDate, 2);

        var moveOutDate = new Label
        {
            AutomationId = "MoveOutDate_AutoId",
            Style = (Style)FindStaticResource("ManagerMyPremsiesTextStyle"),
            HorizontalOptions = LayoutOptions.Fill
        };
        moveOutDate.SetBinding(Label.TextProperty, new Binding("MoveOutDate"));
        moveOutDate.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMoveOutDateVisible"));
        itemGrid.Add(moveOutDate, 0, 4);
        Grid.SetColumnSpan(moveOutDate, 2);

        var pickerActionSelection = new CustomPicker
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            AutomationId = "Pickerstartdate_AutoId",
            Margin = new Thickness(12, 15, 0, 10),
            Style = (Style)FindStaticResource("CreateAccThirdPagePickerStyle")
        };
        // The placeholder text is resolved once, when the item is built, so it keeps whatever
        // value ProvideValue returned at that moment.
        pickerActionSelection.SetValue(Picker.TitleProperty,
            ((IMarkupExtension)new TranslateExtension { Text = "SelectAnActionPlaceHolder" }).ProvideValue(null));
        pickerActionSelection.SetBinding(Picker.ItemsSourceProperty, new Binding("StartActionItem"));
        // TwoWay writes the user's choice back into the item's SelectedAction, which is where the
        // chosen action is read from.
        pickerActionSelection.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedAction", BindingMode.TwoWay));
        itemGrid.Add(pickerActionSelection, 0, 5);
        Grid.SetColumnSpan(pickerActionSelection, 2);

        // The icon shares row 5 with the picker and sits at the end of column 1, so it is drawn
        // over the picker's right edge.
        var dropDownIcon = new Image
        {
            AutomationId = "ImagePicker_AutoId",
            Margin = new Thickness(5, 10, 13, 7),
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HorizontalOptions = LayoutOptions.End,
            Style = (Style)FindStaticResource("ManageMyPremiseDropDownIconStyle")
        };
        var tintBehavior = new IconTintColorBehavior();
        // The tint is taken from the BackgroundColor of the element referenced by IconsRef, so
        // changing that colour recolours every item's icon.
        tintBehavior.SetBinding(IconTintColorBehavior.TintColorProperty, new Binding("BackgroundColor", source: IconsRef));
        dropDownIcon.Behaviors.Add(tintBehavior);
        itemGrid.Add(dropDownIcon, 1, 5);

        var separator = new Grid
        {
            Margin = new Thickness(10, 3, 10, 10),
            HeightRequest = 1,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            IsVisible = DeviceInfo.Platform == DevicePlatform.iOS
        };
        separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "DefaultLineColor");
        itemGrid.Add(separator, 0, 6);
        Grid.SetColumnSpan(separator, 2);

        var buttonGrid = new Grid
        {
            Margin = new Thickness(12, 0, 20, 0)
        };

        var goButton = new Button
        {
            Text = "GO",
            HorizontalOptions = LayoutOptions.StartAndExpand,
            Padding = new Thickness(25, 0, 25, 0),
            HeightRequest = 42,
            AutomationId = "GO_AutoId",
            Style = (Style)FindStaticResource("ButtonFilledStyle"),
            Margin = new Thickness(0, 0, 0, 20)
        };
        goButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsGoButtonEnable"));
        goButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsGoButtonEnable", BindingMode.TwoWay));
        // "." passes the whole premises item as the parameter.
        goButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
        // Both buttons share this handler, and only one of them is visible at a time because of
        // their opposite IsVisible bindings.
        goButton.Clicked += goButton_Clicked;
        buttonGrid.Add(goButton);

        var disabledGoButton = new Button
        {
            Text = "GO",
            HorizontalOptions = LayoutOptions.StartAndExpand,
            Padding = new Thickness(25, 0, 25, 0),
            HeightRequest = 42,
            AutomationId = "GO_AutoId",
            Margin = new Thickness(0, 0, 0, 10)
        };
        // Visibility here goes through the "inverter" converter from the resources, which pairs
        // this button against the styled one above. If that key is missing, FindStaticResource
        // returns null and the binding is built without a converter.
        disabledGoButton.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("IsGoButtonEnable", converter: (IValueConverter)FindStaticResource("inverter")));
        disabledGoButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsGoButtonEnable", BindingMode.TwoWay));
        disabledGoButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "ButtonNormalBackgroundColor");
        disabledGoButton.SetDynamicResource(Button.TextColorProperty, "GlobalWhite");
        disabledGoButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
        disabledGoButton.Clicked += goButton_Clicked;
        buttonGrid.Add(disabledGoButton);

        itemGrid.Add(buttonGrid, 0, 7);
        Grid.SetColumnSpan(buttonGrid, 2);

        return itemGrid;
    });

    /// <summary>
    /// Looks only in the page's own dictionary first, then in the application dictionary. It
    /// returns null when neither has the key, so a missing style becomes a null Style and the
    /// control keeps its defaults.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
    #endregion
}
