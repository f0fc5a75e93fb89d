/*
 * PA cancellation confirmation page built from the account info and PA balance view models, loaded
 * by OnLoadInitializerAsync.
 */
namespace DALSALIN.MAUI.Interfaces.ViewModels
{
    public interface IPACancellationConfirmationViewModel
    {
        IAccountInfoControlViewModel AccountInfoControlViewModel { get; set; }

        IPAAccountBalanceViewModel PAAccountBalanceViewModel { get; set; }

        Task OnLoadInitializerAsync(bool useCache = true);
    }
}
