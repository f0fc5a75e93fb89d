// Stands in for Plugin.Fingerprint: the device's biometric sensor. Whether biometrics are enrolled, their
// kind and how the user answers the prompt are device state that the host or a test sets on CrossFingerprint.Current.
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint.Abstractions
{
    // The members keep the plugin's order: the app casts these enums to its own by numeric value.
    public enum AuthenticationType
    {
        None,
        Fingerprint,
        Face
    }

    public enum FingerprintAvailability
    {
        Available,
        NoImplementation,
        NoApi,
        NoPermission,
        NoSensor,
        NoFingerprint,
        NoFallback,
        Unknown,
        Denied
    }

    public enum FingerprintAuthenticationResultStatus
    {
        Unknown,
        Succeeded,
        FallbackRequested,
        Failed,
        Canceled,
        TooManyAttempts,
        UnknownError,
        NotAvailable,
        Denied
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;
        public FingerprintAuthenticationResultStatus Status { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }
        public string Reason { get; }
        public bool AllowAlternativeAuthentication { get; set; }
    }
}

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static FingerprintDevice Current { get; set; } = new FingerprintDevice();
    }

    public class FingerprintDevice
    {
        /// <summary>The sensor's state: Available once biometrics are enrolled.</summary>
        public FingerprintAvailability Availability { get; set; } = FingerprintAvailability.NoFingerprint;

        /// <summary>Whether the device has a passcode the prompt can fall back to.</summary>
        public bool HasPasscode { get; set; }

        public AuthenticationType AuthenticationType { get; set; } = AuthenticationType.None;

        /// <summary>Shows the prompt to the user and returns their answer; unset, the user cancels it.</summary>
        public Func<AuthenticationRequestConfiguration, CancellationToken, Task<FingerprintAuthenticationResult>> Prompt { get; set; }

        public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false) =>
            Task.FromResult(allowAlternativeAuthentication && HasPasscode && Availability == FingerprintAvailability.NoFingerprint
                ? FingerprintAvailability.Available
                : Availability);

        public async Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) =>
            await GetAvailabilityAsync(allowAlternativeAuthentication) == FingerprintAvailability.Available;

        public Task<AuthenticationType> GetAuthenticationTypeAsync() => Task.FromResult(AuthenticationType);

        public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
        {
            if (!await IsAvailableAsync(authRequestConfig.AllowAlternativeAuthentication))
            {
                return new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.NotAvailable };
            }

            return Prompt is null
                ? new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.Canceled }
                : await Prompt(authRequestConfig, cancellationToken);
        }
    }
}
