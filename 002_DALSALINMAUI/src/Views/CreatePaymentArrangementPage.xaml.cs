using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreatePaymentArrangementPage : BaseContentPage
    {
        CreatePaymentArrangementViewModel createPaymentArrangementViewModel;

        public CreatePaymentArrangementPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The model holds the eligible account's statement, which the balance view shows.
        /// </summary>
        public CreatePaymentArrangementPage(ArrangementModel arrangementModel) : this()
        {
            CurrentNavIcon = NavigationBarIconType.MyBill;
            createPaymentArrangementViewModel = App.Locator.CreatePaymentArrangementViewModel;
            createPaymentArrangementViewModel.PAAccountBalanceViewModel = new PAAccountBalanceViewModel(App.Locator.NavigationService)
            {
                CanMakePaymentButtonVisible = true,
                DueAmount = arrangementModel.StatementDetails.statementAmount,
                DueDate = Convert.ToString(arrangementModel.StatementDetails.statementDueDate),
                MissedBillAlert = Resx.AppResources.DueAmountPaymentMissingWarning,
            };
            PAAccountBalanceView.BindingContext = createPaymentArrangementViewModel.PAAccountBalanceViewModel;
            BindableLayout.SetItemTemplate(installmentsLayout, CreateInstallmentItemTemplate());
            UpdateTintColorBehavior();
            BindingContext = createPaymentArrangementViewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await createPaymentArrangementViewModel.OnAppearingAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            createPaymentArrangementViewModel.OnDisappearingAsync();
        }

        /// <summary>
        /// A date chosen in an installment row recomputes the date ranges of the installments.
        /// </summary>
        void picDateSelection_Unfocused(object sender, FocusEventArgs e)
        {
            if ((sender as BindableObject)?.BindingContext is PaymentArrangementDetails installment)
            {
                createPaymentArrangementViewModel.RecalculateDueDates(installment.SelectedDate, createPaymentArrangementViewModel.PaymentInstallments.IndexOf(installment));
            }
        }
    }
}
