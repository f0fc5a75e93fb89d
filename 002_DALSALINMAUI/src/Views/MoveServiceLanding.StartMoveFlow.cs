using DALSALIN.MAUI.Behaviors;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.PlatformSpecific;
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
    public bool IsExistingAccountVisible { get; set; }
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
        btnNext.CommandParameter = 1;
        btnNext.IsVisible = true;
        btnNextGray.IsVisible = false;
    }

    private void OnMoveService1Tapped(object? sender, TappedEventArgs e)
    {
        btnNext.CommandParameter = 0;
        btnNext.IsVisible = true;
        btnNextGray.IsVisible = false;
    }
}
