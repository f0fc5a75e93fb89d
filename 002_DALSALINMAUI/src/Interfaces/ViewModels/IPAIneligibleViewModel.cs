using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.Interfaces.ViewModels
{
    /// <summary>
    /// Shows why an account cannot get a payment arrangement.
    /// </summary>
    public interface IPAIneligibleViewModel
    {
        /// <summary>
        /// IneligibleReason
        /// -- It is used to hold the ineligible reason
        /// </summary>
        string IneligibleReason { get; set; }
        /// <summary>
        /// AccountInfoControlViewModel
        /// -- It is used to hold the Account Info Control for ViewModel
        /// </summary>
        IAccountInfoControlViewModel AccountInfoControlViewModel { get; set; }
        /// <summary>
        /// OnLoadInitializer
        /// </summary>
        /// <param name="useCache"></param>
        /// <returns></returns>
        Task OnLoadInitializer(bool useCache = true);
    }
}
