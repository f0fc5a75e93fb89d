using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Interfaces.ViewModels
{
    /// <summary>
    /// IPAAccountBalanceViewModel
    /// -- It is used to hold the account balance information
    /// </summary>
    public interface IPAAccountBalanceViewModel
    {
        /// <summary>
        /// DueAmount
        /// -- It is used to hold the due amount
        /// </summary>
        double DueAmount { get; set; }

        /// <summary>
        /// DueDate
        /// -- It is used to hold the due date
        /// </summary>
        string DueDate { get; set; }

        /// <summary>
        /// FormattedDueDate
        /// -- It is used to hold the formatted due date
        /// </summary>
        string FormattedDueDate { get; set; }

        /// <summary>
        /// MissedBillAlert
        /// -- It is used to hold the is current account missed bill or not
        /// </summary>
        string MissedBillAlert { get; set; }

        /// <summary>
        /// LoggedInEmail
        /// -- It is used to hold the logged in email
        /// </summary>
        string LoggedInEmail { get; set; }

        /// <summary>
        /// Controls whether the make payment button shows.
        /// </summary>
        bool CanMakePaymentButtonVisible { get; set; }

        RelayCommand TapMakePayment { get; set; }

        /// <summary>
        /// Called from the host page's lifecycle events.
        /// </summary>
        void OnAppearing(ExtendedViewModelBase extendedViewModelBase);

        void Ondisappering();

    }
}
