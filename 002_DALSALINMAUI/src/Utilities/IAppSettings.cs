namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Settings the app keeps across launches.
    /// </summary>
    public interface IAppSettings
    {
        string UserName { get; set; }

        /// <summary>
        /// Kept apart from UserName so a changed or signed-out user can be detected.
        /// </summary>
        string PreviousUserName { get; set; }

        /// <summary>
        /// Whether user has chosen to keep logged in / staty signed in for a long time.
        /// </summary>
        bool IsOptedForRememberMe { get; set; }

        /// <summary>
        /// Compared with the session timeout when the app comes back to the foreground.
        /// </summary>
        System.DateTime EnteredBackgroundTime { get; set; }

        /// <summary>
        /// Last viewed contract account from Welcome Screen
        /// </summary>
        string LastViewedContractAccount { get; set; }

        string UserFullName { get; set; }

        bool IsUserNameUpdated { get; set; }

        string AppVersionInFullFormat { get; set; }

        string CreateAccountUserName { get; set; }

        string CreateAccountPhoneNumber { get; set; }

        string CreateAccountPhoneType { get; set; }

        bool IsPhoneNumberUpdatedInCreateAccount { get; set; }

        /// <summary>
        /// Email waiting for verification after StartEmailVerification.
        /// </summary>
        string PendingEmailVerification { get; set; }

        bool IsDeviceRegisteredForPush { get; set; }
        
        bool IsBiometricAuthEnabled { get; set; }

        /// <summary>
        /// These two flags track whether the biometric setup prompt was shown and finished, so it
        /// is not offered again.
        /// </summary>
        bool BiometricAuthSettingsDisplayed { get; set; }

        bool BiometricAuthComplete { get; set; }

        bool IsNavigateFromSignIn { get; set; }
    }
}
