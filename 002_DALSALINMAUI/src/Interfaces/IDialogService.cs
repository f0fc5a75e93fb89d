/*
 * Contract for alerts and messages. Four of the six calls take a callback for when the dialog
 * hides; the two-button ShowMessage returns a bool and its callback takes a bool.
 */
using System;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Interfaces
{
    public interface IDialogService
    {
        Task ShowError(string message, string title, string buttonText, Action afterHideCallback = null);

        Task ShowError(Exception error, string title, string buttonText, Action afterHideCallback);

        Task ShowMessage(string message, string title);

        Task ShowMessage(string message, string title, string buttonText, Action afterHideCallback);

        Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback);

        Task ShowMessageBox(string message, string title);
    }
}
