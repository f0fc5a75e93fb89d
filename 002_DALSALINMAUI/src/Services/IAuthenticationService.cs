using Newtonsoft.Json;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services.DTO;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Services;

/// <summary>
/// Contract for sign-in, session, password and security-question calls; implementations hold the
/// session state read through the properties below.
/// </summary>
public interface IAuthenticationService
{
    Task<bool> MainSignIn(string userName, string password);

    /// <summary>
    /// Takes the same credentials as MainSignIn, so a token can be renewed without asking the user
    /// again.
    /// </summary>
    Task<bool> RefreshAuthToken(string userName, string password);

    Task<AuthResponse> GetAuthResponse(string userName, string password);

    Task<bool> ForgetUsername(string email);

    /// <summary>
    /// Check if username and email combination is valid and a token was created
    /// </summary>
    /// <param name="username"></param>
    /// <param name="email"></param>
    /// <returns>If success, retrun true</returns>
    Task<bool> ForgetPassword(string username, string email);

    /// <summary>
    /// Checks if the current password, new password is valid and reset password
    /// </summary>
    /// <param name="currentPassword"></param>
    /// <param name="newPassword"></param>
    /// <param name="token"></param>
    /// <returns>If success, retrun true</returns>
    Task<bool> ResetPassword(string currentPassword, string newPassword, string token);

    /// <summary>
    /// Eliminates the secury risk and creates session id
    /// Set static session id, it is available till we kill the application
    /// </summary>
    /// <param name="osType">Operation system type ('ANDROID' OR 'IOS')</param>
    /// <param name="appVersion">Application finger print (1.1.1[1];AND[1])</param>
    /// <returns></returns>
    Task<string> GetSession(string osType, string appVersion, bool useCache = false);

    /// <summary>
    /// Gets the security Questions
    /// while signing in t set password flags
    /// </summary>
    /// <returns></returns>
    Task<SecurityQuestionsLegacyResponse> GetSecurityQuestionsAsync();

    /// <summary>
    /// Returns a string rather than a bool, unlike MainSignIn, so callers get the raw sign-in
    /// result back.
    /// </summary>
    Task<string> SimpleSignIn(string userName, string password);

    /// <summary>
    /// Takes only a username, unlike ForgetPassword, which also needs the matching email.
    /// </summary>
    Task<bool> ForgetPassword_Micro(string username);

    Task<UsernameUpdateResponse> UpdateUsername_Micro(string newUsername, string currentPassword);

    Task<SelectedSecurityQuestionResponse> GetSelectedSecurityQuestion_Micro(bool useCache = true);

    /// <summary>
    /// The sequence picks which of the user's chosen questions is replaced.
    /// </summary>
    Task<UpdateSecurityQuestionResponse> UpdateSelectedSecurityQuestion_Micro(int sequence, string question, string answer);

    /// <summary>
    /// Sets several questions in one call; the list carries one entry per question.
    /// </summary>
    Task<UpdateSecurityQuestionResponse> SetUpSecurityQuestion_Micro(List<UpdateSecurityModel> updateSecurityModel);

    Task<bool> StartEmailVerification(string emailAddress);

    void ClearSession();

    /// <summary>
    /// Time left on the current session; read together with isSessionExpired rather than computing
    /// expiry separately.
    /// </summary>
    int SessionTimeLeft { get; }

    bool IsAuthenticated { get; }

    bool isSessionExpired { get; }

    /// <summary>
    /// Kept apart from isSessionExpired because a remember-me session has its own lifetime.
    /// </summary>
    bool IsRememberMeSessionExpired { get; }

    void LogOut();
}
