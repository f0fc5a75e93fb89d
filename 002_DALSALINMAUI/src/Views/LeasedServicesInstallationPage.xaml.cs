using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using DALSALIN.MAUI.Utilities;
using Microsoft.Maui.Controls.Xaml;
using DALSALIN.MAUI.Converters.ValueConverters;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.ViewModels;

#if ANDROID
using Android.Text;
#endif

namespace DALSALIN.MAUI.Views;

public partial class LeasedServicesInstallationPage : BaseContentPage
{
    private ListView leasedServicesList;
    private Button leasedbtnNext;
    private Button leasedbtnNextgrey;

    public LeasedServicesInstallationPage()
    {
        InitializeComponent();
        CurrentNavIcon = Enums.NavigationBarIconType.MyAccount;
        var viewModel = App.Locator.LeasedServicesInstallationViewModel;
        BindingContext = viewModel;
        // Started without awaiting so the page opens while the premise's installations load.
        _ = viewModel.GetPremiseInstallations();
    }

    private void InitializeComponent()
    {
        var inverter = new NegateBooleanConverter();
        var nameAppender = new GasElectricNameAppendConverter();
        var gasElectricTemplate = new DataTemplate(LoadGasElectricTemplate);
        var leasedServiceTemplate = new DataTemplate(LoadLeasedServiceTemplate);

        var resources = new ResourceDictionary();
        Resources = resources;
        resources.Add("inverter", inverter);
        resources.Add("nameAppender", nameAppender);
        resources.Add("GasElectricTemplate", gasElectricTemplate);
        resources.Add("LeasedServiceTemplate", leasedServiceTemplate);

        var templateSelector = new LeasedEquipmentDataTemplateSelector
        {
            GasElectricTemplate = gasElectricTemplate,
            LeasedServiceTemplate = leasedServiceTemplate
        };
        resources.Add("LeasedEquipmentDataTemplateSelector", templateSelector);

        SetValue(TitleProperty, Translate("LeasedServicesInstallationHeader"));

        var scrollView = new ScrollView();
        scrollView.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottomTabColor");

        var mainStack = new StackLayout();
        mainStack.SetValue(VisualElement.StyleProperty, FindStaticResource("GlobalMainStackStyle"));

        // Header with icon and titles
        var headerGrid = new Grid
        {
            Margin = new Thickness(0, 20, 0, -12)
        };
        headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var pencilIcon = new Image();
        pencilIcon.SetValue(VisualElement.StyleProperty, FindStaticResource("CreateAccountPencilIconStyle"));
        Grid.SetRow(pencilIcon, 0);
        Grid.SetColumn(pencilIcon, 0);
        pencilIcon.VerticalOptions = LayoutOptions.Start;
        headerGrid.Children.Add(pencilIcon);

        var titleStack = new StackLayout
        {
            Margin = new Thickness(15, 0, 0, 0),
            Spacing = 1,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(titleStack, 0);
        Grid.SetColumn(titleStack, 1);

        var secondTitleLabel = new Label();
        secondTitleLabel.SetValue(VisualElement.StyleProperty, FindStaticResource("CreateAccountSecondTitleStyle"));
        secondTitleLabel.SetValue(Label.TextProperty, Translate("StartServiceFlow"));
        titleStack.Children.Add(secondTitleLabel);

        var firstTitleLabel = new Label();
        firstTitleLabel.SetValue(VisualElement.StyleProperty, FindStaticResource("CreateAccountFirstTitleStyle"));
        firstTitleLabel.SetValue(Label.TextProperty, Translate("StartServiceFlowServicesText"));
        titleStack.Children.Add(firstTitleLabel);

        headerGrid.Children.Add(titleStack);
        mainStack.Children.Add(headerGrid);

        // Intro text
        var topTextStack = new StackLayout
        {
            Margin = new Thickness(0, 10, 0, 0)
        };
        var topTextLabel = new Label
        {
            Margin = new Thickness(0, 10, 0, 0)
        };
        topTextLabel.SetValue(Label.TextProperty, Translate("LeasedServiceInstallationTopText"));
        topTextLabel.SetDynamicResource(Label.TextColorProperty, "LabelSecondaryColor");
        topTextLabel.FontSize = 14;
        topTextLabel.FontFamily = OnPlatformValue("SFProText-Regular", "Roboto-Regular");
        topTextStack.Children.Add(topTextLabel);
        mainStack.Children.Add(topTextStack);

        // Service location
        var locationStack = new StackLayout
        {
            Margin = new Thickness(0, 20, 0, 0)
        };
        var locationCaptionLabel = new Label
        {
            Text = "Service Location: "
        };
        locationCaptionLabel.SetDynamicResource(Label.TextColorProperty, "LabelSecondaryColor");
        locationCaptionLabel.FontSize = 14;
        locationCaptionLabel.FontFamily = OnPlatformValue("SFProText-Medium", "Roboto-Regular");
        locationStack.Children.Add(locationCaptionLabel);

        var addressLabel = new Label();
        addressLabel.SetBinding(Label.TextProperty, new Binding("ServiceAddress"));
        addressLabel.FontSize = 22;
        locationStack.Children.Add(addressLabel);
        mainStack.Children.Add(locationStack);

        var serviceCaptionLabel = new Label
        {
            Text = "Service "
        };
        serviceCaptionLabel.SetDynamicResource(Label.TextColorProperty, "LabelSecondaryColor");
        serviceCaptionLabel.FontSize = 14;
        serviceCaptionLabel.FontFamily = OnPlatformValue("SFProText-Medium", "Roboto-Regular");
        mainStack.Children.Add(serviceCaptionLabel);

        var separator = new BoxView
        {
            HeightRequest = 0.5
        };
        separator.SetValue(BoxView.ColorProperty, FindStaticResource("SeperatorColor"));
        mainStack.Children.Add(separator);

        // Installations list
        var listGrid = new Grid
        {
            Margin = new Thickness(0, 10, 0, 0)
        };
        var servicesList = new ListView();
        servicesList.SetBinding(ListView.ItemsSourceProperty, new Binding("Installations"));
        servicesList.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedLeasedService"));
        servicesList.SetBinding(VisualElement.HeightRequestProperty, new Binding("ListViewHeight"));
        servicesList.RowHeight = 70;
        servicesList.BackgroundColor = Colors.Transparent;
        servicesList.VerticalOptions = LayoutOptions.FillAndExpand;
        servicesList.ItemTemplate = templateSelector;
        listGrid.Children.Add(servicesList);
        mainStack.Children.Add(listGrid);

        // Buttons
        var buttonStack = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            FlowDirection = FlowDirection.LeftToRight
        };

        var nextButton = new Button
        {
            AutomationId = "LeasedInstalltionButtonAutoId",
            HorizontalOptions = LayoutOptions.StartAndExpand
        };
        nextButton.SetValue(Button.TextProperty, Translate("NextButtonText"));
        nextButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanEnableSubmitButton"));
        nextButton.SetValue(VisualElement.StyleProperty, FindStaticResource("ButtonFilledStyle"));
        nextButton.SetBinding(Button.CommandProperty, new Binding("OnNextCommand"));
        nextButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("CanEnableSubmitButton"));
        nextButton.Margin = new Thickness(0, 30, 0, 30);
        nextButton.WidthRequest = 100;
        buttonStack.Children.Add(nextButton);

        var nextGreyButton = new Button
        {
            AutomationId = "LeasedInstalltionButtonAutoId",
            HorizontalOptions = LayoutOptions.StartAndExpand
        };
        nextGreyButton.SetValue(Button.TextProperty, Translate("NextButtonText"));
        nextGreyButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanEnableSubmitButton", converter: inverter));
        nextGreyButton.SetDynamicResource(Button.TextColorProperty, "GlobalWhite");
        nextGreyButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "ButtonNormalBackgroundColor");
        nextGreyButton.SetBinding(Button.CommandProperty, new Binding("OnNextCommand"));
        nextGreyButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("CanEnableSubmitButton"));
        nextGreyButton.Margin = new Thickness(0, 30, 0, 30);
        nextGreyButton.WidthRequest = 100;
        buttonStack.Children.Add(nextGreyButton);

        var saveForLaterButton = new Button
        {
            AutomationId = "SaveForLaterAID",
            HeightRequest = 33
        };
        saveForLaterButton.SetBinding(Button.TextProperty, new Binding("SitecoreContent.SaveButtonText"));
        saveForLaterButton.HorizontalOptions = LayoutOptions.End;
        saveForLaterButton.SetValue(VisualElement.StyleProperty, FindStaticResource("ButtonTransparentStyle"));
        saveForLaterButton.SetBinding(Button.CommandProperty, new Binding("OnSaveForLaterCommand"));
        saveForLaterButton.Margin = OnPlatformValue(new Thickness(0, 0, 20, 0), new Thickness(0, 0, -10, 0));
        buttonStack.Children.Add(saveForLaterButton);

        mainStack.Children.Add(buttonStack);

        leasedServicesList = servicesList;
        leasedbtnNext = nextButton;
        leasedbtnNextgrey = nextGreyButton;

        scrollView.Content = mainStack;
        BaseContent = scrollView;
    }

    /// <summary>
    /// Row of an electric or gas installation, which is always activated.
    /// </summary>
    private object LoadGasElectricTemplate()
    {
        var grid = new Grid
        {
            RowDefinitions = { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } },
            ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) } }
        };

        var nameLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = 14,
            FontFamily = OnPlatformValue("SFProDisplay-Bold", "Roboto-Bold")
        };
        nameLabel.SetBinding(Label.TextProperty, new Binding("Name", converter: (IValueConverter)Resources["nameAppender"]));
        nameLabel.SetDynamicResource(Label.TextColorProperty, "LabelSecondaryColor");
        grid.Add(nameLabel, 0, 0);

        var idLabel = new Label
        {
            FontSize = 14,
            FontFamily = OnPlatformValue("SFProDisplay-Regular", "Roboto-Regular")
        };
        idLabel.SetBinding(Label.TextProperty, new Binding("InstallationIdFormatted"));
        idLabel.SetDynamicResource(Label.TextColorProperty, "LabelSecondaryColor");
        grid.Add(idLabel, 0, 1);

        var activatedGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.End,
            AutomationId = "LeasedGridAutoId",
            ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) } }
        };
        activatedGrid.Add(new Image { Source = "installation_activated.png", HeightRequest = 14, WidthRequest = 14 }, 0, 0);
        var activatedLabel = new Label
        {
            Text = "Activated",
            FontSize = 14,
            VerticalOptions = LayoutOptions.Center,
            FontFamily = OnPlatformValue("SFProDisplay-Regular", "Roboto-Regular")
        };
        activatedLabel.SetDynamicResource(Label.TextColorProperty, "LightBlackColor");
        activatedGrid.Add(activatedLabel, 1, 0);
        grid.Add(activatedGrid, 1, 1);

        return new ViewCell { View = grid };
    }

    /// <summary>
    /// Row of a leased service, with the switch that accepts its terms and conditions.
    /// </summary>
    private object LoadLeasedServiceTemplate()
    {
        var grid = new Grid
        {
            Margin = new Thickness(0),
            RowSpacing = 0,
            RowDefinitions = { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Star } },
            ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) } }
        };

        var nameLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = 14,
            TextColor = Color.FromArgb("#313131")
        };
        nameLabel.SetBinding(Label.TextProperty, new Binding("Name", converter: (IValueConverter)Resources["nameAppender"]));
        grid.Add(nameLabel, 0, 0);

        var idLabel = new Label
        {
            Margin = new Thickness(0, 5, 0, 0),
            FontSize = 14,
            TextColor = Color.FromArgb("#313131"),
            VerticalOptions = LayoutOptions.Start
        };
        idLabel.SetBinding(Label.TextProperty, new Binding("InstallationIdFormatted"));
        grid.Add(idLabel, 0, 1);

        var termsSwitch = new Controls.CustomSwitch
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center
        };
        termsSwitch.SetBinding(Switch.IsToggledProperty, new Binding("IsTermsAndConditionsAccepted", BindingMode.TwoWay));
        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
            termsSwitch.Style = (Style)FindStaticResource("CustomSwitchStyle");
        }
        grid.Add(termsSwitch, 0, 0);
        Grid.SetColumnSpan(termsSwitch, 2);
        Grid.SetRowSpan(termsSwitch, 2);

        return new ViewCell { View = grid };
    }

    private static object Translate(string key)
    {
        var extension = new TranslateExtension { Text = key };
        return ((IMarkupExtension)extension).ProvideValue(null);
    }

    private object FindStaticResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }

    private static T OnPlatformValue<T>(T iOSValue, T androidValue)
    {
        if (DeviceInfo.Platform == DevicePlatform.iOS)
            return iOSValue;
        if (DeviceInfo.Platform == DevicePlatform.Android)
            return androidValue;
        return default;
    }
}
