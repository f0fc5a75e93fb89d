/*
 * Holds the balance details and the make-payment command for a balance section that the
 * cancellation confirmation page view model and the payment arrangement page view model host. The
 * hosting page view model is stored by OnAppearing and cleared by Ondisappering, and the payment
 * command depends on it in between. That command uses the host's busy flag and alert dialog. It
 * reads the selected account from whichever host type is stored, then hands the account number to
 * the shared payment authentication view model. Setting DueDate also refreshes its display form,
 * FormattedDueDate.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels
{
    public partial class PAAccountBalanceViewModel : ObservableObject, IPAAccountBalanceViewModel
    {
        #region Fields

        private string dueDate;

        private string formattedDueDate;

        private string missedBillAlert;

        private bool canMakePaymentButtonVisible;

        private string loggedInEmail;

        private IDalsalinNavigationService navigationService;
        private ExtendedViewModelBase currentParentViewModel;

        /// <summary>
        /// Starts at double.MinValue rather than zero, so until a value is set the amount differs
        /// from any real balance, a zero balance included.
        /// </summary>
        private double dueAmount = double.MinValue;
        #endregion
        #region Properties
        public double DueAmount
        {
            get { return dueAmount; }
            set { SetProperty(ref dueAmount, value); }
        }

        public string DueDate
        {
            get
            {
                return dueDate;
            }
            set
            {
                this.SetProperty(ref dueDate, value);
                // The formatted text is recomputed on every DueDate change, so bindings to
                // FormattedDueDate track the raw string; a string that fails to parse gives an
                // empty display.
                FormattedDueDate = GetFormattedDate(dueDate);
            }
        }

        public string FormattedDueDate
        {
            get
            {
                return formattedDueDate;
            }
            set
            {
                this.SetProperty(ref formattedDueDate, value);
            }
        }

        public string MissedBillAlert
        {
            get
            {
                return missedBillAlert;
            }
            set
            {
                this.SetProperty(ref missedBillAlert, value);
            }
        }

        public bool CanMakePaymentButtonVisible
        {
            get
            {
                return canMakePaymentButtonVisible;
            }
            set
            {
                this.SetProperty(ref canMakePaymentButtonVisible, value);
            }
        }

        public string LoggedInEmail
        {
            get
            {
                return loggedInEmail;
            }
            set
            {
                this.SetProperty(ref loggedInEmail, value);
            }
        }
        public RelayCommand TapMakePayment { get; set; }
        #endregion

        /// <summary>
        /// The stored host is used by ExecuteTapMakePaymentAsync for the busy flag, dialogs and the
        /// selected account, so this must run before the command is tapped.
        /// </summary>
        public void OnAppearing(ExtendedViewModelBase extendedViewModelBase) 
        {
            currentParentViewModel = extendedViewModelBase;
        }
        public void Ondisappering()
        {
            currentParentViewModel = null;

        }
        public PAAccountBalanceViewModel( IDalsalinNavigationService navigationService) 
        { 
            
            this.navigationService = navigationService;
            // The async lambda lets the synchronous RelayCommand start the payment flow without
            // blocking the caller.
            TapMakePayment = new RelayCommand(async () => await ExecuteTapMakePaymentAsync());

        }

  

      
        /// <summary>
        /// Convert.ToDateTime parses with the current culture, and any parse exception is swallowed
        /// so callers get an empty string instead.
        /// </summary>
        public string GetFormattedDate(string dateTime)
        {
            try
            {
                var date = Convert.ToDateTime(dateTime);
                // EX: Friday 05/14/2021
                return date.ToString("dddd MM/dd/yyyy");
            }
            catch (Exception ex)
            {

            }

            return string.Empty;
        }
        public async Task ExecuteTapMakePaymentAsync()
        {
            try
            {
                AccountInfo selectedAccount = null;

                currentParentViewModel.IsActivityInProgress = true;

                // The account source depends on the host's concrete type. For a cancellation
                // confirmation host it comes from its account info control; for a create
                // arrangement host it comes from that view model's own SelectedAccount.
                if(currentParentViewModel as PACancellationConfirmationViewModel is PACancellationConfirmationViewModel cancellationConfirmationVM)
                {
                      selectedAccount = cancellationConfirmationVM.AccountInfoControlViewModel.SelectedAccount;
                }
                if (currentParentViewModel as CreatePaymentArrangementViewModel is CreatePaymentArrangementViewModel createPaymentArrangementVM)
                {
                    selectedAccount = createPaymentArrangementVM.SelectedAccount;
                }
                // Any other host type, or a host with no account chosen, leaves selectedAccount
                // null and ends here with a generic error alert.
                if (selectedAccount is null)
                {
                    currentParentViewModel.IsActivityInProgress = false;
                    await currentParentViewModel.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                    return;
                }
                // The busy flag is cleared before the authentication flow starts, so that flow's
                // own UI is not covered by this page's activity indicator.
                currentParentViewModel.IsActivityInProgress = false;

                await App.Locator.MakePaymentAuthenticationViewModel.ExecuteAuthenticatePayment(selectedAccount.AccountNumber);
            }
            catch (Exception ex)
            {
                // Any failure clears the busy flag, shows the same generic message as the
                // missing-account case, and logs to telemetry.
                currentParentViewModel.IsActivityInProgress = false;

                await currentParentViewModel.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");

                App.Telemetry.Error(ex, GetType(), nameof(ExecuteTapMakePaymentAsync));
            }
        }
    }
}
