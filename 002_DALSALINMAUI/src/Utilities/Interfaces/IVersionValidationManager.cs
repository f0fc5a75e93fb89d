/*
 * Decides whether the installed app version is supported and gives the page, or its key, to
 * redirect to.
 */
using Microsoft.Maui.Controls;
using System.Threading.Tasks;


namespace DALSALIN.MAUI.Utilities.Interfaces
{
    public interface IVersionValidationManager
    {
        Task Initialize(bool IsOptedForRememberMe);

        bool IsAppSupported();

        string GetAppSupportRedirectPageKey();

        Page GetAppSupportRedirectPage();
    }
}
