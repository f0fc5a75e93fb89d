/*
 * Sends a shell nav bar update each time the page appears, with the payment arrangement title and
 * one extra flyout item that the bound view model supplies.
 */
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Maui.Extensions;
using DALSALIN.MAUI.Resources.AppText;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreatePaymentArrangementPage : BaseContentPage
    {
        public CreatePaymentArrangementPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A null BindingContext or a null item from the view model yields a blank
            // FlyoutItemBaseViewModel, so the extra items list always holds exactly one entry.
            WeakReferenceMessenger.Default.Send(new ShellNavBarUpdateMessage(
                        new(
                            title: AppPackWithTaxPageText.CreatePaymentArrangementTitle,
                            extraItems:
                            [
                                ((PaymentArrangementViewModel)BindingContext)?.GetAddExistingPaymentMethodFlyoutItem() ?? new FlyoutItemBaseViewModel()
                            ]
                        )
                    )
                );
        }
    }
}
