using DALSALIN.MAUI.Enums;
using Plugin.Fingerprint.Abstractions;

namespace DALSALIN.MAUI.Services.Authentication
{
    /// <summary>
    /// The outcome of a biometric prompt; the plugin's status is taken over by value.
    /// </summary>
    public class BiometricAuthenticationResult
    {
        public BiometricAuthenticationResult(FingerprintAuthenticationResultStatus status, string errorMessage)
        {
            Status = (BiometricAuthenticationResultStatus)status;
            ErrorMessage = errorMessage;
        }

        public BiometricAuthenticationResultStatus Status { get; }

        public string ErrorMessage { get; }

        public bool Authenticated => Status == BiometricAuthenticationResultStatus.Succeeded;
    }
}
