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

            // Binding context is set before loading so the list binds to this view model.
            stopServiceSummaryViewModel = App.Locator.StopServiceSummaryViewModel;
            BindingContext = stopServiceSummaryViewModel;

            // Load is started without awaiting so the constructor returns immediately; its result
            // and any exception are discarded.
            _ = stopServiceSummaryViewModel.OnLoadAsync();
        }

        // While shown, the billing list is as tall as the view model's rows.
        void ViewBillingPaymentArangementList_Loaded(object sender, EventArgs e) =>
            ViewBillingPaymentArrangementList.SetBinding(HeightRequestProperty, nameof(StopServiceSummaryViewModel.BillingListViewHeight));

        void ViewBillingPaymentArangementList_Unloaded(object sender, EventArgs e) =>
            ViewBillingPaymentArrangementList.RemoveBinding(HeightRequestProperty);
    }
}
