/*
 * Provides three bindable models that raise change notifications for header, footer and
 * installment values, and a view model that inspects URLs loaded in a web view. ShouldRedirect
 * tells whether a URL contains any of the listed identifier strings. ManageNavigation then picks a
 * destination page from which identifier matched. A URL matched only through the logo identifiers
 * passes ShouldRedirect but triggers no navigation. IsAuthenticatedUserPayment separately tests
 * the URL against three action names from the app's resource strings.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DALSALIN.MAUI.Interfaces;

namespace DALSALIN.MAUI.ViewModels;

public class HeaderModel : INotifyPropertyChanged
{
    private string dueDate;
    private string amount;

    /// <summary>
    /// The setter raises PropertyChanged on every assignment, even when the new value equals the
    /// old one; the same holds for every property in these models.
    /// </summary>
    public string DueDateHeaderText
    {
        get => dueDate;
        set
        {
            dueDate = value;
            NotifyPropertyChanged();
        }
    }
    public string AmountHeaderText
    {
        get => amount;
        set
        {
            amount = value;
            NotifyPropertyChanged();
        }
    }
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// CallerMemberName fills in the calling setter's name, so DueDateHeaderText's setter notifies
    /// with "DueDateHeaderText" without a string literal.
    /// </summary>
    void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        // With no subscribers the event is null, and the check skips raising it.
        if (this.PropertyChanged != null)
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
}

public class FooterModel : INotifyPropertyChanged
{
    private string totalCharges;
    private string amountTotal;

    public string TotalChargesFooterText
    {
        get => totalCharges;
        set
        {
            totalCharges = value;
            NotifyPropertyChanged();
        }
    }
    public string AmountTotalFooterText
    {
        get => amountTotal;
        set
        {
            amountTotal = value;
            NotifyPropertyChanged();
        }
    }
    public event PropertyChangedEventHandler PropertyChanged;
    void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        if (this.PropertyChanged != null)
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
}

public class InstallmentSource : INotifyPropertyChanged
{
    private string dueDate;
    private double amountDue;
    private int serialId;

    /// <summary>
    /// A plain bindable field with no uniqueness or range check.
    /// </summary>
    public int SerialId
    {
        get => serialId;
        set
        {
            serialId = value;
            NotifyPropertyChanged();
        }
    }
    public string DueDate
    {
        get => dueDate;
        set
        {
            dueDate = value;
            NotifyPropertyChanged();
        }
    }
    public double AmountDue
    {
        get => amountDue;
        set
        {
            amountDue = value;
            NotifyPropertyChanged();
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        if (PropertyChanged != null)
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
}

public class PaymentusRedirectWebViewModel : ExtendedViewModelBase
{
    private const string ProductionSiteRedirectIdentifier = "F8F48876E79B42CDEEC258A21B87584E";
    private const string DALSALINLogoRedirectIdentifier = "E26E93B1A5974640F968C6A8B3E6A4A6";
    private const string AuthUserCloseButtonRedirectIdentifier = "4DCCBB81E632489CE052D7445D63A08F";
    private const string AuthUserDALSALINLogoRedirectIdentifier = "C2AA38A9EC744AC8B2EC731B0FCF8F67";
    private const string GuestCloseButtonRedirectIdentifier = "5C41A7CC7E314493B625E2C4BD853346";
    /// <summary>
    /// Same value as DALSALINLogoRedirectIdentifier, so a URL matching one always matches the other.
    /// Its second entry in RedirectURLs does not change the Array.Exists result.
    /// </summary>
    private const string GuestDALSALINLogoRedirectIdentifier = "E26E93B1A5974640F968C6A8B3E6A4A6";
    private const string MakeGuestPaymentRedirectIdentifier = "EB1BB29799344D58C06A2080C8A325F8";

    /// <summary>
    /// Array.Exists only reports whether some entry matches, so the order of these entries does not
    /// change ShouldRedirect's result.
    /// </summary>
    private static readonly string[] RedirectURLs = [
            ProductionSiteRedirectIdentifier,
            DALSALINLogoRedirectIdentifier,
            AuthUserCloseButtonRedirectIdentifier,
            AuthUserDALSALINLogoRedirectIdentifier,
            GuestCloseButtonRedirectIdentifier,
            GuestDALSALINLogoRedirectIdentifier,
            MakeGuestPaymentRedirectIdentifier];

    public PaymentusRedirectWebViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService)
        : base(navigationService, dialogService)
    {
    }

    /// <summary>
    /// Returns true if the URL contains any one of the three resource strings; the strings come
    /// from the app resources, so they follow whatever the current resource values are.
    /// </summary>
    public bool IsAuthenticatedUserPayment(string url)
    {
        return new[]
        {
            Resx.AppResources.MakePaymentActionName,
            Resx.AppResources.ScheduledAutoPayActionName,
            Resx.AppResources.SetupAutoPayActionName
        }.Any(url.Contains);
    }

    public bool ShouldRedirect(string url)
    {
        // string.Contains(string) compares ordinally and is case-sensitive, so an identifier in a
        // different letter case does not match.
        return Array.Exists(RedirectURLs, S => url.Contains(S));
    }

    /// <summary>
    /// Being async void, the caller gets control back at the first await and cannot await
    /// completion or catch navigation exceptions.
    /// </summary>
    public async void ManageNavigation(string url)
    {
        // This branch is tested first, so a URL containing both a home identifier and a guest
        // identifier goes to HomePage.
        if (url.Contains(ProductionSiteRedirectIdentifier) || url.Contains(AuthUserCloseButtonRedirectIdentifier))
        {
            await navigationService.NavigateToAsync("HomePage");
        }
        else if (url.Contains(GuestCloseButtonRedirectIdentifier) || url.Contains(MakeGuestPaymentRedirectIdentifier))
        {
            // URLs matching none of the four identifiers fall through both branches, and the
            // method does nothing.
            await navigationService.NavigateToAsync("MakePaymentUnauthenticatedPage");
        }
    }
}
