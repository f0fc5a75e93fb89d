/*
 * Reports which biometric method the device offers and whether it can be used, and runs an
 * authentication that the caller can cancel through a token. GetAvailabilityAsync returns a
 * BiometricAvailability value and IsAvailableAsync returns only a bool; both can be asked to allow
 * alternative authentication, which is off by default.
 */
using DALSALIN.MAUI.Enums;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Services.Authentication
{
    public interface IBiometricAuthenticationService
    {
        Task<BiometricAuthenticationType> GetBiometricAuthenticationTypeAsync();

        /// <summary>
        /// Whether the biometric authentication is abailable on the device
        /// </summary>
        /// <param name="allowAlternativeAuthentication"></param>
        /// <returns></returns>
        Task<BiometricAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false);

        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);

        Task<BiometricAuthenticationResult> AuthenticateAsync(System.Threading.CancellationToken cancellationToken);

        Task<string> GetBiometricDeviceNameAsync();
    }
}
