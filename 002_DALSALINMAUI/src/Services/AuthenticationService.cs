/*
 * Signs users in, refreshes and checks their tokens, and runs account-recovery and
 * security-question calls against the configured endpoints, mostly through the injected request
 * provider. A successful sign-in or token refresh hands the response to
 * App.Locator.CredentialsService. That service's in-memory tokens and expiry times then back
 * IsAuthenticated, SessionTimeLeft and the two expiry checks. Signing in as a different user, or
 * after the app version changes, wipes cached requests, view-model state and AppSession
 * collections through ClearSession, which LogOut also runs after deleting credentials. Refresh
 * failures are not thrown to the caller: they become a LogOut message on WeakReferenceMessenger
 * and a false result.
 */
using DALSALIN.MAUI.Services.DTO.Request;
namespace DALSALIN.MAUI.Services
{
    using Microsoft.Maui.ApplicationModel;
    using Microsoft.Maui.Controls;
    using DALSALIN.MAUI.Interfaces;
    using DALSALIN.MAUI.Models;
    using DALSALIN.MAUI.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text.Json;
    using System.Threading.Tasks;
    using DALSALIN.MAUI.Services.DTO;
    using CommunityToolkit.Mvvm.Messaging;
    using DALSALIN.MAUI.Messages;

    public class AuthenticationService : IAuthenticationService
    {
        private readonly IRequestProvider _requestProvider;
        private static System.Net.Http.HttpMessageHandler httpHandler;

        /// <summary>
        /// Injected helper, used only by LogOut; the other methods here reach helper functions
        /// through App.Locator.Helper instead.
        /// </summary>
        protected IHelper helper = null;

        /// <summary>
        /// Stays true while RefreshAuthToken runs, so a second call made in that time returns true
        /// at once instead of sending another request.
        /// </summary>
        private bool _isRefreshInProgress;

        /// <summary>
        /// Read from App.Locator on every access rather than injected, so it always reflects the
        /// settings instance the locator currently holds.
        /// </summary>
        protected IAppSettings Settings
        {
            get => App.Locator.Settings;
        }

        public AuthenticationService(IRequestProvider requestProvider, IHelper helper)
        {
            this.helper = helper;
            _requestProvider = requestProvider;
        }

        /// <summary>
        /// Posts the credentials and returns the raw response without checking it or storing
        /// anything; a null or token-less response reaches the caller unchanged.
        /// </summary>
        public async Task<AuthResponse> GetAuthResponse(string userName, string password)
        {
            var authRequest = new AuthenticationRequest { Username = userName, Password = password };
            string uri = new UriBuilder(GlobalSetting.Instance.SignInEndPoint_MicroAPI).ToString();
            return await _requestProvider.PostAsync<AuthResponse>(uri, authRequest);
        }

        public async Task<bool> MainSignIn(string userName, string password)
        {
            // An empty user name or password fails here, and no request is sent.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                return false;
            }

            var authRequest = new AuthenticationRequest { Username = userName, Password = password };

            string uri = new UriBuilder(GlobalSetting.Instance.SignInEndPoint_MicroAPI).ToString();

            // Uses PostAsyncUnauth, unlike the other calls in this class. The sign-in counts as
            // successful only when an access token comes back.
            var authResponse = await _requestProvider.PostAsyncUnauth<AuthResponse>(uri, authRequest);

            if (authResponse != null && !string.IsNullOrEmpty(authResponse.jwtAccessToken))
            {
                // Captures the previous sign-in's user name before it can be overwritten below;
                // Settings.UserName itself changes only when the version or the user differs.
                Settings.PreviousUserName = Settings.UserName;

                await App.Locator.CredentialsService.SaveCredentialsAsync(userName, authResponse);

                // The feature toggle decides which of the two follow-up requirements is stored;
                // the other flag keeps whatever value storage already held.
                if (FeatureToggle.Features.EmailVerification.Enabled == true)
                {
                    await App.Locator.CredentialsService.SaveRequiredEmailVerificationAsync(authResponse.requiresEmailVerification);
                }
                else
                {
                    App.Locator.CredentialsService.SaveSecurityQuestionStatus(authResponse.requiresSecurityQuestion);
                }

                // Token parsing and the session reset run on a thread-pool thread and are awaited,
                // so true is returned only after they finish, and ClearSession here runs off the
                // calling thread.
                await Task.Run(() =>
                {
                    var bPId = App.Locator.Helper.GetBPId(authResponse.jwtAccessToken);

                    if (!string.IsNullOrEmpty(bPId))
                    {
                        App.Locator.CredentialsService.SaveBPID(userName, bPId);
                    }

                    // Example: last user 'a' signs in as 'b', so the user differs and ClearSession
                    // runs; 'a' signs in again on the same app version, neither condition holds,
                    // and cached session data is kept.
                    if (IsVersionUpdated() || Settings.UserName != userName)
                    {                       
                        Settings.UserName = userName;

                        ClearSession();

                        Settings.AppVersionInFullFormat = AppInfo.VersionString;
                    }
                });

                return true;
            }

            return false;
        }

        public async Task<bool> ForgetUsername(string email)
        {
            var authRequest = new AuthenticationRequest { Email = email };

            string uri = new UriBuilder(GlobalSetting.Instance.ForgotUsernameEndPoint_MicroAPI).ToString();

            var response = await _requestProvider.ForgotUsernamePostAsync<ForgotUsernameResponse>(uri, authRequest);

            // A null response maps to false; otherwise the server's success flag is returned.
            return response == null ? false : response.success;
        }

        public async Task<bool> ForgetPassword(string username, string email)
        {
            // The user name is concatenated directly onto the endpoint string, so any path
            // separator must already end the configured endpoint. The post carries no body.
            string uri = new UriBuilder(GlobalSetting.Instance.ForgotPasswordEndPoint_MicroAPI + username).ToString();

            var response = await _requestProvider.PostAsync<ForgotPasswordResponse>(uri);

            return response == null ? false : response.success;
        }

        public async Task<bool> ResetPassword(string oldPassword, string newPassword, string token)
        {
            string uri = new UriBuilder(GlobalSetting.Instance.UpdatePasswordEndPoint_MicroAPI).ToString();
            var request = new UpdatePasswordRequest()
            {
                OldPassword = oldPassword,
                NewPassword = newPassword
            };

            // The server's reply is deserialized straight into a bool and returned as the result.
            var success = await _requestProvider.PostAsync<bool>(uri, request);

            return success;
        }

        public async Task<string> GetSession(string osType, string appVersion, bool useCache = false)
        {
            // Builds endpoint/osType/appVersion, so an osType of Android and a version of 2.1.0
            // give .../Android/2.1.0. Null is returned when no response arrives.
            string uri = new UriBuilder(string.Format("{0}/{1}/{2}",
                GlobalSetting.Instance.SessionEndPoint_MicroAPI, osType, appVersion)).ToString();

            var sessionResponse = await _requestProvider.GetAsync<SessionIdResponse>(uri, useCache);
            return sessionResponse?.sessionId;
        }
        public async Task<SecurityQuestionsLegacyResponse> GetSecurityQuestionsAsync()
        {
            string uri = new UriBuilder(string.Format("{0}",
               GlobalSetting.Instance.SecurityQuestionsEndPoint_MicroAPI)).ToString();

            // Always requested with caching enabled, then converted to the legacy response shape
            // through MicroAPIToLegacyMapper.
            var microAPIResponse = await _requestProvider.GetAsync<SecurityQuestionsResponse>(uri, true);

            return MicroAPIToLegacyMapper.Map(microAPIResponse);
        }

        public void ClearCache()
        {
            _requestProvider.ClearCache();
        }

        /// <summary>
        /// Resets per-user state in three stages: the request cache and simple fields first, then
        /// view models and stored statements inside a try, and finally the AppSession collections.
        /// </summary>
        public void ClearSession()
        {
            ClearCache();

            Settings.LastViewedContractAccount = string.Empty;
            App.Locator.AppManager.IsUserNavigatingThroughSpecificContractAccount = false;
            App.Locator.AppManager.AccountsFetchingTaskAsync = null;
            App.Locator.AppManager.UsagePointsFetchingForSpecificContractAccountTaskAsync = null;
            Settings.UserFullName = string.Empty;

            // If any reset in this block fails, the failure is logged and the remaining resets in
            // the block are skipped, but the AppSession clearing after it still runs.
            try
            {
                App.Locator.Helper.DeleteAllStatements();

                App.Locator.AccountInformationViewModel.ResetPage(string.Empty);

                App.Locator.BillingAndPaymentViewModel.ResetPage(string.Empty);

                App.Locator.DetailedBillViewModel.ResetPage();

                App.Locator.DetailedBillViewModel.ClearBillSummary();

                App.Locator.OutagesNotificationManager.ResetOutageNotifications();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ClearSession));
            }

            AppSession.Accounts.Clear();
            AppSession.ActiveOutagesNotifications.Clear();
            AppSession.UsagePoints.Clear();
            AppSession.UserDeletedNotifications.Clear();
            AppSession.ServiceNotification = string.Empty;
            AppSession.reportedUserOutageMapEventId = string.Empty;
            AppSession.IsUserDeletedLatePaymentAlert = false;
        }
        /// <summary>
        /// Sends the same request as MainSignIn but stores nothing. Returns the access token, or an
        /// empty string when none arrives.
        /// </summary>
        public async Task<string> SimpleSignIn(string userName, string password)
        {
            var authRequest = new AuthenticationRequest { Username = userName, Password = password };

            string uri = new UriBuilder(string.Format("{0}",
                GlobalSetting.Instance.SignInEndPoint_MicroAPI)).ToString();

            var authResponse = await _requestProvider.PostAsync<AuthResponse>(uri, authRequest);
            if (authResponse != null && !string.IsNullOrEmpty(authResponse.jwtAccessToken))                
            {
                return authResponse.jwtAccessToken;
            }
            return string.Empty;
        }

        public async Task<bool> ForgetPassword_Micro(string username)
        {
            // Same request as ForgetPassword, built from the user name alone.
            string uri = new UriBuilder(GlobalSetting.Instance.ForgotPasswordEndPoint_MicroAPI + username).ToString();

            var response = await _requestProvider.PostAsync<ForgotPasswordResponse>(uri);

            return response == null ? false : response.success;
        }

        public async Task<UsernameUpdateResponse> UpdateUsername_Micro(string newUsername, string currentPassword)
        {           

            var request = new UpdateUsernameRequest()
            {
                NewUsername = newUsername,
                Password = currentPassword
            };

            string uri = new UriBuilder(string.Format("{0}",
               GlobalSetting.Instance.UpdateUsernameEndPoint_MicroAPI)).ToString();

            return await _requestProvider.PostAsync<UsernameUpdateResponse>(uri, request);
        }
        public async Task<SelectedSecurityQuestionResponse> GetSelectedSecurityQuestion_Micro(bool useCache = true)
        {
            string uri = new UriBuilder(string.Format("{0}",
                GlobalSetting.Instance.UserSelectedSecurityQuestionEndPoint_MicroAPI)).ToString();
            return await _requestProvider.GetAsync<SelectedSecurityQuestionResponse>(uri, useCache);
        }

        public async Task<UpdateSecurityQuestionResponse> UpdateSelectedSecurityQuestion_Micro(int sequence, string question, string answer)
        {
            // Wraps one question in a single-entry list and sends it with PUT to the same endpoint
            // that GetSelectedSecurityQuestion_Micro reads.
            var request = new UpdateSelectedSecurityRequest()
            {
                request = new List<UpdateSecurityModel>()
                {
                    new UpdateSecurityModel
                    {
                        sequence = sequence,
                        question = question,
                        answer = answer
                    }
                }
            };
            string uri = new UriBuilder(string.Format("{0}",
            GlobalSetting.Instance.UserSelectedSecurityQuestionEndPoint_MicroAPI)).ToString();
            return await _requestProvider.PutAsync<UpdateSecurityQuestionResponse>(uri, request);
        }

        public async Task<UpdateSecurityQuestionResponse> SetUpSecurityQuestion_Micro(List<UpdateSecurityModel> updateSecurityModelrequest)
        {
            UpdateSelectedSecurityRequest request = new UpdateSelectedSecurityRequest();
            request.request = new List<UpdateSecurityModel>();
            // Sends the caller's whole list with update set to true, by POST rather than the PUT
            // used for a single question.
            request.request = updateSecurityModelrequest;
            request.update = true;
            string uri = new UriBuilder(string.Format("{0}",
            GlobalSetting.Instance.UserSelectedSecurityQuestionEndPoint_MicroAPI)).ToString();
            return await _requestProvider.PostAsync<UpdateSecurityQuestionResponse>(uri, request);
        }

        public bool IsAuthenticated
        {
            get
            {
                // True only when the credentials service exists and both in-memory tokens are
                // non-blank; token expiry plays no part here.
                var credentialsService = App.Locator.CredentialsService;
                return credentialsService != null && !string.IsNullOrWhiteSpace(credentialsService.AuthToken) && !string.IsNullOrWhiteSpace(credentialsService.RefreshToken);
            }
        }

        public int SessionTimeLeft
        {
            get
            {
                // Whole minutes until the access token expires, truncated and never negative. For
                // example, 90 seconds left gives 1.5, which becomes 1; an expiry in the past,
                // including DateTime.MinValue, gives 0.
                return (int)Math.Max((App.Locator.CredentialsService.TokenExpireDateTime - DateTime.UtcNow).TotalMinutes, 0);
            }
        }

        // whether the session has expired.
        public bool isSessionExpired
        {
            // Compares against the in-memory expiry, so when no expiry is stored
            // (DateTime.MinValue) the session counts as expired.
            get
            {
                return App.Locator.CredentialsService.TokenExpireDateTime <= DateTime.UtcNow;
            }
        }

        // whether the remember-me session has expired.
        public bool IsRememberMeSessionExpired
        {
            // Uses the in-memory value, which is loaded when the credentials service is
            // constructed and reset by DeleteCredentials.
            get
            {
                return App.Locator.CredentialsService.RememberMeTokenExpireDataTime <= DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Returns true without waiting when another refresh is already running, and false for a
        /// blank refresh token. Otherwise it returns true only after the new token is saved. Every
        /// failure sends LogOut and returns false.
        /// </summary>
        public async Task<bool> RefreshAuthToken(string userName, string refreshToken)
        {
            if (_isRefreshInProgress)
                return true;

            try
            {
                _isRefreshInProgress = true;
                if (string.IsNullOrWhiteSpace(refreshToken))
                {
                    return false;
                }

                // Refresh is allowed only for remember-me users. The thrown exception goes to the
                // first catch, which logs out without recording telemetry.
                if (!App.Locator.Settings.IsOptedForRememberMe)
                {
                    throw new UnauthorizedAccessException();
                }

                string uri = new UriBuilder(GlobalSetting.Instance.RefreshTokenEndPoint_MicroAPI).ToString();

                // Uses its own HttpClient rather than the request provider, with a 15-second
                // timeout and with the API key and channel headers set on this client.
                using (var httpClient = new HttpClient
                {
                    Timeout = TimeSpan.FromSeconds(15)
                })
                {
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    httpClient.DefaultRequestHeaders.Add("x-api-key", GlobalSetting.Instance.APIKeyHeaderValue);
                    httpClient.DefaultRequestHeaders.Add("request-channel", "Mob");

                    var request = new HttpRequestMessage(HttpMethod.Post, uri);
                    // The refresh token is sent as the whole Authorization value, with no scheme
                    // prefix.
                    request.Headers.Add("Authorization", refreshToken);

                    var refreshTokenResponse = await httpClient.SendAsync(request);

                    var refreshTokenResponseString = await refreshTokenResponse.Content.ReadAsStringAsync();

                    // The body is read before the status check so that a failed status code can
                    // include it in the logged exception message.
                    if (!refreshTokenResponse.IsSuccessStatusCode)
                        throw new Exception($"Token refresh faild {uri} response: {(int)refreshTokenResponse.StatusCode} {refreshTokenResponseString}");

                    var options = new System.Text.Json.JsonSerializerOptions
                    {
                        WriteIndented = true
                    };

                    // Deserialize in a background task to stop the UI from getting stuck
                    var authResponse = await Task.Run<AuthResponse>(() =>
                    {
                        return JsonSerializer.Deserialize<AuthResponse>(refreshTokenResponseString, options);
                    });

                    // Carries over the refresh token that was sent, so it is the one stored again.
                    // A null deserialization result fails here and is handled like any other
                    // failure, with telemetry and logout.
                    authResponse.refreshToken = refreshToken;

                    await App.Locator.CredentialsService.SaveCredentialsAsync(userName, authResponse);

                    return true;
                }
            }
            catch (UnauthorizedAccessException)
            {
                WeakReferenceMessenger.Default.Send(new LogOut(Application.Current));
                return false;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(RefreshAuthToken));

                WeakReferenceMessenger.Default.Send(new LogOut(Application.Current));

                return false;
            }
            finally
            {
                // Cleared on every exit path, including the early return for a blank token, so
                // that a later refresh can run.
                _isRefreshInProgress = false;
            }
        }

        public async Task<bool> StartEmailVerification(string emailAddress)
        {
            var authRequest = new AuthenticationRequest { Email = emailAddress };
            string uri = new UriBuilder(GlobalSetting.Instance.VerifyEmailEndPoint_MicroAPI).ToString();

            // The response is discarded; the method reports true whenever the post completes
            // without throwing.
            await _requestProvider.PostAsync<string>(uri, authRequest);

            return true;
        }        
        public void LogOut()
        {
            // With biometric sign-in enabled, logout only marks biometric authentication as
            // incomplete; credentials, settings and session data are all kept.
            if (Settings.IsBiometricAuthEnabled)
            {
                Settings.BiometricAuthComplete = false;
                return;
            }

            // Clear session
            App.Locator.AccountService.ClearCache();
            AppSession.UserDeviceLocations?.Clear();
            AppSession.UserDeletedNotifications?.Clear();
            AppSession.UsagePoints?.Clear();
            AppSession.Accounts?.Clear();
            App.LoggedInPhoneNumberInfo?.Clear();
            // DeleteCredentials keeps only the stored username; the tokens are removed from
            // storage and memory.
            App.Locator.CredentialsService.DeleteCredentials();

            // Reset after the credentials are deleted. With IsOptedForRememberMe now false, a
            // later RefreshAuthToken call takes the logout path.
            Settings.IsOptedForRememberMe = false;
            Settings.IsDeviceRegisteredForPush = false;
            Settings.IsBiometricAuthEnabled = false;

            App.Locator.SignInViewModel.DestinationNavInfo = null;

            App.Locator.LandingViewModel.IsDataLoaded = false;

            Settings.UserName = string.Empty;
            Settings.IsUserNameUpdated = false;
            Settings.PendingEmailVerification = null;

            // Runs after Settings.UserName is emptied. The resets that follow also cover
            // MyAccountViewModel and HomeViewModel, which ClearSession does not touch.
            ClearSession();
            Settings.UserFullName = string.Empty;

            // Clear scratch pad data
            App.Locator.AccountInformationViewModel.ResetPage(string.Empty);
            App.Locator.BillingAndPaymentViewModel.ResetPage(string.Empty);
            App.Locator.DetailedBillViewModel.ResetPage();
            App.Locator.MyAccountViewModel.ResetPage();
            App.Locator.HomeViewModel.ResetContent();
            helper.DeleteAllStatements();
        }
        /// <summary>
        /// Treats a missing or unparsable stored version as updated. Example: stored 1.2.0 and
        /// current 1.2.0 give false; stored 1.2 and current 1.2.0 give true, because Version treats
        /// an unset build part as different from 0.
        /// </summary>
        private bool IsVersionUpdated()
        {
            var result = true;
            try
            {
                if (string.IsNullOrEmpty(Settings.AppVersionInFullFormat))
                {
                    return result;
                }
                var lastSeenVersion = new Version(Settings.AppVersionInFullFormat);
                var currentVersion = new Version(AppInfo.VersionString);
                result = lastSeenVersion != currentVersion;
            }
            catch (Exception)
            {
                result = true;
            }
            return result;
        }
    }
}
