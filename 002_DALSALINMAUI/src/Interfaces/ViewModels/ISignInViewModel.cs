/*
 * Sign-in form: validated user name and password, a success flag, an appearing flag, and the async
 * sign-in call.
 */
using DALSALIN.MAUI.Validations;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Interfaces.ViewModels
{
    public interface ISignInViewModel
    {
        ValidatableObject<string> UserName { get; set; }

        ValidatableObject<string> Password { get; set; }

        bool IsSignInSuccess { get; set; }

        bool IsOnAppearing { get; set; }

        void AddValidationRulesToUserNamePassword();

        Task UserSignInAsync();

    }
}
