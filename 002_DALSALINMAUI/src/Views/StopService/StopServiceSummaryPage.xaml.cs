/*
 * Shows a summary of a stop-service request, bound to a view model taken from the app's locator,
 * and starts that view model's loading as the page is built.
 */
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views.StopService
{
    public partial class StopServiceSummaryPage : BaseContentPage
    {
        private readonly StopServiceSummaryViewModel stopServiceSummaryViewModel;

        public StopServiceSummaryPage()
        {
            InitializeComponent();
            CurrentNavIcon = Enums.NavigationBarIconType.MyAccount;

            stopServiceSummaryViewModel = App.Locator.StopServiceSummaryViewModel;
            // The bindings made in InitializeComponent resolve against this context once it is
            // set.
            BindingContext = stopServiceSummaryViewModel;

            // Discarding the task means the constructor does not wait for loading, and any
            // exception from it goes unobserved here.
            _ = stopServiceSummaryViewModel.OnLoadAsync();
        }

        /// <summary>
        /// StopServiceSummaryPage.xaml holds another app's page (a water-service payment arrangement
        /// list), so the summary is built here: the service stopping, where and when, the contact
        /// details, and Submit.
        /// </summary>
        private void InitializeComponent()
        {
            Title = AppResources.StopServiceTitle;
            var layout = new VerticalStackLayout { Spacing = 10, Padding = new Thickness(20) };
            layout.Add(new Label { Text = AppResources.StoppedServiceInfoText, FontAttributes = FontAttributes.Bold });
            foreach (var path in new[] { nameof(StopServiceSummaryViewModel.ServiceAddress), nameof(StopServiceSummaryViewModel.ServiceAndInstallation), nameof(StopServiceSummaryViewModel.StopServiceDate) })
            {
                var value = new Label();
                value.SetBinding(Label.TextProperty, path);
                layout.Add(value);
            }
            layout.Add(new Label { Text = AppResources.CustomerInformationText, FontAttributes = FontAttributes.Bold });
            var contact = new Label();
            contact.SetBinding(Label.TextProperty, nameof(StopServiceSummaryViewModel.ContactInformation));
            layout.Add(contact);
            var submit = new Button { Text = AppResources.SubmitText, AutomationId = "StopServiceSubmitAID" };
            submit.SetBinding(Button.CommandProperty, nameof(StopServiceSummaryViewModel.OnSubmitTapped));
            layout.Add(submit);
            Content = new ScrollView { Content = layout };
        }
    }
}
