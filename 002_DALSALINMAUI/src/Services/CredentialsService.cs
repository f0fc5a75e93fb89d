/*
 * Keeps the signed-in user's name, access and refresh tokens and their expiry times in memory,
 * backed by MAUI SecureStorage. The constructor loads them once, SaveCredentialsAsync writes both
 * the memory and storage copies, and DeleteCredentials clears them. Other values, such as the
 * BPID, the security-question status and the email-verification requirement, are not cached: each
 * access reads them from storage and blocks on the async call. Storage failures are caught
 * throughout, and most handlers call SecureStorageHelper.ClearNonEssentialData, log telemetry and
 * return a default value.
 */
namespace DALSALIN.MAUI.Services
{
    using System;
    using System.Threading.Tasks;
    using Utilities;
    using Interfaces;
    using Models;
    using Microsoft.Maui.Devices;
    using Microsoft.Maui.Storage;

    public class CredentialsService : ICredentialsService
    {
        /// <summary>
        /// Set only by LoadAllFromSecureStorage, SaveCredentialsAsync and DeleteCredentials;
        /// RememberMeTokenExpireDataTime is set only by the load and delete methods.
        /// </summary>
        public string UserName { get; private set; }
        public string RefreshToken { get; private set; }
        public string AuthToken { get; private set; }
        public DateTime TokenExpireDateTime { get; private set; }
        public DateTime RememberMeTokenExpireDataTime { get; private set; }

        private IAppSettings Settings => App.Locator.Settings;

        /// <summary>
        /// Storage keys. The 'AccountVerified' and 'DeviceTokenForPush' entries are written with
        /// literal keys further down instead.
        /// </summary>
        const string RememberMeExpireDateTimeKey = "RememberMeExpireDateTime";
        const string TokenExpireDateTimeKey = "TokenExpireDateTime";
        const string QuestionStatusKey = "QuestionStatus";
        const string RequiresEmailVerificationKey = "RequiresEmailVerification";
        const string BPIDKey = "BPID";
        const string UserNameKey = "Username";
        const string RefreshTokenKey = "RefreshToken";
        const string AuthTokenKey = "AuthToken";

        public CredentialsService()
        {
            // Loads synchronously, blocking on SecureStorage while the object is being
            // constructed.
            LoadAllFromSecureStorage();
        }

        /// <summary>
        /// Returns DateTime.MinValue when nothing is stored or the text can't be parsed, which
        /// AuthenticationService then treats as an expired session. Values are written in the 'u'
        /// format, which ends in Z, so RoundtripKind parses them back as UTC.
        /// </summary>
        private DateTime GetTokenExpireDateTime()
        {
            try
            {

                var dateTimeString = SecureStorage.GetAsync(TokenExpireDateTimeKey)
                            .GetAwaiter()
                            .GetResult();


                if (string.IsNullOrEmpty(dateTimeString))
                {
                    return DateTime.MinValue;
                }

                return DateTime.Parse(dateTimeString,
                                  null,
                                  System.Globalization.DateTimeStyles.RoundtripKind);
            }
            catch (Exception)
            {
                SecureStorageHelper.ClearNonEssentialData();
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Parses the same way as GetTokenExpireDateTime, but a failure is also reported to
        /// telemetry.
        /// </summary>
        private DateTime GetRememberMeTokenValidityDateTime()
        {
            try
            {
                var val = SecureStorage.Default.GetAsync(RememberMeExpireDateTimeKey).GetAwaiter().GetResult();

                if (string.IsNullOrEmpty(val))
                {
                    return DateTime.MinValue;
                }

                return DateTime.Parse(val, null,
                                         System.Globalization.DateTimeStyles.RoundtripKind);
            }
            catch (Exception ex)
            {
                SecureStorageHelper.ClearNonEssentialData();

                App.Telemetry.Error(ex, GetType(), nameof(GetRememberMeTokenValidityDateTime));
                return DateTime.MinValue;
            }
        }

        public async Task SaveRequiredEmailVerificationAsync(bool requiresEmailVerification)
        {
            try
            {
                // Stored as bool.ToString(), which is 'True' or 'False', the text
                // RequiresEmailVerification compares against. On failure only this key is removed.
                await SecureStorage.SetAsync(RequiresEmailVerificationKey, requiresEmailVerification.ToString());
            }
            catch (Exception ex)
            {
                SecureStorage.Default.Remove(RequiresEmailVerificationKey);

                App.Telemetry.Error(ex, GetType(), nameof(SaveRequiredEmailVerificationAsync));
            }
        }

        /// <summary>
        /// Each in-memory value is updated just before it is written, so a storage failure partway
        /// through leaves the earlier properties already changed when ClearNonEssentialData runs.
        /// </summary>
        public async Task SaveCredentialsAsync(string userName, AuthResponse authResponse, bool accountVerified = false)
        {
            try
            {
                UserName = userName;
                await SecureStorage.SetAsync(UserNameKey, UserName);

                RefreshToken = authResponse.refreshToken;
                await SecureStorage.SetAsync(RefreshTokenKey, RefreshToken);

                AuthToken = authResponse.jwtAccessToken;
                await SecureStorage.SetAsync(AuthTokenKey, AuthToken);


                await SecureStorage.SetAsync("AccountVerified", accountVerified.ToString());

                // While the user is opted in, every save restarts the 60-day remember-me expiry,
                // including saves from token refresh. Only storage is updated; the in-memory
                // RememberMeTokenExpireDataTime is not.
                if (Settings.IsOptedForRememberMe)
                {
                    await SecureStorage.SetAsync(RememberMeExpireDateTimeKey,
                                                                DateTime.UtcNow.AddDays(60).ToString("u"));
                }

                // expiresIn is in seconds, so 3600 makes the token expire one hour from now. The
                // 'u' format drops fractions of a second.
                TokenExpireDateTime = DateTime.UtcNow.AddSeconds(authResponse.expiresIn);
                await SecureStorage.SetAsync(TokenExpireDateTimeKey,
                                                        TokenExpireDateTime.ToString("u"));
            }
            catch (Exception ex)
            {
                SecureStorageHelper.ClearNonEssentialData();
                App.Telemetry.Error(ex, GetType(), nameof(SaveCredentialsAsync));
            }
        }

        public string BPID
        {
            get
            {
                try
                {
                    // A missing key is returned as GetAsync gives it; only a storage failure
                    // becomes string.Empty.
                    var val = SecureStorage.GetAsync(BPIDKey)
                                               .GetAwaiter()
                                               .GetResult();
                    return val;
                }
                catch (Exception ex)
                {
                    App.Telemetry.Error(ex, GetType(), BPIDKey);
                    SecureStorageHelper.ClearNonEssentialData();
                    return string.Empty;
                }
            }
        }

        public bool RequiresSecurityQuestion
        {
            get
            {
                try
                {
                    var val = SecureStorage.GetAsync(QuestionStatusKey)
                                               .GetAwaiter()
                                               .GetResult();
                    // An exact match against the 'True' text that SaveSecurityQuestionStatus
                    // writes; anything else, including a missing key, gives false.
                    if (val == "True")
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    App.Telemetry.Error(ex, GetType(), nameof(RequiresSecurityQuestion));
                    SecureStorageHelper.ClearNonEssentialData();
                    return false;
                }
            }
        }

        public bool RequiresEmailVerification
        {
            get
            {
                try
                {
                    var val = SecureStorage.GetAsync(RequiresEmailVerificationKey)
                        .GetAwaiter()
                        .GetResult();
                    if (val == "True")
                    {
                        return true;
                    }

                    return false;
                }
                catch (Exception ex)
                {
                    App.Telemetry.Error(ex, GetType(), RequiresEmailVerificationKey);
                    SecureStorageHelper.ClearNonEssentialData();
                    return false;
                }
            }
        }

        public void SaveSecurityQuestionStatus(bool existingSecurityQuestionStatus)
        {
            try
            {
                // Blocks until the write finishes, so callers can go on synchronously.
                SecureStorage.SetAsync(QuestionStatusKey, existingSecurityQuestionStatus.ToString())
                                     .GetAwaiter()
                                     .GetResult();
            }
            catch (Exception ex)
            {
                SecureStorageHelper.ClearNonEssentialData();
                App.Telemetry.Error(ex, GetType(), nameof(SaveSecurityQuestionStatus));
            }
        }

        public void SaveBPID(string userName, string bpid)
        {
            try
            {
                SecureStorage.SetAsync(BPIDKey, bpid)
                                     .GetAwaiter()
                                     .GetResult();

            }
            catch (Exception ex)
            {
                SecureStorageHelper.ClearNonEssentialData();
                App.Telemetry.Error(ex, GetType(), nameof(SaveBPID));
            }
        }

        public void DeleteCredentials()
        {
            try
            {
                // With biometric authentication enabled, nothing is removed from storage or from
                // memory.
                if (Settings.IsBiometricAuthEnabled)
                {
                    // we need to keep username encrypted, required for biometric auth.
                    return;
                }

                 // Read before ClearNonEssentialData so the username can be written back
                 // afterwards and the tokens removed from storage. The in-memory copies are reset.
                 var userName = SecureStorage.GetAsync(UserNameKey)
                                                .GetAwaiter().GetResult();
                // The tokens are read only to decide, further down, whether their keys need
                // removing.
                var refreshToken = SecureStorage.GetAsync(RefreshTokenKey)
                                                .GetAwaiter().GetResult();
                var authToken = SecureStorage.GetAsync(AuthTokenKey)
                                                .GetAwaiter().GetResult();
                // In-memory state is reset before storage is touched. A later storage failure
                // therefore still leaves DoCredentialsExist false and the expiry checks reporting
                // expired.
                UserName = null;
                RefreshToken = null;
                AuthToken = null;
                TokenExpireDateTime = DateTime.MinValue;
                RememberMeTokenExpireDataTime = DateTime.MinValue;

                // Clear non-essebtial data
                // We need the token to be saved in case the user logs out for another account ( via home page)
                var deviceTokenForPush = SecureStorage.GetAsync("DeviceTokenForPush")
                                                       .GetAwaiter().GetResult();

                                           
                SecureStorageHelper.ClearNonEssentialData();

                // The push device token, and below it the user name, are written back after
                // ClearNonEssentialData, so they survive whatever that call removes.
                if (!string.IsNullOrEmpty(deviceTokenForPush))
                {
                    SecureStorage.SetAsync("DeviceTokenForPush", deviceTokenForPush)
                                            .GetAwaiter()
                                            .GetResult();
                }

                //Restore user name
                if (!String.IsNullOrEmpty(userName))
                {
                    SecureStorage.SetAsync(UserNameKey, userName)
                        .GetAwaiter()
                        .GetResult();
                }

                // The tokens are removed explicitly, regardless of what ClearNonEssentialData
                // covers.
                if (!string.IsNullOrEmpty(refreshToken))
                {
                    SecureStorage.Remove(RefreshTokenKey);
                }

                if (!string.IsNullOrEmpty(authToken))
                {
                    SecureStorage.Remove(AuthTokenKey);
                }
            }
            catch (Exception ex)
            {
                // The in-memory values may already be reset when this runs.
                SecureStorageHelper.ClearNonEssentialData();
                App.Telemetry.Error(ex, GetType(), nameof(DeleteCredentials));
            }
        }

        public bool DoCredentialsExist
        {
            get
            {
                try
                {
                    // Checks only the in-memory tokens, not storage and not expiry.
                    return !string.IsNullOrWhiteSpace(RefreshToken) && !string.IsNullOrWhiteSpace(AuthToken);
                }
                catch (Exception ex)
                {
                    App.Telemetry.Error(ex, GetType(), nameof(DoCredentialsExist));
                    return false;
                }
            }
        }

        private void LoadAllFromSecureStorage()
        {
            try
            {
                // On an unknown platform nothing is read, and the properties keep their defaults:
                // null strings and DateTime.MinValue.
                if (DeviceInfo.Platform == DevicePlatform.Unknown)
                    return;

                UserName = SecureStorage.GetAsync(UserNameKey)
                            .GetAwaiter()
                            .GetResult();

                RefreshToken = SecureStorage.GetAsync(RefreshTokenKey)
                                            .GetAwaiter()
                                            .GetResult();

                AuthToken = SecureStorage.GetAsync(AuthTokenKey)
                                        .GetAwaiter()
                                        .GetResult();

                 TokenExpireDateTime = GetTokenExpireDateTime();

                 RememberMeTokenExpireDataTime = GetRememberMeTokenValidityDateTime();
            }
            catch (Exception)
            {
                // A failure keeps whatever properties were read before it.
                SecureStorageHelper.ClearNonEssentialData();
            }

        }

    }
}
