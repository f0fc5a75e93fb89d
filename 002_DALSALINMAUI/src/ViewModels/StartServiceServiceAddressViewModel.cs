/*
 * A view model where the user types a service address, validates the fields, and asks the address
 * service for matching premises. Five or fewer matches are listed for selection. The selected
 * match is stored in StartServiceManager before moving to the installation page or saving a draft.
 * The normal path is OnValidateClickedAsync, then SendValidatedDetailsToServerAsync, then the user
 * picks SelectedAddress, then ExecuteNextCommandAsync or ExecuteSaveForLaterCommandAsync.
 * OutageInfo carries the validated field values between those steps. When a saved application is
 * resumed, OnAppearingAsync prefills the fields from StartServiceManager.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Views;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
namespace DALSALIN.MAUI.ViewModels;


/// <summary>
/// Viewmodel implementation Start Service Address screen
/// </summary>
public class StartServiceServiceAddressViewModel : ServiceAddressAutocomplete
{
    #region MyRegion

    private IAccountService accountService;
    private readonly ICustomerService customerService;
    private readonly IAddressService addressService;
    /// <summary>
    /// Holds a copy of the last validated field values sent to the address service; the same
    /// instance is reused on every click.
    /// </summary>
    private LegacyAddressInfo OutageInfo = new LegacyAddressInfo();
    private PartialStartServiceApplicationItem sitecoreContent;
    private bool isVerifyNearByAddressVisible;
    private FormattedServiceAddress selectedAddress;
    private int listViewHeight;
    /// <summary>
    /// Starts empty and is replaced wholesale after each successful lookup.
    /// </summary>
    private ObservableCollection<FormattedServiceAddress> serviceaddressitems = new ObservableCollection<FormattedServiceAddress>();

    #endregion

    #region Constructor

    public StartServiceServiceAddressViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAccountService accountService, ICustomerService customerService,
                                    IAddressService addressService) : base(navigationService, dialogService, addressService)
    {
        this.navigationService = navigationService;
        this.accountService = accountService;
        this.dialogService = dialogService;
        this.addressService = addressService;
        this.customerService= customerService;

        // Validate runs field validation and, when it passes, the server lookup.
        ValidateCommand = new Command(async () =>
        {
            await OnValidateClickedAsync();
        });

        ValidateStreetEditingCommand = new Command(async () =>
        {
            await OnAddress1EditingAsync();
        });
        // Apartment, city and zip editing use synchronous handlers; street editing is
        // asynchronous.
        ValidateAptEditingCommand = new Command(OnAddress2Editing);
        ValidateCityEditingCommand = new Command(CityEditing);
        ValidateZipCodeEditingCommand = new Command(ZipCodeEditing);


        NextButtonCommand = new Command(async () =>
        {
            await ExecuteNextCommandAsync();
        });
        SaveForLaterCommand = new Command(async () =>
        {
            await ExecuteSaveForLaterCommandAsync();
        });

        SitecoreContent = App.SitecoreContent?.PartialStartServiceApplicationItem;
        // Rules are attached here once; ResetFields creates new field objects and must attach them
        // again.
        AddValidationRulesToStreet();
        AddValidationRulesToApt();
        AddValidationRulesToCity();
        AddValidationRulesToZipCode();
       
    }
    #endregion
    public override async Task OnAppearingAsync()
    {
        await base.OnAppearingAsync();
        // Runs after the base appearing logic so any saved service address overwrites the fields.
        IsApplicationResumed();
    }
    public override async Task OnAddress1EditingAsync()
    {
        await base.OnAddress1EditingAsync();
    }
    /// <summary>
    /// Appends a non-empty rule, so the field fails validation when its value is null or empty and
    /// shows the given message.
    /// </summary>
    void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
    {
        fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule<string>
        {
            ValidationMessage = validationMessage
        });
    }

    #region Public properties

    public PartialStartServiceApplicationItem SitecoreContent
    {
        get { return sitecoreContent; }
        set { SetProperty(ref sitecoreContent, value); }
    }
    public bool IsVerifyNearByAddressVisible
    {
        get { return isVerifyNearByAddressVisible; }
        set { SetProperty(ref isVerifyNearByAddressVisible, value); }
    }
    public FormattedServiceAddress SelectedAddress
    {
        get
        {
            return selectedAddress;
        }
        set
        {
            SetProperty(ref selectedAddress, value);
        }
    }
    public ObservableCollection<FormattedServiceAddress> ServiceAddressItems
    {
        get
        {
            return serviceaddressitems;
        }
        set
        {
            SetProperty(ref serviceaddressitems, value);
        }
    }
    public int ListViewHeight
    {
        get
        {
            return listViewHeight;
        }
        set
        {
            SetProperty(ref listViewHeight, value);
        }
    }
    /// <summary>
    /// Raised before a new lookup so the view can clear its highlighted list row.
    /// </summary>
    public EventHandler ResetSelectedCellEvent { get; set; }
    /// <summary>
    /// Raised once a new list is populated so the view can scroll it into view.
    /// </summary>
    public EventHandler ScrollToValidatedVerifyAddressListView { get; set; }
    #endregion
    #region Command Bindings
    public string NextButtonText { get { return AppResources.NextBtnText; } }
    public Command ValidateCommand { get; set; }
    public ICommand ValidateStreetEditingCommand { get; set; }
    public ICommand ValidateAptEditingCommand { get; set; }
    public ICommand ValidateCityEditingCommand { get; set; }
    public ICommand ValidateZipCodeEditingCommand { get; set; }

    /// <summary>
    /// Command to navigate to the leased services installation page
    /// </summary>
    public ICommand NextButtonCommand { get; set; }
    public ICommand SaveForLaterCommand { get; set; }

    #endregion
    #region Methods
    /// <summary>
    /// All four fields are validated, but only street, city and zip decide whether the lookup runs;
    /// the apartment value is sent either way.
    /// </summary>
    public async Task OnValidateClickedAsync()
    {
        IsActivityInProgress = true;
        address1.Validate();
        address2.Validate();
        city.Validate();
        zipcode.Validate();
        // The verify section is hidden until the new lookup decides what to show.
        IsVerifyNearByAddressVisible = false;
        if (address1.IsValid == true)
        {
            if (city.IsValid == true)
            {
                if (zipcode.IsValid == true)
                {
                    OutageInfo.Line1 = address1.Value;
                    OutageInfo.Line2 = address2.Value;
                    OutageInfo.City = city.Value;
                    OutageInfo.ZipOrPostalCode = zipcode.Value;
                  // Returns early because SendValidatedDetailsToServerAsync clears the busy flag
                  // itself.
                  await SendValidatedDetailsToServerAsync();
                    return;
                }
            }
        }
        IsActivityInProgress = false;
        // To show error messages in UI after failing validation
        address1.Validate();
        address2.Validate();
        city.Validate();
        zipcode.Validate();
    }
    /// <summary>
    /// Prefills only when the stored ServiceAddress has a non-empty Address. ResetFields runs first
    /// so the values land in fresh objects that already carry their rules.
    /// </summary>
    public void IsApplicationResumed()
    {
        if (StartServiceManager.Instance != null)
        {
            if (!string.IsNullOrEmpty(StartServiceManager.Instance.ServiceAddress?.Address))
            {
                ResetFields();
                Line1.Value = StartServiceManager.Instance.ServiceAddress.Address!;
                Line2.Value = StartServiceManager.Instance.ServiceAddress.Address2;
                City.Value = StartServiceManager.Instance.ServiceAddress.City;
                ZipCode.Value = StartServiceManager.Instance.ServiceAddress.PostalCode;
            }
        }
    }
    /// <summary>
    /// Replaces the four field objects, reattaches their rules, empties both result lists and hides
    /// the verify section.
    /// </summary>
    public void ResetFields()
    {
        Line1 = new ValidatableObject<string>();
        Line2 = new ValidatableObject<string>();
        City = new ValidatableObject<string>();
        ZipCode = new ValidatableObject<string>();
        AddValidationRulesToStreet();
        AddValidationRulesToApt();
        AddValidationRulesToCity();
        AddValidationRulesToZipCode();
        ServiceAddressItems.Clear();
        SuggestedAddresses.Clear();
        IsVerifyNearByAddressVisible = false;
    }
    /// <summary>
    /// Like ResetFields but attaches no rules and leaves the verify section visibility unchanged.
    /// </summary>
    public void ResetPage()
    {
        Line1 = new ValidatableObject<string>();
        Line2 = new ValidatableObject<string>();
        City = new ValidatableObject<string>();
        ZipCode = new ValidatableObject<string>();
        SuggestedAddresses.Clear();
        ServiceAddressItems.Clear();
    }

    #region API Calls
    /// <summary>
    /// Queries the address service with OutageInfo and turns up to five matches into selectable
    /// formatted rows.
    /// </summary>
    async Task SendValidatedDetailsToServerAsync()
    {
        try
        {
            // Earlier results and the selection are cleared first, so a stale choice cannot be
            // submitted with Next.
            ServiceAddressItems.Clear();
            SuggestedAddresses.Clear();
            ResetSelectedCellEvent?.Invoke(this, EventArgs.Empty);
            SelectedAddress = null;
            // Offline: it alerts, collapses the list and returns before any request.
            if (!NetworkHelper.hasNetworkAccess())
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                ListViewHeight = 0;
                IsActivityInProgress = false;
                return;
            }
            ObservableCollection<FormattedServiceAddress> addressitems = new ObservableCollection<FormattedServiceAddress>();
            // Fields are passed with null-forgiving operators; an empty apartment value is still
            // sent.
            var response = await addressService.ValidateAddress(OutageInfo.Line1!, OutageInfo.Line2!, OutageInfo.City!, OutageInfo.ZipOrPostalCode!);
            var addresses = response?.ServiceAddresses;
            if (addresses != null && addresses.Count > 0)
            {
                // Five or fewer matches are listed. More than five asks the user to narrow the
                // entry. None shows a not-found alert.
                if (addresses.Count <= 5)
                {
                    foreach (VerifyAddressResponse add in addresses)
                    {
                        ServiceAddress addressInfo = new ServiceAddress()
                        {
                            Address = add.address1.Trim(),
                            Address2 = add.address2?.Trim(),
                            City = add.city,
                            PostalCode = add.postalCode,
                            PremiseId = add.premiseId,
                            DeviceLocationId = add.deviceLocationId
                        };
                        string address = string.Empty;
                        // For example, "1 Elm St" in "Town" with "12345" gives "1 Elm St, Town,
                        // 12345"; with apartment "Apt 2" it gives "1 Elm St Apt 2, Town, 12345".
                        if (string.IsNullOrEmpty(addressInfo.Address2))
                        {
                            address = addressInfo.Address + ", " + addressInfo.City + ", " + addressInfo.PostalCode;
                        }
                        else
                        {
                            address = addressInfo.Address + " " + addressInfo.Address2 + ", " + addressInfo.City + ", " + addressInfo.PostalCode;
                        }

                        addressitems.Add(new FormattedServiceAddress() { ServiceAddressInfo = addressInfo, FormattedAddress = address });
                    }
                    IsVerifyNearByAddressVisible = true;
                    ServiceAddressItems = addressitems;
                    // The height is 40 per row plus 20 on iOS; three matches give 140 on iOS and
                    // 120 elsewhere.
                    int Margin = DeviceInfo.Current.Platform == DevicePlatform.iOS ? 20 : 0;
                    ListViewHeight = (addresses.Count * 40) + Margin;
                    IsActivityInProgress = false;
                    ScrollToValidatedVerifyAddressListView?.Invoke(this, EventArgs.Empty);
                    // Returning here keeps the computed height; every other path below collapses
                    // the list.
                    return;
                }
                else
                {
                    // The verify section is shown, but the list stays empty and collapses to
                    // height 0 below.
                    IsVerifyNearByAddressVisible = true;
                    await ShowAlertDialog(AppResources.StartServiceMorethan5AddressesFoundMessage);
                }

            }
            else
            {
                // The no-match case also shows the verify section alongside the alert.
                IsVerifyNearByAddressVisible = true;
                await ShowAlertDialog("Not finding the address you're looking for? Please check your entry and try again or call Customer Service at 1-800-555-0100");
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
        }
        catch (Exception ex)
        {
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(ex, GetType(), "SendValidatedDetailsToServerAsync");
        }
        // Reached after the more-than-five, no-match and error paths: the list collapses and the
        // busy indicator stops.
        ListViewHeight = 0;
        IsActivityInProgress = false;
    }

    /// <summary>
    /// Requires a selected row. It stores its ServiceAddress on StartServiceManager for later
    /// pages, then navigates to the leased services installation page.
    /// </summary>
    public async Task ExecuteNextCommandAsync()
    {
        if (SelectedAddress == null || SelectedAddress.ServiceAddressInfo == null)
        {
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            return;
        }
        StartServiceManager.Instance.ServiceAddress = SelectedAddress.ServiceAddressInfo;
        await navigationService.NavigateToAsync(nameof(LeasedServicesInstallationPage));
    }
    /// <summary>
    /// Requires a selection, like Next. The alert text comes from Sitecore content when available,
    /// with fixed fallbacks.
    /// </summary>
    public async Task ExecuteSaveForLaterCommandAsync()
    {
        if (SelectedAddress == null || SelectedAddress.ServiceAddressInfo == null)
        {
            await ShowAlertDialog(SitecoreContent?.SelectAddressText ?? "We're sorry, something went wrong. Please try again.", SitecoreContent?.SorryText ?? AppResources.Alert);
            return;
        }
        IsActivityInProgress = true;

        // The address is stored before the profile fetch, so it stays set even if the later steps
        // fail.
        StartServiceManager.Instance.ServiceAddress = SelectedAddress.ServiceAddressInfo;
        try
        {
            // Uses the cached profile; it is reduced to the fields a draft keeps.
            var profileInfo = await customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, true);
            var currentProfile = GetProfileInfoMicro(profileInfo);
            StartServiceManager.Instance.ResidentialInformation = currentProfile;
            // A missing or non-numeric PremiseId makes long.Parse throw, which ends in the generic
            // alert through the catch below.
            var premiseDetailsForSelectedResidentialInformation = new PremiseInstallation
            {
                PremiseId = long.Parse(selectedAddress.ServiceAddressInfo.PremiseId!),
                ServiceAddress = new AddressInfo()
                {
                    city = SelectedAddress.ServiceAddressInfo.City,
                    line_1 = SelectedAddress.ServiceAddressInfo.Address.Trim(),
                    line_2 = SelectedAddress.ServiceAddressInfo.Address2?.Trim(),
                    postal_code = SelectedAddress.ServiceAddressInfo.PostalCode
                },
            };
            StartServiceManager.Instance.PremiseDetails = premiseDetailsForSelectedResidentialInformation;
            // Saves the draft tagged with this page's name and goes to ManageApplicationsPage only
            // on success.
            var response = await ApplicationDraftsHandler.Instance(customerService).SaveForLaterAsync(nameof(StartServiceServiceAddressPage));
            IsActivityInProgress = false;
            if (response)
            {
                await navigationService.NavigateToAsync($"{nameof(ManageApplicationsPage)}", true);
            }
            else
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            }
        }

        catch (Exception ex)
        {
            IsActivityInProgress = false;
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(ex, GetType(), nameof(ExecuteSaveForLaterCommandAsync));
        }
    }
    #endregion

    /// <summary>
    /// Copies name and email and only the postal code of the mailing address. A null profile or
    /// mailing address throws here, which in the save path lands in its catch.
    /// </summary>
    public ProfileInfoMicro GetProfileInfoMicro(ProfileInfo currentProfile)
    {
        ProfileInfoMicro profileInfoMicro = new ProfileInfoMicro
        {
            FirstName = currentProfile.FirstName,
            LastName = currentProfile.LastName,
            MiddleName = currentProfile.MiddleName,
            EmailAddress = currentProfile.EmailAddress,
            MailingAddress = new AddressInfo
            {
                postal_code = currentProfile.MailingAddress.ZipOrPostalCode
            }
        };
        return profileInfoMicro;
    }
    #endregion


}
