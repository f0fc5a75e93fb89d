using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Services;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Confirmation after a move: the start service confirmation's links and deposit, with the
    /// new contract account shown as a sentence. Values are set by the page.
    /// </summary>
    public class TransferServiceConfirmationViewModel : StartServiceConfirmationPageViewModel
    {
        string accountNumber;

        public TransferServiceConfirmationViewModel(IDalsalinNavigationService navigationService,
            IDialogService dialogService, IHelper helper, ISitecoreContentService sitecoreContentService) : base(navigationService, dialogService, helper, sitecoreContentService)
        {
        }

        public string AccountNumber
        {
            get { return accountNumber; }
            set { SetProperty(ref accountNumber, value); }
        }

        /// <summary>
        /// Clears what the previous confirmation left on this shared instance.
        /// </summary>
        public void LoadContent()
        {
            AccountNumber = string.Empty;
            SecurityDeposit = string.Empty;
            IsSecurityDepositVisible = false;
        }
    }
}
