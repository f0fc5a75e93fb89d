/*
 * Contract for the signed-in user's stored credentials: user name, auth and refresh tokens with
 * their expiry times, BPID and verification flags. Properties are read-only; values change only
 * through the Save and Delete methods.
 */
using System;
using System.Threading.Tasks;
using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Interfaces
{
    public interface ICredentialsService
    {
        string UserName { get; }
        string AuthToken { get; }
        string RefreshToken { get; }
        DateTime TokenExpireDateTime { get; }
        DateTime RememberMeTokenExpireDataTime { get; }
        string BPID { get; }
        Task SaveCredentialsAsync(string userName, AuthResponse authResponse, bool accountVerified = false);
        Task SaveRequiredEmailVerificationAsync(bool requiresEmailVerification);
        bool RequiresEmailVerification { get; }
        bool RequiresSecurityQuestion { get; }
        void SaveSecurityQuestionStatus(bool existingSecurityQuestionStatus);
        void SaveBPID(string userName, string bpid);
        void DeleteCredentials();

        bool DoCredentialsExist { get; }
    }
}
