/*
 * A page for choosing among three options, built entirely in code. InitializeComponent fills a
 * page resource dictionary, lays out three tappable option rows and a pair of Next buttons, and
 * adds a dimmed overlay and popup frame whose visibility is bound to the view model's
 * IsExistingAccountVisible. Each tap handler sets its own flag and clears the other two. It then
 * moves the highlight, image styles and accessibility hints to the tapped row, writes the matching
 * one-of-three booleans into the view model, and shows the active Next button instead of the grey
 * one. Leaving the page, by the back button or by disappearing, resets IsExistingAccountVisible so
 * the popup is hidden.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Views;

public partial class MoveServiceLanding : BaseContentPage
{
    #region - Privates -

    private Grid moveService1;
    private Image onlineAccountImg;
    private Label onlineAccountLbl;
    private Label onlineAccountSubLbl;
    private Grid moveService2;
    private Image existingCustomerImg;
    private Label existingCustomerLbl;
    private Label existingCustomerSubLbl;
    private Grid moveService3;
    private Image newServiceImg;
    private Label newServiceLbl;
    private Label newServiceSubLbl;
    private Button btnNext;
    private Button btnNextGray;
    /// <summary>
    /// Popup frame shown over the options while IsExistingAccountVisible is true; it holds the
    /// header, the description and two tappable labels.
    /// </summary>
    private Frame isexcistingstopframe;

    DALSALIN.MAUI.ViewModels.MoveServiceLandingViewModel moveServiceLandingViewModel { get; set; }
    /// <summary>
    /// After any tap, exactly one of these three flags is true, and it names the row currently
    /// shown as selected. The handlers check it so that tapping the already selected row does
    /// nothing.
    /// </summary>
    private bool isOnMoveService1Tapped { get; set; }
    private bool isOnMoveService2Tapped { get; set; }
    private bool isOnMoveService3Tapped { get; set; }

    #endregion

    #region - Constructor -

    public MoveServiceLanding()
    {
        try
        {
            // Must run first, because every control field and the page Resources used below and in
            // the tap handlers are created here.
            InitializeComponent();
            CurrentNavIcon = NavigationBarIconType.MyAccount;
            moveServiceLandingViewModel = App.Locator.MoveServiceLandingViewModel;
            BindingContext = moveServiceLandingViewModel;
            // The grey button is shown until a row is chosen. Both buttons sit in row 5 and bind
            // the same MoveServiceCommand, so only the visibility swap tells them apart.
            btnNext.IsVisible = false;
            btnNextGray.IsVisible = true;
            // Relies on moveService1 to moveService3 already existing from InitializeComponent.
            SetSemanticPropertiesToSeviceGrids();
        }
        catch (Exception ex)
        {
            // Any exception during construction is logged and swallowed, so the page can still be
            // shown while only partly built.
            App.Telemetry.Error(ex, this.GetType(), ".ctor");
        }
    }
    #endregion

    #region - Events / Event-Handlers -

    void OnMoveService1Tapped(object sender, EventArgs e)
    {
        // Skips all restyling when this row is already selected. The first tap on this row then
        // redoes the full styling, including the current theme.
        if (!isOnMoveService1Tapped)
        {
            isOnMoveService1Tapped = true;
            isOnMoveService2Tapped = false;
            isOnMoveService3Tapped = false;
            moveService2.BackgroundColor = Colors.Transparent;
            moveService3.BackgroundColor = Colors.Transparent;
            SemanticProperties.SetHint(moveService1, "selected");
            SemanticProperties.SetHint(moveService2, "double tap to select");
            SemanticProperties.SetHint(moveService3, "double tap to select");
            btnNext.IsVisible = true;
            btnNextGray.IsVisible = false;
            moveServiceLandingViewModel.IsOnlineAccount = true;
            moveServiceLandingViewModel.IsExistingAccount = false;
            moveServiceLandingViewModel.IsNewAccount = false;
            // Image styles come from the application resources, while the colours below come from
            // the page Resources set up in InitializeComponent.
            onlineAccountImg.Style = (Style)Application.Current.Resources["OnlineAccountSelectedStyle"];
            existingCustomerImg.Style = (Style)Application.Current.Resources["NewDALSALINServiceIconStyle"];
            newServiceImg.Style = (Style)Application.Current.Resources["DoNotDALSALINServiceIconStyle"];
            // The theme is read at tap time only. A later theme change keeps the old colours until
            // a different row is tapped.
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                moveService1.BackgroundColor = (Color)Resources["AddressSelectedDarkBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["HeadlineSelectedDarkTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
                newServiceLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
            }
            else
            {
                // In the light theme the selected title uses SubHeadlineTextColor and the
                // unselected titles use SubHeadlineUnselectedTextColor.
                moveService1.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["SubHeadlineTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
                newServiceLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
            }


        }
    }


    /// <summary>
    /// Same steps as the first handler with the roles moved: row two is highlighted and only
    /// IsExistingAccount is set to true in the view model.
    /// </summary>
    void OnMoveService2Tapped(object sender, EventArgs e)
    {
        if (!isOnMoveService2Tapped)
        {
            isOnMoveService1Tapped = false;
            isOnMoveService2Tapped = true;
            isOnMoveService3Tapped = false;
            moveService1.BackgroundColor = Colors.Transparent;
            moveService3.BackgroundColor = Colors.Transparent;
            SemanticProperties.SetHint(moveService2, "selected");
            SemanticProperties.SetHint(moveService1, "double tap to select");
            SemanticProperties.SetHint(moveService3, "double tap to select");
            btnNext.IsVisible = true;
            btnNextGray.IsVisible = false;
            moveServiceLandingViewModel.IsOnlineAccount = false;
            moveServiceLandingViewModel.IsExistingAccount = true;
            moveServiceLandingViewModel.IsNewAccount = false;
            existingCustomerImg.Style = (Style)Application.Current.Resources["NewDALSALINServiceIconSelectedStyle"];
            onlineAccountImg.Style = (Style)Application.Current.Resources["OnlineAccountUnselectedStyle"];
            newServiceImg.Style = (Style)Application.Current.Resources["DoNotDALSALINServiceIconStyle"];
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                moveService2.BackgroundColor = (Color)Resources["AddressSelectedDarkBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["HeadlineSelectedDarkTextColor"];
                newServiceLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
            }
            else
            {
                moveService2.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["SubHeadlineTextColor"];
                newServiceLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
            }


        }

    }


    /// <summary>
    /// Same steps again for row three: only IsNewAccount is set to true, and the first two rows
    /// return to transparent.
    /// </summary>
    void OnMoveService3Tapped(object sender, EventArgs e)
    {
        if (!isOnMoveService3Tapped)
        {
            isOnMoveService1Tapped = false;
            isOnMoveService2Tapped = false;
            isOnMoveService3Tapped = true;
            moveService1.BackgroundColor = Colors.Transparent;
            moveService2.BackgroundColor = Colors.Transparent;
            SemanticProperties.SetHint(moveService3, "selected");
            SemanticProperties.SetHint(moveService1, "double tap to select");
            SemanticProperties.SetHint(moveService2, "double tap to select");
            btnNext.IsVisible = true;
            btnNextGray.IsVisible = false;
            moveServiceLandingViewModel.IsOnlineAccount = false;
            moveServiceLandingViewModel.IsExistingAccount = false;
            moveServiceLandingViewModel.IsNewAccount = true;
            newServiceImg.Style = (Style)Application.Current.Resources["DoNotDALSALINServiceIconSelectedStyle"];
            onlineAccountImg.Style = (Style)Application.Current.Resources["OnlineAccountUnselectedStyle"];
            existingCustomerImg.Style = (Style)Application.Current.Resources["NewDALSALINServiceIconStyle"];
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                moveService3.BackgroundColor = (Color)Resources["AddressSelectedDarkBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
                newServiceLbl.TextColor = (Color)Resources["HeadlineSelectedDarkTextColor"];
            }
            else
            {
                moveService3.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
                newServiceLbl.TextColor = (Color)Resources["SubHeadlineTextColor"];
            }


        }

    }

    #endregion
    #region - Methods/Helpers -

    /// <summary>
    /// Each description joins the option title and its sub-description with a space, so a screen
    /// reader announces both for the whole row.
    /// </summary>
    void SetSemanticPropertiesToSeviceGrids() {
        SemanticProperties.SetDescription(moveService1, $"{DALSALIN.MAUI.Resx.AppResources.MoveServiceOptionOne} {DALSALIN.MAUI.Resx.AppResources.MoveServiceOptionOneDescp}");
        SemanticProperties.SetDescription(moveService2, $"{DALSALIN.MAUI.Resx.AppResources.MoveServiceOptionTwo} {DALSALIN.MAUI.Resx.AppResources.MoveServiceOptionTwoDescp}");
        SemanticProperties.SetDescription(moveService3, $"{DALSALIN.MAUI.Resx.AppResources.MoveServiceOptionThree} {DALSALIN.MAUI.Resx.AppResources.MoveServiceOptionThreeDescp}");

    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    protected override bool OnBackButtonPressed()
    {
        // The popup is hidden before base handling decides whether navigation goes back.
        moveServiceLandingViewModel.IsExistingAccountVisible = false;
        return base.OnBackButtonPressed();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Resets the popup flag after base handling, so the popup does not reappear when the page
        // is shown again.
        moveServiceLandingViewModel.IsExistingAccountVisible = false;
    }

    #endregion

    /// <summary>
    /// Builds the visual tree in order: first the options grid, then the overlay, then the popup
    /// frame. Later children of rootGrid draw on top, so the popup covers the overlay, which covers
    /// the options.
    /// </summary>
    private void InitializeComponent()
    {
        Resources = new ResourceDictionary
        {
            { "AddressSelectedBackgroundColor", Color.FromArgb("#F0F7F8") },
            { "SubHeadlineTextColor", Color.FromArgb("#006671") },
            { "SubHeadlineUnselectedTextColor", Color.FromArgb("#313131") },
            { "HeadlineSelectedDarkTextColor", Color.FromArgb("#58C3B4") },
            { "HeadlineUnSelectedDarkTextColor", Color.FromArgb("#FFFFFF") },
            { "AddressSelectedDarkBackgroundColor", Color.FromArgb("#2C2C2E") }
        };
        SetTranslatedValue(this, TitleProperty, "MoveServiceHeaderText");

        var rootGrid = new Grid();
        rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottomTabColor");

        var optionsGrid = new Grid
        {
            Margin = new Thickness(15, 20, 15, 0),
            RowSpacing = 0,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };
        optionsGrid.SetBinding(AutomationProperties.ExcludedWithChildrenProperty, "IsExistingAccountVisible");

        var descriptionLabel = new Label
        {
            AutomationId = "MoveServicelblTitleAutoId",
            Style = FindStyle("SMSSubTitleLblStyle"),
            HorizontalOptions = LayoutOptions.Start
        };
        SetTranslatedValue(descriptionLabel, Label.TextProperty, "MoveServiceDescp");
        Grid.SetColumnSpan(descriptionLabel, 2);
        Grid.SetRow(descriptionLabel, 0);
        optionsGrid.Children.Add(descriptionLabel);

        var descriptionTwoLabel = new Label
        {
            Margin = new Thickness(5, 15, 0, 10),
            Style = FindStyle("SMSBoldTitleLblStyle")
        };
        SetTranslatedValue(descriptionTwoLabel, Label.TextProperty, "MoveServiceDescpTwo");
        Grid.SetColumnSpan(descriptionTwoLabel, 2);
        Grid.SetRow(descriptionTwoLabel, 1);
        optionsGrid.Children.Add(descriptionTwoLabel);

        // Option one
        moveService1 = CreateOptionGrid("MoveServiceGridSignInAutoId", 2, new Thickness(-15, 10, -15, 0), GridLength.Auto, OnMoveService1Tapped);
        moveService1.Children.Add(CreateLine(1));
        onlineAccountImg = CreateOptionImage("OnlineAccountUnselectedStyle");
        moveService1.Children.Add(onlineAccountImg);
        onlineAccountLbl = CreateOptionLabel(1, new Thickness(2, 13, 0, 0), "StartServiceHeaderTextStyle", "MoveServiceOptionOne");
        moveService1.Children.Add(onlineAccountLbl);
        onlineAccountSubLbl = CreateOptionLabel(2, new Thickness(2, 2, 0, 0), "StartServiceTextStyle", "MoveServiceOptionOneDescp");
        moveService1.Children.Add(onlineAccountSubLbl);
        var optionOneBottomLine = CreateLine(1);
        optionOneBottomLine.Margin = new Thickness(0, 12, 0, 0);
        optionOneBottomLine.VerticalOptions = LayoutOptions.End;
        Grid.SetRow(optionOneBottomLine, 3);
        moveService1.Children.Add(optionOneBottomLine);
        optionsGrid.Children.Add(moveService1);

        // Option two
        moveService2 = CreateOptionGrid("MoveServiceGridCreateAccountAutoId", 3, new Thickness(-15, 0, -15, 0), GridLength.Star, OnMoveService2Tapped);
        moveService2.Children.Add(CreateLine(0));
        existingCustomerImg = CreateOptionImage("NewDALSALINServiceIconStyle");
        existingCustomerImg.VerticalOptions = LayoutOptions.Center;
        moveService2.Children.Add(existingCustomerImg);
        existingCustomerLbl = CreateOptionLabel(1, new Thickness(2, 14, 0, 0), "StartServiceHeaderTextStyle", "MoveServiceOptionTwo");
        moveService2.Children.Add(existingCustomerLbl);
        existingCustomerSubLbl = CreateOptionLabel(2, new Thickness(2, -2, 0, 0), "StartServiceTextStyle", "MoveServiceOptionTwoDescp");
        moveService2.Children.Add(existingCustomerSubLbl);
        var optionTwoBottomLine = CreateLine(1);
        optionTwoBottomLine.Margin = new Thickness(0, 10, 0, 0);
        optionTwoBottomLine.VerticalOptions = LayoutOptions.End;
        Grid.SetRow(optionTwoBottomLine, 4);
        moveService2.Children.Add(optionTwoBottomLine);
        optionsGrid.Children.Add(moveService2);

        // Option three
        moveService3 = CreateOptionGrid("MoveServiceGridGoToWebAutoId", 4, new Thickness(-15, 0, -15, 0), GridLength.Star, OnMoveService3Tapped);
        moveService3.Children.Add(CreateLine(0));
        newServiceImg = CreateOptionImage("DoNotDALSALINServiceIconStyle");
        moveService3.Children.Add(newServiceImg);
        newServiceLbl = CreateOptionLabel(1, new Thickness(2, 14, 0, 0), "StartServiceHeaderTextStyle", "MoveServiceOptionThree");
        moveService3.Children.Add(newServiceLbl);
        newServiceSubLbl = CreateOptionLabel(2, new Thickness(2, -2, 0, 0), "StartServiceTextStyle", "MoveServiceOptionThreeDescp");
        moveService3.Children.Add(newServiceSubLbl);
        var optionThreeBottomLine = CreateLine(1);
        optionThreeBottomLine.Margin = new Thickness(0, 10, 0, 0);
        optionThreeBottomLine.VerticalOptions = LayoutOptions.End;
        Grid.SetRow(optionThreeBottomLine, 3);
        moveService3.Children.Add(optionThreeBottomLine);
        optionsGrid.Children.Add(moveService3);

        btnNext = CreateNextButton("double tap to navigate to move service flow");
        optionsGrid.Children.Add(btnNext);

        btnNextGray = CreateNextButton("move service button disabled");
        btnNextGray.SetDynamicResource(VisualElement.BackgroundColorProperty, "ButtonNormalBackgroundColor");
        optionsGrid.Children.Add(btnNextGray);

        rootGrid.Children.Add(optionsGrid);

        var popupOverlay = new ContentView
        {
            AutomationId = "MoveServiceContentPopupAutoId",
            Opacity = 0.2,
            BackgroundColor = Colors.Black
        };
        AutomationProperties.SetIsInAccessibleTree(popupOverlay, true);
        AutomationProperties.SetExcludedWithChildren(popupOverlay, false);
        popupOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsExistingAccountVisible");
        var dismissTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        dismissTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnDismissPopup");
        popupOverlay.GestureRecognizers.Add(dismissTap);
        rootGrid.Children.Add(popupOverlay);

        isexcistingstopframe = new Frame
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(40, 80, 30, 40),
            CornerRadius = PlatformValue(10f, 0f)
        };
        isexcistingstopframe.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottomTabColor");
        isexcistingstopframe.SetBinding(VisualElement.IsVisibleProperty, "IsExistingAccountVisible");

        var popupGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star)
            }
        };

        var popupHeaderLabel = new Label
        {
            Style = FindStyle("StartStopMovePopUpHeaderStyle"),
            Margin = new Thickness(10, 15, 10, 0),
            HorizontalOptions = PlatformValue(LayoutOptions.Center, LayoutOptions.Start)
        };
        SetTranslatedValue(popupHeaderLabel, Label.TextProperty, "CreateAnOnlineDALSALINAccountText");
        Grid.SetRow(popupHeaderLabel, 0);
        popupGrid.Children.Add(popupHeaderLabel);

        var popupDescriptionLabel = new Label
        {
            Style = FindStyle("StartStopMovePopUpDescpStyle"),
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            Margin = new Thickness(10, 8, 10, 0)
        };
        SetTranslatedValue(popupDescriptionLabel, Label.TextProperty, "StartStopMovePopUpDescp");
        Grid.SetRow(popupDescriptionLabel, 1);
        popupGrid.Children.Add(popupDescriptionLabel);

        popupGrid.Children.Add(CreatePopupButtonLabel(2, "MoveServiceBtnGoToWebAutoId", "ForgotAccountNumberText", new Thickness(10, 30, 10, 0), "GotoWebPopup"));
        popupGrid.Children.Add(CreatePopupButtonLabel(3, "MoveServiceBtnCreateAccountAutoId", "createOnlineAccountText", new Thickness(10, 25, 10, 0), "CreateAccountPopup"));

        var popupStack = new StackLayout();
        popupStack.Children.Add(popupGrid);
        isexcistingstopframe.Content = popupStack;
        rootGrid.Children.Add(isexcistingstopframe);

        BaseContent = rootGrid;
    }

    /// <summary>
    /// Calls the markup extension directly, passing no service provider, and assigns its result
    /// once as a plain value rather than as a binding.
    /// </summary>
    private static void SetTranslatedValue(BindableObject target, BindableProperty property, string key)
    {
        target.SetValue(property, ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null));
    }

    private Style FindStyle(string key)
    {
        // Looks in the page Resources first and falls back to the application resources. A key
        // missing from both throws from the application dictionary's indexer.
        return (Style)(Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key]);
    }

    /// <summary>
    /// Picks a value by platform. Any platform other than iOS or Android gets default(T), for
    /// example a WidthRequest of 0 for the Next buttons.
    /// </summary>
    private static T PlatformValue<T>(T iOS, T android)
    {
        if (DeviceInfo.Platform == DevicePlatform.iOS)
            return iOS;
        if (DeviceInfo.Platform == DevicePlatform.Android)
            return android;
        return default;
    }

    /// <summary>
    /// Separator that fills both columns of its parent grid. No row is set, so it lands in row 0
    /// unless the caller sets one.
    /// </summary>
    private static Grid CreateLine(double height)
    {
        var line = new Grid
        {
            HeightRequest = height,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        line.SetDynamicResource(VisualElement.BackgroundColorProperty, "DefaultLineColor");
        Grid.SetColumnSpan(line, 2);
        return line;
    }

    /// <summary>
    /// Four rows hold the top line, the title, the sub-description (whose height comes from
    /// thirdRowHeight) and the bottom line. The two columns are the image (Auto) and the text
    /// (Star). The callers pass a horizontal margin of -15, which cancels the options grid's 15
    /// margin so that the highlight colour reaches the page edges.
    /// </summary>
    private static Grid CreateOptionGrid(string automationId, int row, Thickness margin, GridLength thirdRowHeight, EventHandler<TappedEventArgs> tapped)
    {
        var grid = new Grid
        {
            AutomationId = automationId,
            Margin = margin,
            RowSpacing = 0,
            ColumnSpacing = 5,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(thirdRowHeight),
                new RowDefinition(GridLength.Auto)
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)
            }
        };
        AutomationProperties.SetIsInAccessibleTree(grid, true);
        // Starting hint for every row. The tap handlers later switch the tapped row's hint to
        // "selected".
        SemanticProperties.SetHint(grid, "double tap to select");
        // Rows 0 and 1 of the options grid hold the two description labels, so the callers place
        // the options in rows 2, 3 and 4.
        Grid.SetRow(grid, row);
        Grid.SetColumnSpan(grid, 2);

        var tap = new TapGestureRecognizer();
        tap.Tapped += tapped;
        grid.GestureRecognizers.Add(tap);
        return grid;
    }

    private Image CreateOptionImage(string styleKey)
    {
        var image = new Image
        {
            Margin = new Thickness(10, 12, 0, 0),
            Style = FindStyle(styleKey)
        };
        // Spans the title and sub-description rows in column 0, so the icon sits beside both text
        // lines.
        Grid.SetRow(image, 1);
        Grid.SetRowSpan(image, 2);
        return image;
    }

    private Label CreateOptionLabel(int row, Thickness margin, string styleKey, string textKey)
    {
        var label = new Label
        {
            Margin = margin,
            Style = FindStyle(styleKey)
        };
        SetTranslatedValue(label, Label.TextProperty, textKey);
        Grid.SetRow(label, row);
        // Text always goes in the Star column, to the right of the icon.
        Grid.SetColumn(label, 1);
        return label;
    }

    /// <summary>
    /// Both Next buttons come from here with the same AutomationId, text and command binding. Only
    /// their hint, and the background colour applied to the grey button, differ.
    /// </summary>
    private Button CreateNextButton(string hint)
    {
        var button = new Button
        {
            AutomationId = "MoveServiceNextButtonAutoId",
            Margin = new Thickness(0, 20, 0, 20),
            Style = FindStyle("ButtonFilledStyle"),
            HeightRequest = 45,
            HorizontalOptions = PlatformValue(LayoutOptions.Center, LayoutOptions.Start),
            WidthRequest = PlatformValue(280d, 120d)
        };
        SemanticProperties.SetHint(button, hint);
        SetTranslatedValue(button, Button.TextProperty, "MoveServiceButtonText");
        button.SetBinding(Button.CommandProperty, "MoveServiceCommand");
        Grid.SetRow(button, 5);
        Grid.SetColumnSpan(button, 2);
        return button;
    }

    private Label CreatePopupButtonLabel(int row, string automationId, string textKey, Thickness margin, string commandPath)
    {
        var label = new Label
        {
            AutomationId = automationId,
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            Style = FindStyle("StartStopMovePopUpBtnStyle"),
            Margin = margin
        };
        // Plain labels take no input on their own, so each one is made tappable by a single tap
        // recognizer and given a button-like hint.
        SemanticProperties.SetHint(label, "double tap to activate");
        SetTranslatedValue(label, Label.TextProperty, textKey);
        Grid.SetRow(label, row);

        var tap = new TapGestureRecognizer();
        // The command path resolves against the view model through the BindingContext inherited
        // from the page, which is set in the constructor after this tree is built.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
        label.GestureRecognizers.Add(tap);
        return label;
    }
}
