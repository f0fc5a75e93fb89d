using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.Views;

public partial class ContactUsConfirmPage : BaseContentPage
{
    /// <summary>
    /// The message is the text the customer submitted on the contact form.
    /// </summary>
    public ContactUsConfirmPage(string message)
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.Home;
        var contactUsConfirmViewModel = App.Locator.ContactUsConfirmViewModel;
        contactUsConfirmViewModel.MessageText = message;
        BindingContext = contactUsConfirmViewModel;
    }
}
