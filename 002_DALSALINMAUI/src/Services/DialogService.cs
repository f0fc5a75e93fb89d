/*
 * Shows alerts through DisplayAlert on one page, which Initialize stores in a static field shared
 * by every instance. Initialize must therefore run before any Show call, or the call fails on a
 * null page. Methods that take a callback await the alert's closing and only then invoke it.
 */
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Resx;
using System;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Services
{
    public class DialogService : IDialogService
    {
        private static Microsoft.Maui.Controls.Page _dialogPage;
        public void Initialize(Microsoft.Maui.Controls.Page dialogPage)
        {
            _dialogPage = dialogPage;
        }

        public async Task ShowError(string message, string title, string buttonText, Action afterHideCallback = null)
        {
            await _dialogPage.DisplayAlert(title, message, buttonText);
            afterHideCallback?.Invoke();
        }

        public async Task ShowError(Exception error, string title, string buttonText, Action afterHideCallback)
        {
            // The alert body is the exception's Message, so the error must not be null.
            await _dialogPage.DisplayAlert(title, error.Message, buttonText);
            afterHideCallback?.Invoke();
        }

        public async Task ShowMessage(string message, string title)
        {
            await _dialogPage.DisplayAlert(title, message, "OK");
        }

        public async Task ShowMessage(string message, string title, string buttonText, Action afterHideCallback)
        {
            await _dialogPage.DisplayAlert(title, message, buttonText);
            afterHideCallback?.Invoke();
        }

        /// <summary>
        /// Returns true when the confirm button is tapped and false for cancel, and passes the same
        /// value to the callback.
        /// </summary>
        public async Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback)
        {
            var result = await _dialogPage.DisplayAlert(title, message, buttonConfirmText, buttonCancelText);
            afterHideCallback?.Invoke(result);
            return result;
        }

        /// <summary>
        /// Works like the two-argument ShowMessage, except the button text comes from
        /// AppResources.OKParameter rather than the fixed "OK".
        /// </summary>
        public async Task ShowMessageBox(string message, string title)
        {
            await _dialogPage.DisplayAlert(title, message, AppResources.OKParameter);
        }
    }
}
