/*
 * Builds the page in code. Converters and styles go into the page resources first. Then it lays
 * out a header, an identifier form with a picker, an entry and an error display, and the Next and
 * save-for-later buttons, all bound to the binding context.
 */
using System.Collections.Generic;
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using DALSALIN.MAUI.Behaviors.Attached;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Converters.ValueConverters;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Views;


public partial class StartServiceCreatePersonalIdentifierPage : BaseContentPage
{
    private StartServiceCreatePersonalIdentifierPage PersonalIdentifierPage;
    private Label IconsRef;
    private CustomEntry entPersonalIdentifier;
    private EventToCommandBehavior entPersonalIdentifierTextChanged;
    private Button btnNext;
    private Button btnNextgrey;

    /// <summary>
    /// Resources are filled before any element is built, because later FindResource calls read back
    /// EntryBehaviorStyle, PIPickerStyle and inverter.
    /// </summary>
    private void InitializeComponent()
    {
        PersonalIdentifierPage = this;

        var resources = new ResourceDictionary();
        Resources = resources;
        resources.Add("inverter", new NegateBooleanConverter());
        resources.Add("nonDisplayedErrorConverter", new NonDisplayedErrorConverter());
        resources.Add("booleanPhoneNumberCheck", new BooleanPhoneNumberCheck());
        resources.Add("formatPhoneNumber", new FormatPhoneNumber());

        var entryStyle = new Style(typeof(Entry));
        entryStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("GlobalBlackColor") });
        entryStyle.Setters.Add(new Setter { Property = LineColorBehavior.ApplyLineColorProperty, Value = true });
        entryStyle.Setters.Add(new Setter { Property = LineColorBehavior.LineColorProperty, Value = new DynamicResource("DefaultLineColor") });
        entryStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 48d });
        entryStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 328d });
        entryStyle.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = "Roboto-Regular" });
        entryStyle.Setters.Add(new Setter
        {
            Property = Entry.FontSizeProperty,
            Value = new OnIdiom<double>
            {
                Phone = (double)FindResource("Font_Large_Phone"),
                Tablet = (double)FindResource("Font_Large_Phone")
            }
        });
        resources.Add("EntryBehaviorStyle", entryStyle);

        var pickerStyle = new Style(typeof(Picker));
        pickerStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 48d });
        pickerStyle.Setters.Add(new Setter { Property = Picker.TextColorProperty, Value = new DynamicResource("PickerTextBlackColor") });
        resources.Add("PIPickerStyle", pickerStyle);

        SetBinding(Page.TitleProperty, new Binding("Title"));

        var rootGrid = new Grid();
        rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "GlobalWhite");

        var scrollView = new ScrollView();
        scrollView.SetDynamicResource(VisualElement.BackgroundColorProperty, "GlobalWhite");

        var contentGrid = new Grid();
        contentGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottomTabColor");
        contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
        contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
        contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

        // Header
        var headerGrid = new Grid();
        Grid.SetRow(headerGrid, 0);
        headerGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottomTabColor");
        headerGrid.Style = (Style)FindResource("PersonalIdentifierMargin");
        headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

        var headerIcon = new Image
        {
            AutomationId = "EditPersonalIdentifier_AutoId",
            VerticalOptions = LayoutOptions.Start,
            Style = (Style)FindResource("PersonalIdentifierIconStyle")
        };
        Grid.SetColumn(headerIcon, 0);
        Grid.SetRow(headerIcon, 0);
        headerGrid.Children.Add(headerIcon);

        var headerStack = new StackLayout
        {
            Margin = new Thickness(16, 0, 0, 0),
            Spacing = 0
        };
        Grid.SetColumn(headerStack, 1);
        Grid.SetRow(headerStack, 0);

        var headingLabel = new Label
        {
            AutomationId = "lblPersonalIdentifier_AutoId",
            Style = (Style)FindResource("PersonalIdentifierInfoLabel")
        };
        SetTranslated(headingLabel, Label.TextProperty, "StartServicePersonalIdentifierHeading");
        headerStack.Children.Add(headingLabel);

        var subHeadingStack = new StackLayout { Orientation = StackOrientation.Horizontal };
        var subHeadingLabel = new Label { AutomationId = "lblPersonalIdentifierSubHeading_AutoId" };
        SetTranslated(subHeadingLabel, Label.TextProperty, "StartServicePISubHeadingLabel");
        subHeadingLabel.Style = (Style)FindResource("PersonalIdentifierInfoSubHeadingLabel");
        subHeadingStack.Children.Add(subHeadingLabel);
        headerStack.Children.Add(subHeadingStack);
        headerGrid.Children.Add(headerStack);
        contentGrid.Children.Add(headerGrid);

        // Identifier form
        var formGrid = new Grid();
        Grid.SetRow(formGrid, 1);
        formGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottomTabColor");
        formGrid.Style = (Style)FindResource("PersonalIdentifierMargin");
        formGrid.RowSpacing = 5;
        formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
        formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
        formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

        var formHeaderLabel = new Label { Style = (Style)FindResource("PersonalIdentifierInfoLabel") };
        Grid.SetRow(formHeaderLabel, 0);
        SetTranslated(formHeaderLabel, Label.TextProperty, "StartServicePIHeader2");
        formGrid.Children.Add(formHeaderLabel);

        var separator = new BoxView { HeightRequest = 1 };
        Grid.SetRow(separator, 1);
        separator.SetDynamicResource(BoxView.ColorProperty, "MyBillBackground");
        formGrid.Children.Add(separator);

        var newContentLabel = new Label { Style = (Style)FindResource("PersonalIdentifierLabelContent") };
        Grid.SetRow(newContentLabel, 2);
        SetTranslated(newContentLabel, Label.TextProperty, "StartServiceCreatePIContent");
        newContentLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNewPersonalIdentifier"));
        formGrid.Children.Add(newContentLabel);

        var existingContentLabel = new Label { Style = (Style)FindResource("PersonalIdentifierLabelContent") };
        Grid.SetRow(existingContentLabel, 2);
        SetTranslated(existingContentLabel, Label.TextProperty, "StartServiceExistingPIContent");
        existingContentLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExisitngPersonalIdentifier"));
        formGrid.Children.Add(existingContentLabel);

        var pickerGrid = new Grid();
        Grid.SetRow(pickerGrid, 3);
        pickerGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottomTabColor");
        pickerGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNewPersonalIdentifier"));
        pickerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        pickerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        pickerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        IconsRef = new Label
        {
            IsEnabled = false,
            IsVisible = false
        };
        Grid.SetColumn(IconsRef, 0);
        IconsRef.SetDynamicResource(VisualElement.BackgroundColorProperty, "SignInCheckboxColor");
        pickerGrid.Children.Add(IconsRef);

        var identifierPicker = new CustomPickerWithBottomBorder
        {
            Style = (Style)FindResource("PIPickerStyle"),
            AutomationId = "pickerPersonalIdentifier_AutoId",
            Title = "Select identifying information"
        };
        Grid.SetRow(identifierPicker, 0);
        Grid.SetColumn(identifierPicker, 0);
        Grid.SetColumnSpan(identifierPicker, 2);
        identifierPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("PersonalIdentifierType"));
        identifierPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedPersonalIdentifier", BindingMode.TwoWay));
        pickerGrid.Children.Add(identifierPicker);

        var dropDownIcon = new Image
        {
            AutomationId = "ImagePersonalIdentifier_AutoId",
            Margin = new Thickness(5, 0, 13, 0),
            HorizontalOptions = LayoutOptions.End,
            Style = (Style)FindResource("CreateAccountThirdDropDownIconStyle")
        };
        Grid.SetRow(dropDownIcon, 0);
        Grid.SetColumn(dropDownIcon, 1);
        var tintBehavior = new IconTintColorBehavior();
        tintBehavior.SetBinding(IconTintColorBehavior.TintColorProperty, new Binding("BackgroundColor", source: IconsRef));
        dropDownIcon.Behaviors.Add(tintBehavior);
        pickerGrid.Children.Add(dropDownIcon);
        formGrid.Children.Add(pickerGrid);

        var existingIdentifierLabel = new Label { Style = (Style)FindResource("PersonalIdentifierLabelContent") };
        Grid.SetRow(existingIdentifierLabel, 3);
        existingIdentifierLabel.SetBinding(Label.TextProperty, new Binding("FirstExistingPI"));
        existingIdentifierLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExisitngPersonalIdentifier"));
        formGrid.Children.Add(existingIdentifierLabel);

        entPersonalIdentifier = new CustomEntry
        {
            HorizontalOptions = LayoutOptions.Start,
            Margin = new Thickness(10, 0, 0, 0),
            AutomationId = "entPersonalIdentifier_AutodId"
        };
        Grid.SetRow(entPersonalIdentifier, 4);
        entPersonalIdentifier.SetBinding(Entry.TextProperty, new Binding("PersonalIdentifierNumber.Value", BindingMode.TwoWay));
        entPersonalIdentifier.Style = (Style)FindResource("EntryBehaviorStyle");

        entPersonalIdentifierTextChanged = new EventToCommandBehavior { EventName = "TextChanged" };
        entPersonalIdentifierTextChanged.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ValidatePersonalIdentifierChangedEditingCommand"));
        entPersonalIdentifierTextChanged.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: PersonalIdentifierPage));
        entPersonalIdentifier.Behaviors.Add(entPersonalIdentifierTextChanged);

        var invalidTrigger = new DataTrigger(typeof(Entry))
        {
            Binding = new Binding("PersonalIdentifierNumber.IsValid"),
            Value = "False"
        };
        invalidTrigger.Setters.Add(new Setter { Property = LineColorBehavior.LineColorProperty, Value = FindResource("ErrorRedColor") });
        entPersonalIdentifier.Triggers.Add(invalidTrigger);

        var validTrigger = new DataTrigger(typeof(Entry))
        {
            Binding = new Binding("PersonalIdentifierNumber.IsValid"),
            Value = "True"
        };
        validTrigger.Setters.Add(new Setter { Property = LineColorBehavior.LineColorProperty, Value = new DynamicResource("GlobalLineColor") });
        entPersonalIdentifier.Triggers.Add(validTrigger);
        formGrid.Children.Add(entPersonalIdentifier);

        var errorGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
        Grid.SetRow(errorGrid, 6);
        errorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        errorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
        errorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

        var inverter = (IValueConverter)FindResource("inverter");

        var errorLabel = new Label { Style = (Style)FindResource("ErrorLabelStyle") };
        Grid.SetRow(errorLabel, 0);
        Grid.SetColumn(errorLabel, 0);
        errorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("PersonalIdentifierNumber.IsValid", converter: inverter));
        errorLabel.SetBinding(Label.TextProperty, new Binding("PersonalIdentifierNumber.Errors", converter: (IValueConverter)FindResource("nonDisplayedErrorConverter")));
        errorGrid.Children.Add(errorLabel);

        var errorIcon = new Image { Style = (Style)FindResource("ErrorWarningIconStyle") };
        Grid.SetRow(errorIcon, 0);
        Grid.SetColumn(errorIcon, 1);
        errorIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("PersonalIdentifierNumber.IsValid", converter: inverter));
        errorIcon.HorizontalOptions = LayoutOptions.End;
        errorGrid.Children.Add(errorIcon);
        formGrid.Children.Add(errorGrid);
        contentGrid.Children.Add(formGrid);

        // Buttons
        var buttonStack = new StackLayout
        {
            FlowDirection = FlowDirection.LeftToRight,
            Orientation = StackOrientation.Horizontal,
            Margin = new Thickness(16, 10, 0, 0),
            VerticalOptions = LayoutOptions.EndAndExpand
        };
        Grid.SetRow(buttonStack, 2);

        btnNext = new Button
        {
            AutomationId = "btnPersonalIdentifier_AutoId",
            HorizontalOptions = LayoutOptions.StartAndExpand
        };
        btnNext.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanEnableSubmitButton"));
        SetTranslated(btnNext, Button.TextProperty, "PersonalIdentifierNextClick");
        btnNext.SetBinding(Button.CommandProperty, new Binding("NextStartService"));
        btnNext.Style = (Style)FindResource("ButtonFilledStyle");
        btnNext.SetBinding(VisualElement.IsEnabledProperty, new Binding("CanEnableSubmitButton"));
        btnNext.WidthRequest = 100;
        buttonStack.Children.Add(btnNext);

        btnNextgrey = new Button
        {
            AutomationId = "btnPersonalIdentifier_AutoId",
            HorizontalOptions = LayoutOptions.StartAndExpand
        };
        SetTranslated(btnNextgrey, Button.TextProperty, "PersonalIdentifierNextClick");
        btnNextgrey.SetBinding(Button.CommandProperty, new Binding("NextStartService"));
        btnNextgrey.Style = (Style)FindResource("ButtonFilledStyle");
        btnNextgrey.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanEnableSubmitButton", converter: inverter));
        btnNextgrey.SetDynamicResource(Button.TextColorProperty, "GlobalWhite");
        btnNextgrey.SetDynamicResource(VisualElement.BackgroundColorProperty, "ButtonNormalBackgroundColor");
        btnNextgrey.SetBinding(VisualElement.IsEnabledProperty, new Binding("CanEnableSubmitButton"));
        btnNextgrey.WidthRequest = 100;
        buttonStack.Children.Add(btnNextgrey);

        var saveForLaterButton = new Button { AutomationId = "SaveForLaterAID" };
        saveForLaterButton.SetBinding(Button.TextProperty, new Binding("SitecoreContent.SaveButtonText"));
        saveForLaterButton.HeightRequest = 33;
        saveForLaterButton.VerticalOptions = LayoutOptions.CenterAndExpand;
        saveForLaterButton.HorizontalOptions = LayoutOptions.End;
        saveForLaterButton.Margin = new Thickness(0, 0, 10, 0);
        saveForLaterButton.Style = (Style)FindResource("ButtonTransparentStyle");
        saveForLaterButton.SetBinding(Button.CommandProperty, new Binding("SaveForLaterCommand"));
        buttonStack.Children.Add(saveForLaterButton);
        contentGrid.Children.Add(buttonStack);

        scrollView.Content = contentGrid;
        rootGrid.Children.Add(scrollView);
        BaseContent = rootGrid;
    }

    private object FindResource(string key)
    {
        // Page resources are checked before application resources, and a key found in neither
        // throws instead of returning null.
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }

    private static void SetTranslated(BindableObject target, BindableProperty property, string key)
    {
        var value = ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        // TranslateExtension can yield a binding or a fixed value, so each is applied in its own
        // way.
        if (value is BindingBase binding)
            target.SetBinding(property, binding);
        else
            target.SetValue(property, value);
    }
}
