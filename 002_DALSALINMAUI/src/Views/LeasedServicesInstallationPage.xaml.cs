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
