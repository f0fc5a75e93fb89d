/*
 * Builds the stop-service landing page in code rather than from markup: a title with two bullet
 * lines, three tappable option rows, two Next buttons and a dimmed overlay with a popup frame, all
 * placed into BaseContent. Texts come from SetTranslated, styles from FindStyle and platform sizes
 * from ByPlatform. The overlay and the popup frame are both shown only while
 * IsExistingAccountVisible is true.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using DALSALIN.MAUI.Converters.ValueConverters;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class StopServiceLandingPage : BaseContentPage
{
    /// <summary>
    /// The option rows, their parts and the buttons are fields, unlike the dividers and bullets
    /// built as locals, so other members can reach them; they stay null until InitializeComponent
    /// has run.
    /// </summary>
    private Grid stopService1;
    private Image onlineAccountImg;
    private Label onlineAccountLbl;
    private Label onlineAccountSubLbl;
    private Grid stopService2;
    private Image existingCustomerImg;
    private Label existingCustomerLbl;
    private Label existingCustomerSubLbl;
    private Grid stopService3;
    private Image newServiceImg;
    private Label newServiceLbl;
    private Label newServiceSubLbl;
    /// <summary>
    /// btnNext and btnNextGray fill the same grid row and bind the same StopServiceCommand; they
    /// differ only in hint and background, so IsVisible decides which one the user sees.
    /// </summary>
    private Button btnNext;
    private Button btnNextGray;
    private Frame isexcistingstopframe;

    /// <summary>
    /// Page Resources are replaced first, so FindStyle and the dynamic colour lookups below see
    /// these keys; the tree reaches the screen only at the final BaseContent assignment.
    /// </summary>
    private void InitializeComponent()
    {
        Resources = new ResourceDictionary
        {
            { "inverter", new NegateBooleanConverter() },
            { "AddressSelectedBackgroundColor", Color.FromRgb(240, 247, 248) },
            { "SubHeadlineTextColor", Color.FromRgb(0, 102, 113) },
            { "SubHeadlineUnselectedTextColor", Color.FromRgb(49, 49, 49) },
            { "HeadlineSelectedDarkTextColor", Color.FromRgb(88, 195, 180) },
            { "HeadlineUnSelectedDarkTextColor", Colors.White },
            { "AddressSelectedDarkBackgroundColor", Color.FromRgb(44, 44, 46) },
        };

        SetTranslated(this, Page.TitleProperty, "StopServiceTitle");

        var rootGrid = new Grid();
        rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottomTabColor");

        // Main content
        var contentGrid = new Grid
        {
            Margin = new Thickness(15, 20, 15, 10),
            RowSpacing = 0,
        };
        contentGrid.SetBinding(AutomationProperties.ExcludedWithChildrenProperty, new Binding("IsExistingAccountVisible"));
        for (int i = 0; i < 7; i++)
        {
            contentGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        }

        var titleLabel = new Label
        {
            AutomationId = "StopServicelblTitleAutoId",
            Style = FindStyle("SMSSubTitleLblStyle"),
            HorizontalOptions = LayoutOptions.Start,
        };
        Grid.SetColumnSpan(titleLabel, 2);
        Grid.SetRow(titleLabel, 0);
        SetTranslated(titleLabel, Label.TextProperty, "StopServiceDescpOne");
        contentGrid.Children.Add(titleLabel);

        var bulletsGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)),
        };
        Grid.SetRow(bulletsGrid, 1);

        var firstBulletStack = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 10,
        };
        Grid.SetRow(firstBulletStack, 0);

        var firstBullet = new Label
        {
            Style = FindStyle("SMSBoldTitleLblStyle"),
            Text = "•",
            Margin = new Thickness(0, 11, 0, 0),
        };
        AutomationProperties.SetIsInAccessibleTree(firstBullet, false);
        AutomationProperties.SetExcludedWithChildren(firstBullet, true);
        firstBulletStack.Children.Add(firstBullet);

        var firstBulletText = new Label
        {
            Style = FindStyle("SMSSubTitleLblStyle"),
            Margin = new Thickness(0, 11, 0, 0),
        };
        SetTranslated(firstBulletText, Label.TextProperty, "StopServiceDescpTwo");
        firstBulletStack.Children.Add(firstBulletText);
        bulletsGrid.Children.Add(firstBulletStack);

        var secondBulletGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(new GridLength(10)),
                new ColumnDefinition(GridLength.Star)),
        };
        Grid.SetRow(secondBulletGrid, 1);

        var secondBullet = new Label
        {
            Style = FindStyle("SMSBoldTitleLblStyle"),
            Text = "•",
            Margin = new Thickness(0, 11, 0, 0),
        };
        Grid.SetColumn(secondBullet, 0);
        AutomationProperties.SetIsInAccessibleTree(secondBullet, false);
        AutomationProperties.SetExcludedWithChildren(secondBullet, true);
        secondBulletGrid.Children.Add(secondBullet);

        var secondBulletText = new Label
        {
            Style = FindStyle("SMSSubTitleLblStyle"),
            Margin = new Thickness(5, 11, 0, 0),
        };
        Grid.SetColumn(secondBulletText, 1);
        SetTranslated(secondBulletText, Label.TextProperty, "StopServiceDescpThree");
        secondBulletGrid.Children.Add(secondBulletText);
        bulletsGrid.Children.Add(secondBulletGrid);
        contentGrid.Children.Add(bulletsGrid);

        var chooseLabel = new Label
        {
            Margin = new Thickness(5, 15, 0, 10),
            Style = FindStyle("SMSBoldTitleLblStyle"),
        };
        Grid.SetColumnSpan(chooseLabel, 2);
        Grid.SetRow(chooseLabel, 2);
        SetTranslated(chooseLabel, Label.TextProperty, "StopServiceDescpFour");
        contentGrid.Children.Add(chooseLabel);

        // Option one
        stopService1 = new Grid
        {
            AutomationId = "StopServiceGridSignInAutoId",
            Margin = new Thickness(-15, 10, -15, 0),
            RowSpacing = 0,
            ColumnSpacing = 5,
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)),
        };
        AutomationProperties.SetIsInAccessibleTree(stopService1, true);
        SemanticProperties.SetHint(stopService1, "double tap to select");
        Grid.SetRow(stopService1, 3);
        Grid.SetColumnSpan(stopService1, 2);
        var stopService1Tap = new TapGestureRecognizer();
        stopService1Tap.Tapped += OnStopService1Tapped;
        stopService1.GestureRecognizers.Add(stopService1Tap);

        var stopService1TopLine = new Grid
        {
            HeightRequest = 1,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(0),
        };
        Grid.SetRow(stopService1TopLine, 0);
        Grid.SetColumnSpan(stopService1TopLine, 2);
        stopService1TopLine.SetDynamicResource(VisualElement.BackgroundColorProperty, "DefaultLineColor");
        stopService1.Children.Add(stopService1TopLine);

        onlineAccountImg = new Image
        {
            Margin = new Thickness(10, 12, 0, 0),
            Style = FindStyle("OnlineAccountUnselectedStyle"),
        };
        Grid.SetRow(onlineAccountImg, 1);
        Grid.SetRowSpan(onlineAccountImg, 2);
        stopService1.Children.Add(onlineAccountImg);

        onlineAccountLbl = new Label
        {
            Margin = new Thickness(2, 13, 0, 0),
            Style = FindStyle("StartServiceHeaderTextStyle"),
        };
        Grid.SetRow(onlineAccountLbl, 1);
        Grid.SetColumn(onlineAccountLbl, 1);
        SetTranslated(onlineAccountLbl, Label.TextProperty, "StopServiceOptionOne");
        stopService1.Children.Add(onlineAccountLbl);

        onlineAccountSubLbl = new Label
        {
            Margin = new Thickness(2, 2, 0, 0),
            Style = FindStyle("StartServiceTextStyle"),
        };
        Grid.SetRow(onlineAccountSubLbl, 2);
        Grid.SetColumn(onlineAccountSubLbl, 1);
        SetTranslated(onlineAccountSubLbl, Label.TextProperty, "StopServiceOptionOneDescp");
        stopService1.Children.Add(onlineAccountSubLbl);

        var stopService1BottomLine = new Grid
        {
            Margin = new Thickness(0, 12, 0, 0),
            HeightRequest = 1,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.End,
        };
        Grid.SetRow(stopService1BottomLine, 3);
        Grid.SetColumnSpan(stopService1BottomLine, 2);
        stopService1BottomLine.SetDynamicResource(VisualElement.BackgroundColorProperty, "DefaultLineColor");
        stopService1.Children.Add(stopService1BottomLine);
        contentGrid.Children.Add(stopService1);

        // Option two
        stopService2 = new Grid
        {
            AutomationId = "StopServiceGridCreateAccountAutoId",
            Margin = new Thickness(-15, 0, -15, 0),
            RowSpacing = 0,
            ColumnSpacing = 5,
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)),
        };
        AutomationProperties.SetIsInAccessibleTree(stopService2, true);
        SemanticProperties.SetHint(stopService2, "double tap to select");
        Grid.SetRow(stopService2, 4);
        Grid.SetColumnSpan(stopService2, 2);
        var stopService2Tap = new TapGestureRecognizer();
        stopService2Tap.Tapped += OnStopService2Tapped;
        stopService2.GestureRecognizers.Add(stopService2Tap);

        existingCustomerImg = new Image
        {
            Margin = new Thickness(10, 12, 0, 0),
            Style = FindStyle("NewDALSALINServiceIconStyle"),
            VerticalOptions = LayoutOptions.Center,
        };
        Grid.SetRow(existingCustomerImg, 0);
        Grid.SetRowSpan(existingCustomerImg, 2);
        stopService2.Children.Add(existingCustomerImg);

        existingCustomerLbl = new Label
        {
            Margin = new Thickness(2, 14, 0, 0),
            Style = FindStyle("StartServiceHeaderTextStyle"),
        };
        Grid.SetRow(existingCustomerLbl, 0);
        Grid.SetColumn(existingCustomerLbl, 1);
        SetTranslated(existingCustomerLbl, Label.TextProperty, "StopServiceOptionTwo");
        stopService2.Children.Add(existingCustomerLbl);

        existingCustomerSubLbl = new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Margin = new Thickness(2, -2, 0, 0),
            Style = FindStyle("StartServiceTextStyle"),
        };
        Grid.SetRow(existingCustomerSubLbl, 1);
        Grid.SetColumn(existingCustomerSubLbl, 1);
        SetTranslated(existingCustomerSubLbl, Label.TextProperty, "StopServiceOptionTwoDescp");
        stopService2.Children.Add(existingCustomerSubLbl);

        var stopService2BottomLine = new Grid
        {
            Margin = new Thickness(0, 10, 0, 0),
            HeightRequest = 1,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.End,
        };
        Grid.SetRow(stopService2BottomLine, 2);
        Grid.SetColumnSpan(stopService2BottomLine, 2);
        stopService2BottomLine.SetDynamicResource(VisualElement.BackgroundColorProperty, "DefaultLineColor");
        stopService2.Children.Add(stopService2BottomLine);
        contentGrid.Children.Add(stopService2);

        // Option three
        stopService3 = new Grid
        {
            AutomationId = "StopServiceGridGoToWebAutoId",
            Margin = new Thickness(-15, 0, -15, 0),
            RowSpacing = 0,
            ColumnSpacing = 5,
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)),
        };
        AutomationProperties.SetIsInAccessibleTree(stopService3, true);
        SemanticProperties.SetHint(stopService3, "double tap to select");
        Grid.SetRow(stopService3, 5);
        Grid.SetColumnSpan(stopService3, 2);
        var stopService3Tap = new TapGestureRecognizer();
        stopService3Tap.Tapped += OnStopService3Tapped;
        stopService3.GestureRecognizers.Add(stopService3Tap);

        newServiceImg = new Image
        {
            Margin = new Thickness(10, 12, 0, 0),
            Style = FindStyle("NewServiceUnSelectedStyle"),
        };
        Grid.SetRow(newServiceImg, 0);
        Grid.SetRowSpan(newServiceImg, 2);
        stopService3.Children.Add(newServiceImg);

        newServiceLbl = new Label
        {
            Margin = new Thickness(2, 14, 0, 0),
            Style = FindStyle("StartServiceHeaderTextStyle"),
        };
        Grid.SetRow(newServiceLbl, 0);
        Grid.SetColumn(newServiceLbl, 1);
        SetTranslated(newServiceLbl, Label.TextProperty, "StopServiceOptionThree");
        stopService3.Children.Add(newServiceLbl);

        newServiceSubLbl = new Label
        {
            Margin = new Thickness(2, -2, 0, 0),
            Style = FindStyle("StartServiceTextStyle"),
        };
        Grid.SetRow(newServiceSubLbl, 1);
        Grid.SetColumn(newServiceSubLbl, 1);
        SetTranslated(newServiceSubLbl, Label.TextProperty, "StopServiceOptionTHreeDescp");
        stopService3.Children.Add(newServiceSubLbl);

        var stopService3BottomLine = new Grid
        {
            Margin = new Thickness(0, 10, 0, 0),
            HeightRequest = 1,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.End,
        };
        Grid.SetRow(stopService3BottomLine, 2);
        Grid.SetColumnSpan(stopService3BottomLine, 2);
        stopService3BottomLine.SetDynamicResource(VisualElement.BackgroundColorProperty, "DefaultLineColor");
        stopService3.Children.Add(stopService3BottomLine);
        contentGrid.Children.Add(stopService3);

        // Next buttons
        btnNext = new Button
        {
            AutomationId = "StopServiceNextButtonAutoId",
            Margin = new Thickness(0, 20, 0, 20),
            Style = FindStyle("ButtonFilledStyle"),
            HeightRequest = 45,
            HorizontalOptions = ByPlatform(LayoutOptions.Center, LayoutOptions.Start),
            WidthRequest = ByPlatform(280d, 120d),
        };
        SemanticProperties.SetHint(btnNext, "double tap to stop service flow");
        Grid.SetRow(btnNext, 6);
        Grid.SetColumnSpan(btnNext, 2);
        SetTranslated(btnNext, Button.TextProperty, "StopServiceButtonText");
        btnNext.SetBinding(Button.CommandProperty, new Binding("StopServiceCommand"));
        contentGrid.Children.Add(btnNext);

        btnNextGray = new Button
        {
            AutomationId = "StopServiceNextButtonAutoId",
            Margin = new Thickness(0, 20, 0, 20),
            Style = FindStyle("ButtonFilledStyle"),
            HeightRequest = 45,
            HorizontalOptions = ByPlatform(LayoutOptions.Center, LayoutOptions.Start),
            WidthRequest = ByPlatform(280d, 120d),
        };
        SemanticProperties.SetHint(btnNextGray, "stop service button disabled");
        Grid.SetRow(btnNextGray, 6);
        Grid.SetColumnSpan(btnNextGray, 2);
        SetTranslated(btnNextGray, Button.TextProperty, "StopServiceButtonText");
        btnNextGray.SetDynamicResource(VisualElement.BackgroundColorProperty, "ButtonNormalBackgroundColor");
        btnNextGray.SetBinding(Button.CommandProperty, new Binding("StopServiceCommand"));
        contentGrid.Children.Add(btnNextGray);

        rootGrid.Children.Add(contentGrid);

        // Popup overlay
        var overlay = new ContentView
        {
            AutomationId = "StopServiceContentPopupAutoId",
            Opacity = 0.2,
            BackgroundColor = Colors.Black,
        };
        AutomationProperties.SetIsInAccessibleTree(overlay, true);
        AutomationProperties.SetExcludedWithChildren(overlay, false);
        overlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExistingAccountVisible"));
        var overlayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        overlayTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OnDismissPopup"));
        overlay.GestureRecognizers.Add(overlayTap);
        rootGrid.Children.Add(overlay);

        // Popup
        isexcistingstopframe = new Frame
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(40, 80, 30, 40),
            CornerRadius = ByPlatform(10f, 0f),
        };
        isexcistingstopframe.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottomTabColor");
        isexcistingstopframe.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExistingAccountVisible"));

        var popupStack = new StackLayout();
        var popupGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star)),
        };
        for (int i = 0; i < 6; i++)
        {
            popupGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        }

        var popupHeader = new Label
        {
            Style = FindStyle("StartStopMovePopUpHeaderStyle"),
            Margin = new Thickness(10, 15, 10, 0),
            HorizontalOptions = ByPlatform(LayoutOptions.Center, LayoutOptions.Start),
        };
        Grid.SetRow(popupHeader, 0);
        SetTranslated(popupHeader, Label.TextProperty, "CreateAnOnlineDALSALINAccountText");
        popupGrid.Children.Add(popupHeader);

        var popupDescription = new Label
        {
            Style = FindStyle("StartStopMovePopUpDescpStyle"),
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            Margin = new Thickness(10, 8, 10, 0),
        };
        Grid.SetRow(popupDescription, 1);
        SetTranslated(popupDescription, Label.TextProperty, "StartStopMovePopUpDescp");
        popupGrid.Children.Add(popupDescription);

        var goToWebLabel = new Label
        {
            AutomationId = "StopServiceBtnGoToWebAutoId",
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            Style = FindStyle("StartStopMovePopUpBtnStyle"),
            Margin = new Thickness(10, 30, 10, 0),
        };
        Grid.SetRow(goToWebLabel, 2);
        SemanticProperties.SetHint(goToWebLabel, "double tap to activate");
        SetTranslated(goToWebLabel, Label.TextProperty, "ForgotAccountNumberText");
        var goToWebTap = new TapGestureRecognizer();
        goToWebTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GotoWebPopup"));
        goToWebLabel.GestureRecognizers.Add(goToWebTap);
        popupGrid.Children.Add(goToWebLabel);

        var createAccountLabel = new Label
        {
            AutomationId = "StopServiceBtnCreateAccountAutoId",
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            Style = FindStyle("StartStopMovePopUpBtnStyle"),
            Margin = new Thickness(10, 25, 10, 0),
        };
        Grid.SetRow(createAccountLabel, 3);
        SemanticProperties.SetHint(createAccountLabel, "double tap to activate");
        SetTranslated(createAccountLabel, Label.TextProperty, "createOnlineAccountText");
        var createAccountTap = new TapGestureRecognizer();
        createAccountTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CreateAccountPopup"));
        createAccountLabel.GestureRecognizers.Add(createAccountTap);
        popupGrid.Children.Add(createAccountLabel);

        popupStack.Children.Add(popupGrid);
        isexcistingstopframe.Content = popupStack;
        rootGrid.Children.Add(isexcistingstopframe);

        BaseContent = rootGrid;
    }

    private static void SetTranslated(BindableObject target, BindableProperty property, string key)
    {
        // The extension may return a binding (live-updating translation) or a plain value, so both
        // cases are handled below.
        var value = ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        if (value is BindingBase binding)
        {
            target.SetBinding(property, binding);
        }
        else
        {
            target.SetValue(property, value);
        }
    }

    /// <summary>
    /// Looks in page resources first, then application resources, so a page-level style with the
    /// same key wins; a missing key or a non-Style value yields null.
    /// </summary>
    private Style FindStyle(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value as Style;
        }
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value as Style;
        }
        return null;
    }

    /// <summary>
    /// Picks the iOS or Android value by the running platform; any other platform gets default(T),
    /// e.g. null for LayoutOptions-free reference types, 0 for double, so callers must tolerate
    /// that.
    /// </summary>
    private static T ByPlatform<T>(T iOS, T android)
    {
        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            return iOS;
        }
        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
            return android;
        }
        return default;
    }
}
