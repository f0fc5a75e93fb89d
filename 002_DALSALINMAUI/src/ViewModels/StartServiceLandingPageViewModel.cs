/*
 * Handles the start-service landing page, which sends the user down one of three paths depending
 * on which account flag the view has set. An online account goes to sign-in with
 * ManageMyPremisesPage as the follow-up page. An existing account opens a popup that offers either
 * the web site or account creation. Any other case opens the start-service web site. Assigning
 * SitecoreContent also splits one multi-line label into five bulleted strings for display.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels;

public class StartServiceLandingPageViewModel : ExtendedViewModelBase
{

    #region PRIVATE

    private readonly IHelper helper;
    private bool isExistingAccountVisible;
    StartSvcLandingPageItem sitecoreContent;
    private string bulletedContentName;
    private string bulletedContentTelephoneNumber;
    private string bulletedContentAddress;
    private string bulletedContentIdentifyInformation;
    private string bulletedContentSourceOfInformation;
    #endregion

    #region PROPERTIES
    /// <summary>
    /// These three flags are plain properties with no change notification; the view sets them
    /// before running StartServiceCommand.
    /// </summary>
    public bool IsOnlineAccount { get; set; }
    public bool IsNewAccount { get; set; }
    public bool IsExistingAccount { get; set; }
    public ICommand GotoWebPopup { get; set; }
    public ICommand CreateAccountPopup { get; set; }
    public RelayCommand StartServiceCommand { get; set; }
    public ICommand OnDismissPopup { get; set; }

    #endregion
    public StartServiceLandingPageViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IHelper helper)
    : base(navigationService, dialogService)
    {
        this.helper = helper;
        this.StartServiceCommand = new RelayCommand(async () => await this.NavigateToNewValidPageAsync());
        this.GotoWebPopup = new Command(async () => await ExecutPopupCloseAsync());
        this.CreateAccountPopup = new Command(async () => await ExecutPopupCreateAccountCloseAsync());
        this.OnDismissPopup = new Command<object>(ClosePopup);

    }

    private void ClosePopup(object obj)
    {
        this.IsExistingAccountVisible = false;
    }

    #region PUBLIC METHOD
    public async Task NavigateToNewValidPageAsync()
    {
        // Checks the flags in order, online first and then existing. If neither is set, the
        // new-account path runs even when IsNewAccount is false.
        if (IsOnlineAccount)
        {

            StartServiceManager.Instance.IsStartServiceOnlineAccount = this.IsOnlineAccount;

            var navigationInfo = new NavigationInfo();
            // Tells the sign-in page which tab to highlight and which page to open after sign-in
            // succeeds.
            navigationInfo.SelectedBarIcon = DALSALIN.MAUI.Enums.NavigationBarIconType.MyAccount;
            navigationInfo.DestinagePage = nameof(DALSALIN.MAUI.Views.ManageMyPremisesPage);
            await navigationService.NavigateToAsync(nameof(DALSALIN.MAUI.Views.SignInPage), navigationInfo);

        }
        else if (IsExistingAccount)
        {
            StartServiceManager.Instance.IsStartServiceExistingAccount = this.IsExistingAccount;
            // Only shows the popup; the choice is made later through GotoWebPopup or
            // CreateAccountPopup.
            this.IsExistingAccountVisible = true;

        }
        else
        {
            StartServiceManager.Instance.IsStartServiceNewAccount = this.IsNewAccount;
            var url = GlobalSetting.Instance.StartServiceWebSiteUrl;
            if (!url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                url = "https://" + url;
            }
            await helper.OpenUrlAsync(url);


        }



    }

    #endregion


    public bool IsExistingAccountVisible
    {
        get => isExistingAccountVisible;
        set => SetProperty(ref isExistingAccountVisible, value);
    }


    public StartSvcLandingPageItem SitecoreContent
    {
        get { return this.sitecoreContent; }
        set
        {
            SetProperty(ref this.sitecoreContent, value);
            // The assigned value must not be null, because StartSvcHeaderLabel2 is read here,
            // outside the try block of the split method.
            SplitMultiLineSitecoreContentIntoIndividualLines(this.sitecoreContent.StartSvcHeaderLabel2);
        }
    }

    public string BulletedContentName
    {
        get { return this.bulletedContentName; }
        set
        {
            this.SetProperty(ref this.bulletedContentName, value);
        }
    }

    public string BulletedContentTelephoneNumber
    {
        get { return this.bulletedContentTelephoneNumber; }
        set
        {
            this.SetProperty(ref this.bulletedContentTelephoneNumber, value);
        }
    }

    public string BulletedContentAddress
    {
        get { return this.bulletedContentAddress; }
        set
        {
            this.SetProperty(ref this.bulletedContentAddress, value);
        }
    }

    public string BulletedContentIdentifyInformation
    {
        get { return this.bulletedContentIdentifyInformation; }
        set
        {
            this.SetProperty(ref this.bulletedContentIdentifyInformation, value);
        }
    }

    public string BulletedContentSourceOfInformation
    {
        get { return this.bulletedContentSourceOfInformation; }
        set
        {
            this.SetProperty(ref this.bulletedContentSourceOfInformation, value);
        }
    }

    public async Task ExecutPopupCloseAsync()
    {
        try
        {
            this.IsExistingAccountVisible = false;
            // Any failure, including a null GoToWebUrl, is logged and the popup stays closed.
            var url = SitecoreContent.GoToWebUrl;

            if (!url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                url = "https://" + url;
            }

            await helper.OpenUrlAsync(url);
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "ExecutPopupCloseAsync");
        }
    }

    public async Task ExecutPopupCreateAccountCloseAsync()
    {
        try
        {
            this.IsExistingAccountVisible = false;
            // Clears both create-account view models first so the account-creation flow starts
            // empty.
            App.Locator.CreateAccountCredentialsViewModel.ResetContents();
            App.Locator.CreateAccountIdentityVM.ResetContents();
            
            // Passes the ManageMyPremisesPage name along as the navigation parameter for
            // CreateAccountPage.
            await navigationService.NavigateToAsync(nameof(DALSALIN.MAUI.Views.CreateAccountPage), nameof(DALSALIN.MAUI.Views.ManageMyPremisesPage));
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "ExecutPopupCreateAccountCloseAsync");
        }
    }


    #region Splitting multiline sitecore content into different lines for ui display
    /// <summary>
    /// Splits only on "\r\n"; text broken with "\n" alone stays in one piece.
    /// </summary>
    string[] separator = new string[] { "\r\n" };

    public void SplitMultiLineSitecoreContentIntoIndividualLines(string bulletedContent)
    {
        try
        {
            var splittedText = bulletedContent.Split(separator, StringSplitOptions.None);

            // At least five lines are needed. For example, "A\r\nB\r\nC\r\nD\r\nE\r\nF" fills the
            // five fields with A to E and ignores F. Fewer lines leave the earlier values in
            // place.
            if (splittedText != null && splittedText.Length > 4)
            {
                this.BulletedContentName = splittedText[0];
                this.BulletedContentTelephoneNumber = splittedText[1];
                this.BulletedContentAddress = splittedText[2];
                this.BulletedContentIdentifyInformation = splittedText[3];
                this.BulletedContentSourceOfInformation = splittedText[4];
            }
        }
        catch (Exception ex)
        {
            // A null label makes Split throw, and that ends up here to be logged.
            App.Telemetry.Error(ex, this.GetType(), "SplitMultiLineSitecoreContentIntoIndividualLines");
        }
    }







    #endregion
}
