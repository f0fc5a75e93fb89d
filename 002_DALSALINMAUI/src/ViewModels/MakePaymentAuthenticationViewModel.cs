/*
 * Opens the Paymentus web page for a signed-in user. ExecuteAutoPayments and
 * ExecuteAuthenticatePayment each check for network, request a payment token through
 * GetPaymentToken, build the request with GetPaymentusRequest and navigate with NavigateAsync to
 * PaymentusRedirectWebPage, in that order. The shared IsActivityInProgress flag drives the busy
 * indicator and also blocks a second run while one is pending.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Extensions;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Request;
using DALSALIN.MAUI.Services.DTO.Response;
using DALSALIN.MAUI.Utilities;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using DALSALIN.MAUI.Validations;

namespace DALSALIN.MAUI.ViewModels
{
    public class MakePaymentAuthenticationViewModel : ExtendedViewModelBase
    {
        private IAccountService accountService;

        public MakePaymentAuthenticationViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAccountService accountService, ICustomerService customerService)
            : base(navigationService, dialogService)
        {
            this.accountService = accountService;
        }

        /// <summary>
        /// Execute Open Web For AutoPay Setup and Scheduled
        /// </summary>
        /// <param name="isAutoPayScheduled"></param>
        /// <param name="selectedAccount"></param>
        /// <returns></returns>
        public async Task ExecuteAutoPayments(bool isAutoPayScheduled, string selectedAccount)
        {
            // Without network the user is alerted and no token is requested. This check comes
            // before the busy guard, so the alert shows even while a request is pending.
            if (!NetworkHelper.hasNetworkAccess())
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert,AppResources.OKParameter);
                return;
            }
            // The busy flag guards against re-entry, so a second tap while a token request is
            // pending returns at once and leaves the flag to the running request.
            if (IsActivityInProgress) return;
            try
            {
                IsActivityInProgress = true;
                var paymentTokenResponse = await GetPaymentToken(selectedAccount);
                // The flag picks only the action name: false gives the set-up-autopay action and
                // true the scheduled-autopay action, while the token and the target page are the
                // same for both.
                if (!isAutoPayScheduled)
                {
                    await NavigateAsync(GetPaymentusRequest(paymentTokenResponse, AppResources.SetupAutoPayActionName));
                }
                else
                {
                    await NavigateAsync(GetPaymentusRequest(paymentTokenResponse, AppResources.ScheduledAutoPayActionName));
                }
            }
            catch (Exception ex)
            {
                // Failures from the token request, URL building or navigation are only logged. No
                // dialog is shown, and the finally block clears the busy flag.
                App.Telemetry.Error(ex, this.GetType(), "ExecuteAutoPayments");
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// Execute Open Web For Make Payment
        /// </summary>
        /// <returns></returns>
        public async Task ExecuteAuthenticatePayment(string selectedAccount)
        {
            if (!NetworkHelper.hasNetworkAccess())
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert,AppResources.OKParameter);

                return;
            }
            // This is the same re-entry guard as in ExecuteAutoPayments. The two methods share one
            // flag, so either one blocks the other.
            if (IsActivityInProgress) return;
            try
            {
                IsActivityInProgress = true;
                var paymentTokenResponse = await GetPaymentToken(selectedAccount);
                await NavigateAsync(GetPaymentusRequest(paymentTokenResponse, AppResources.MakePaymentActionName));
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), "ExecuteAuthenticatePayment");
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// Get Payment Token 
        /// </summary>
        /// <param name="selectedAccount"></param>
        /// <returns></returns>
        public async Task<PaymentTokenResponse> GetPaymentToken(string selectedAccount)
        {
            // The request carries every contract account ID from PaymentusHelper along with the
            // selected account.
            return await accountService.GetPaymentTokenAsync(App.Locator.PaymentusHelper.GetContractAccountIds(), selectedAccount);
        }

        /// <summary>
        /// Get URL For Open Web Page
        /// </summary>
        /// <param name="paymentTokenResponse"></param>
        /// <param name="actionName"></param>
        /// <returns></returns>
        public PaymentusWebViewRequest GetPaymentusRequest(PaymentTokenResponse paymentTokenResponse, string actionName)
        {
            // The URL is built from the response's redirect URL, its SSO token and the action
            // name, and the token is also set on the request itself.
            var url = App.Locator.PaymentusHelper.GenerateAuthenticatedUserRedirectURL(paymentTokenResponse.RedirectURL, paymentTokenResponse.SSOToken, actionName);
            return new PaymentusWebViewRequest()
            {
                SSOToken = paymentTokenResponse.SSOToken,
                Destination = url
            };
        }

        /// <summary>
        /// Navigate async For Redirect to Paymentus Supported Web Page
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task NavigateAsync(PaymentusWebViewRequest request)
        {
            await navigationService.NavigateToAsync("PaymentusRedirectWebPage", request);
        }
    }
}
