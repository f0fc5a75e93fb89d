/*
 * Shows a bill's charge details by binding the page to the shared view model from App.Locator,
 * which the constructor prepares and which is then notified each time the page appears or
 * disappears.
 */
using DALSALIN.MAUI.ViewModels;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Views
{
    public partial class DetailedBillPage : BaseContentPage
    {
        DetailedBillViewModel detailedBillVM;

        public DetailedBillPage()
        {
            try
            {
                InitializeComponent();
                CurrentNavIcon = NavigationBarIconType.MyBill;

                // Set viewmodel
                detailedBillVM = App.Locator.DetailedBillViewModel;
                // Content and charges are set before BindingContext, so the first binding pass
                // reads the updated view model.
                detailedBillVM.SitecoreContent = App.SitecoreContent?.BillingDetailPageItem;
                detailedBillVM.UpdateCurrentCharges();
                BindingContext = detailedBillVM;

                // Clearing the selection keeps rows from staying highlighted and lets tapping the
                // same row raise ItemSelected again.
                BillChargesLstVw.ItemSelected += (sender, e) =>
                {
                    ((ListView)sender).SelectedItem = null;
                };
                if (Microsoft.Maui.Devices.DeviceInfo.Current.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS)
                {
                    // On iOS the scroll view is re-measured whenever the grid inside it resizes,
                    // so its scrollable extent follows the grid's size.
                    myGridLayout.SizeChanged += (sender, e) =>
                    {
                        myscrollview.InvalidateMeasure();
                    };
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than rethrown, so the page is still created.
                App.Telemetry.Error(ex, GetType(), ".ctor");
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await detailedBillVM.OnAppearingAsync();
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            await detailedBillVM.OnDisappearingAsync();
        }

        private void BillChargesLstVw_Scrolled(object sender, ScrolledEventArgs e)
        {

        }
    }
}
