/*
 * Holds the four fields of a manual address form, their required and zip-code rules, and
 * autocomplete for Line1. When Line1 changes, OnAddress1EditingAsync builds a search query through
 * the address service, fetches matches, and fills SuggestedAddresses and
 * ServiceAddressSuggestionList in the same order. Subclasses call the AddValidationRulesTo*
 * methods after creating or replacing the field objects. The *Editing methods each validate one
 * field.
 */
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using System.Collections.ObjectModel;

namespace DALSALIN.MAUI.ViewModels;

public class ServiceAddressAutocomplete : ExtendedViewModelBase
{
    protected IAddressService addressService;
    protected ValidatableObject<string> address1 = new ValidatableObject<string>();
    protected ValidatableObject<string> address2 = new ValidatableObject<string>();
    protected ValidatableObject<string> city = new ValidatableObject<string>();
    protected ValidatableObject<string> zipcode = new ValidatableObject<string>();
    /// <summary>
    /// The last Line1 value OnAddress1EditingAsync saw. It is compared after trimming, so a change
    /// in whitespace alone does not trigger a search.
    /// </summary>
    public string lastAddress1Value = string.Empty;

    /// <summary>
    /// The last query sent to the suggestion service; an identical query is not sent again.
    /// </summary>
    string searchString = string.Empty;
    bool isAddressSuggestionsShowing = false;

    /// <summary>
    /// Kept index-aligned with ServiceAddressSuggestionList: item i here is the source of display
    /// string i there.
    /// </summary>
    public List<CloudSearchAddress> SuggestedAddresses = new List<CloudSearchAddress>();
    private ObservableCollection<string> serviceAddressSuggestionList = new ObservableCollection<string>();
    public ServiceAddressAutocomplete(IDalsalinNavigationService navigationService, IDialogService dialogService, IAddressService addressService)
        : base(navigationService, dialogService)
    {
        this.addressService = addressService;
    }
 
    #region Public Properties

    public ValidatableObject<string> Line1
    {
        get => address1;
        set
        {
            SetProperty(ref address1, value);
        }
    }
    public ValidatableObject<string> Line2
    {
        get => address2;
        set
        {
            SetProperty(ref address2, value);
        }
    }

    public ValidatableObject<string> City
    {
        get => city;
        set
        {
            SetProperty(ref city, value);
        }
    }
    public ValidatableObject<string> ZipCode
    {
        get => zipcode;
        set
        {
            SetProperty(ref zipcode, value);
        }
    }
    public bool IsAddressSuggestionsShowing
    {
        get => isAddressSuggestionsShowing;
        set => SetProperty(ref isAddressSuggestionsShowing, value);
    }

    /// <summary>
    /// The setter raises no change notification; OnAddress1EditingAsync updates the collection in
    /// place.
    /// </summary>
    public ObservableCollection<string> ServiceAddressSuggestionList
    {
        get => serviceAddressSuggestionList;
        set
        {
            serviceAddressSuggestionList = value;
        }
    }


    #endregion
    #region Commands

    public void AddValidationRulesToStreet()
    {
        AddIsNullOrEmptyRule(address1, Utilities.Constants.AddressRequiredMessage);
    }
    public void AddValidationRulesToApt()
    {
        AddIsNullOrEmptyRule(address2, Utilities.Constants.AddressRequiredMessage);
    }
    public void AddValidationRulesToCity()
    {
        AddIsNullOrEmptyRule(city, Utilities.Constants.CityRequiredMessage);
    }
    /// <summary>
    /// The zip code must be non-empty, contain only digits, and be between 5 and ZipCodeMaxLength
    /// characters long. The regex alone accepts an empty string, which the required rule catches.
    /// For example, "9810A" fails the digit rule and "981" fails the length rule.
    /// </summary>
    public void AddValidationRulesToZipCode()
    {
        AddIsNullOrEmptyRule(zipcode, Utilities.Constants.ZipCodeRequiredMessage);
        zipcode.Validations.Add(new RegexPatternMatchRule<string> { ValidationMessage = Utilities.Constants.ZipCodeInvalidMessage, RegexPatternTobeMatched = "^[0-9]*$" });
        zipcode.Validations.Add(new RangeValidationRule<string> { ValidationMessage = Utilities.Constants.ZipCodeLengthErrorMessage, MaxLength = Utilities.Constants.ZipCodeMaxLength, MinimumLength = 5 });
    }

    private void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
    {
        fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule<string>
        {
            ValidationMessage = validationMessage
        });
    }

    /// <summary>
    /// Skips the search when the trimmed Line1 equals the last value, for example "12 Main " after
    /// "12 Main". A blank Line1 leaves addresses empty, so the suggestions are hidden.
    /// </summary>
    public virtual async Task OnAddress1EditingAsync()
    {
        address1.Validate();

        if (Line1.Value?.Trim() == lastAddress1Value?.Trim())
        {
            //No Need to Search for Address.
            lastAddress1Value = Line1.Value;

            return;
        }

        lastAddress1Value = Line1.Value;

        List<CloudSearchAddress> addresses = new List<CloudSearchAddress>();

        if (Line1?.Value?.Trim().Length > 0)
        {
            var Query = addressService.GetCloudSearchQuery(Line1.Value);

            // If the built query is unchanged, nothing is fetched and the suggestions stay as they
            // are.
            if (searchString == Query)
                return;

            searchString = Query;
            addresses = await addressService.GetAddressSuggestionList(searchString);
        }

        // If the service returns null, neither branch runs and the current suggestions stay as
        // they are.
        if (addresses?.Count > 0)
        {
            SuggestedAddresses.Clear();
            serviceAddressSuggestionList.Clear();
            foreach (var address in addresses)
            {
                SuggestedAddresses.Add(address);
                ServiceAddressSuggestionList.Add(address.full_address.Trim());
            }
            IsAddressSuggestionsShowing = true;
        }
        else if (addresses != null)
        {
            // An empty result clears SuggestedAddresses and hides the suggestions, but the display
            // list keeps its old items.
            SuggestedAddresses.Clear();
            IsAddressSuggestionsShowing = false;
        }
    }

    public void OnAddress2Editing()
    {
        address2.Validate();
    }
    public void CityEditing()
    {
        city.Validate();
    }
    public void ZipCodeEditing()
    {
        zipcode.Validate();
    }

    #endregion
}
