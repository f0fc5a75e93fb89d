using DALSALIN.MAUI.Behaviors;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.PlatformSpecific;
using DALSALIN.MAUI.Resources;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.ViewModels;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using CommunityToolkit.Mvvm.Messaging;

#if IOS
using UIKit;
#endif

namespace DALSALIN.MAUI.Views;

public partial class MoveServiceLanding : BaseContentPage
{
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
    private Frame isexcistingstopframe;

    public bool IsExistingAccountVisible;
    public bool GotoWebPopup { get; set; }
    public bool CreateAccountPopup { get; set; }
    public string ForgotAccountNumberText { get; set; }
    public bool OnDismissPopup { get; set; }
    public ICommand MoveServiceCommand { get; set; }
    public MoveServiceLanding()
    {
        InitializeComponent();
        Title = PageTitle = AppResources.MoveServiceHeaderText;
        MoveServiceCommand = new Command<object>(OnMoveService);

        IsExistingAccountVisible = !ApplicationDataState.PersistedUserPreferences.UseShortIdText;
        isexcistingstopframe.BindingContext = this;       
        GotoWebPopup = false;
        CreateAccountPopup = false;
        OnDismissPopup = false;

        if (IsExistingAccountVisible)
        {
            ForgotAccountNumberText = AppResources.ForgotAccountNumberText;
        }

        BindingContext = this;
        moveService2.IsVisible = !IsExistingAccountVisible;
    }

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

    private static void SetTranslatedValue(BindableObject target, BindableProperty property, string key)
    {
        target.SetValue(property, ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null));
    }

    private Style FindStyle(string key)
    {
        return (Style)(Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key]);
    }

    private static T PlatformValue<T>(T iOS, T android)
    {
        if (DeviceInfo.Platform == DevicePlatform.iOS)
            return iOS;
        if (DeviceInfo.Platform == DevicePlatform.Android)
            return android;
        return default;
    }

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
        SemanticProperties.SetHint(grid, "double tap to select");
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
        Grid.SetColumn(label, 1);
        return label;
    }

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
        SemanticProperties.SetHint(label, "double tap to activate");
        SetTranslatedValue(label, Label.TextProperty, textKey);
        Grid.SetRow(label, row);

        var tap = new TapGestureRecognizer();
        tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
        label.GestureRecognizers.Add(tap);
        return label;
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        IsBusy = true;
        await UpdateStartMoveData(true, true);
        IsBusy = false;
    }

    private async Task UpdateStartMoveData(
        bool useFirebase,
        bool avoidCache)
    {
        IStartMoveService startMoveService = IPlatformApplication.Current.Services.GetRequiredService<IStartMoveService>();

        try
        {
            var data = new StartMove();
            var localData = new StartMove();
            data = await startMoveService.GetStartMoveDataAsync(useFirebase, true);
            var localJson = Preferences.Get(Constants.StartMoveDataKey, null);
            if (localJson != null)
                localData = localJson.ToObject<StartMove>();

            if (data != null)
            {                                
                if(localData != null)
                {
                    localData.IsOptionOneAvailable = data.IsOptionOneAvailable;
                    localData.IsOptionTwoAvailable = data.IsOptionTwoAvailable;
                    localData.IsOptionThreeAvailable = data.IsOptionThreeAvailable;
                    localData.IsOptionTwoActive = data.IsOptionTwoActive;
                    localData.IsOptionThreeActive = data.IsOptionThreeActive;
                    localData.OptionTwo = data.OptionTwo;
                    localData.OptionThree = data.OptionThree;
                    localData.APIsStartMoveResponse = data.APIsStartMoveResponse;
                }
                else
                    localData = data;
            }

            Preferences.Set(Constants.StartMoveDataKey, localData.ToJson());

            moveService1.IsVisible = true;
            moveService2.IsVisible = data.IsOptionTwoActive;
            moveService3.IsVisible = data.IsOptionThreeActive;
        }
        catch (Exception exc)
        {
            HandleResult(exc);
        }
    }

    internal async void OnMoveService(object param)
    {
        int.TryParse(param?.ToString(), out int wasSeek);
        try
        {
            var result = new MessagePreference();
            result = await OnBeforeMoveAction.GetEmailSMSPrefrences();

            if (result.IsMovingServices == true && result.StopEmailSms != true)
            {
                ConfirmStartMove();
            }
            else if (result.StopEmailSms == true)
            {
                ContinueMove(wasSeek);
            }
            else if (result.IsNotMovingResponse == true)
            {
                var Ismoving = await NavigationUtils.NavigateModalToAsync<MovingModalView, bool>(new MovingModalViewModel());
                MessagePreferenceService MessagePreference = new MessagePreferenceService();
                if (Ismoving)
                {
                    result.IsMovingServices = true;
                    result.StopEmailSms = false;
                    result.IsNotMovingResponse = true;
                    MessagePreference.SetLastMovingServiceResponse(result);
                    ConfirmStartMove();
                }
                else
                {
                    var MessageResult = MessagePreference.SetLastMovingServiceResponse(result);
                    ContinueMove(wasSeek);
                }
            }
            else
            {
                ContinueMove(wasSeek);
            }
        }
        catch (Exception exc)
        {
            HandleResult(exc);
        }
    }
    internal async void ContinueMove(int param)
    {
        switch (param)
        {
            case 1:
                await MoveServiceOptionTwoAuthentication();
                break;
            default:
                await MoveServiceOptionOneAuthentication();
                break;
        }
    }

    private async Task MoveServiceOptionOneAuthentication()
    {
        if (ApplicationDataState.PersistedUserPreferences.LCMSFlag == 3)
        {
            try
            {
                var lcmsAccountCustomerProperties = await ServiceExtractor.GetServiceAccountLcmsVersionProperties();
                await ServiceExtractor.ExtractMSVersion(lcmsAccountCustomerProperties.Customers);
            }
            catch (Exception exc)
            {
                if (NavigationUtils.IsDALSALINApiEndpointFailure(exc) || NavigationUtils.IsErrorCodeMessage(exc))
                    HandleApiResult(exc, "[.NET METHOD]:CustomerRepository.GetServiceAccountLcmsVersionProperties");
                else
                    HandleResult(exc, "[.NET METHOD]:CustomerRepository.GetServiceAccountLcmsVersionProperties");
                return;
            }
        }

        MoveService();
    }

    private async Task MoveServiceOptionTwoAuthentication()
    {
        try
        {
            Preferences.Set(Constants.IsStartMove, true);
            Preferences.Set(Constants.IsMoveService, false);
            Preferences.Set(Constants.EnableStopMoveBottomTabKey, true);

            LogoutResult result = LogoutResult.Successful;
            if (LoginSession.HasLogin)
            {
                LoginSession.EndSession();
                result = await SingleAccountMode.PSEMAUIClient.LogoutAsync() ? LogoutResult.Successful : LogoutResult.Failed;
            }

            HandleResult(result);
            await OnSignIn();
            await NavigationUtils.PopToPageAsync(new SMSLandingView());
            Preferences.Set(Constants.IsSelectingMoveServiceOptionTwo, true);
            Preferences.Set(Constants.IsMoveService, false);
            NavigationUtils.NavigateToAsyncWithAnimation(new AccountInformation());
        }
        catch (Exception exc)
        {
            HandleResult(exc);
        }
    }

    private async Task ConfirmStartMove()
    {
        var newPage = new TwoOptionsModalView();
        await Application.Current.MainPage.Navigation.PushModalAsync(newPage);
    }

    protected override void RegisterMessages()
    {
        base.RegisterMessages();
        // Bottom Tab: Navigate to MoveService
        WeakReferenceMessenger.Default.Register<MoveServiceLanding, string, string>(this, Constants.MoveServicesToken, async (sender, message) =>
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                OnAppearing(); // Refreshing Data
                await NavigateToMoveService();
            });
        });
    }

    private async Task NavigateToMoveService()
    {
        try
        {
            IsBusy = true;
            // LAUNCH Move Services                            
            if (Launcher.CanOpenAsync(new Uri(@Constants.MoveServiceUrl)) == null)
            {
                try
                {
                    await Launcher.OpenAsync(Constants.MoveServiceUrl);
                }
                catch (Exception exc)
                {
                    HandleResult(exc);
                }
            }
            else
            {
                Launcher.OpenAsync(Constants.MoveServiceUrl);
            }

            IsBusy = false;
        }
        catch (Exception exc)
        {
            HandleResult(exc);
        }
    }

    private void OnMoveService3Tapped(object? sender, TappedEventArgs e)
    {
        btnNext.IsVisible = false;
        btnNextGray.IsVisible = true;
    }

    private void OnMoveService2Tapped(object? sender, TappedEventArgs e)
    {
        btnNext.IsVisible = true;
        btnNextGray.IsVisible = false;
    }

    private void OnMoveService1Tapped(object? sender, TappedEventArgs e)
    {
        btnNext.IsVisible = true;
        btnNextGray.IsVisible = false;
    }
}
