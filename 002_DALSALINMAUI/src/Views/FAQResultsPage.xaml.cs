using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class FAQResultsPage : BaseContentPage
{
    readonly FAQResultsPageViewModel faqResultsPageViewModel;

    /// <summary>
    /// The subject is the name of the help center category whose questions are shown.
    /// </summary>
    public FAQResultsPage(string subject)
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.Home;
        faqResultsPageViewModel = App.Locator.FAQResultsPageViewModel;
        faqResultsPageViewModel.Subject = subject;
        faqResultsPageViewModel.ResetContent();
        BindingContext = faqResultsPageViewModel;
    }

    void OnSearchButtonPressed(object sender, EventArgs e) => faqResultsPageViewModel.Search();
}
