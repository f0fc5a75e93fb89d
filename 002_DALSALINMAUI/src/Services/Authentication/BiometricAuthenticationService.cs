/*
 * Wraps the cross-platform fingerprint plugin behind the app's biometric service interface,
 * converting the plugin's enums and results into the app's own types. Each method reads the
 * device's biometric type from the plugin through GetBiometricAuthenticationTypeAsync.
 * AuthenticateAsync uses that type to word a login prompt and run the plugin's authentication.
 * GetBiometricDeviceNameAsync uses it to pick a display name for the current platform.
 */
using Microsoft.Maui.Devices;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.Services.Authentication;

public class BiometricAuthenticationService : IBiometricAuthenticationService
{
    /// <summary>
    /// The cast converts by underlying numeric value, so the plugin's enum and the app's enum must
    /// keep matching member values.
    /// </summary>
    public async Task<BiometricAuthenticationType> GetBiometricAuthenticationTypeAsync()
    {
        return (BiometricAuthenticationType)await CrossFingerprint.Current.GetAuthenticationTypeAsync();
    }

    /// <summary>
    /// Only Fingerprint and Face start a prompt. Any other type, and any exception, ends at the
    /// final return default.
    /// </summary>
    public async Task<BiometricAuthenticationResult> AuthenticateAsync(CancellationToken cancellationToken)
    {
        try
        {
            BiometricAuthenticationType biometricAuthenticationType =
                await GetBiometricAuthenticationTypeAsync();

            // The "g" format gives the member name, so Face becomes "face" and the prompt reads
            // "Please use your face to login."
            string biometricAuthenticationTypeString = biometricAuthenticationType.ToString("g").ToLower();

            // Setting AllowAlternativeAuthentication lets the platform offer a non-biometric
            // fallback in the same prompt.
            AuthenticationRequestConfiguration authenticationRequestConfiguration = new AuthenticationRequestConfiguration(
                $"Please use your {biometricAuthenticationTypeString} to login.",
                "Confirm your identity before you can use this app.")
            {
                AllowAlternativeAuthentication = true
            };

            // Both branches make the same plugin call. They differ only in which type reached
            // them.
            switch (biometricAuthenticationType)
            {
                case BiometricAuthenticationType.Fingerprint:
                    var fingerprintResult =
                        await CrossFingerprint.Current.AuthenticateAsync(authenticationRequestConfiguration, cancellationToken);

                    return new BiometricAuthenticationResult(
                        fingerprintResult.Status,
                        fingerprintResult.ErrorMessage);

                case BiometricAuthenticationType.Face:
                    var facialResult =
                        await CrossFingerprint.Current.AuthenticateAsync(authenticationRequestConfiguration, cancellationToken);

                    return new BiometricAuthenticationResult(
                        facialResult.Status,
                        facialResult.ErrorMessage);
            }
        }
        catch (Exception ex)
        {
            // Any exception here, including cancellation through the token, is logged and not
            // rethrown, so callers see the default result.
            App.Telemetry.Error(ex, GetType(), nameof(AuthenticateAsync));
        }

        // Callers must handle a default result, which is null if the result type is a reference
        // type.
        return default;
    }

    public async Task<BiometricAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false)
    {
        return (BiometricAvailability)await CrossFingerprint.Current.GetAvailabilityAsync(allowAlternativeAuthentication);
    }

    public async Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false)
    {
        return await CrossFingerprint.Current.IsAvailableAsync(allowAlternativeAuthentication);
    }

    public async Task<string> GetBiometricDeviceNameAsync()
    {
        string biometricDeviceName = string.Empty;

        BiometricAuthenticationType biometricAuthenticationType =
            await GetBiometricAuthenticationTypeAsync();

        switch (biometricAuthenticationType)
        {
            case BiometricAuthenticationType.Fingerprint:
                // On platforms other than iOS and Android, both checks fail and the name stays an
                // empty string.
                if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                {
                    biometricDeviceName = "Touch ID";
                } 
                
                if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                {
                    biometricDeviceName = "Fingerprint";
                }
                break;

            case BiometricAuthenticationType.Face:
                if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                {
                    biometricDeviceName = "Face ID";
                } 
                
                if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                {
                    biometricDeviceName = "Facial Recognition";
                }
                break;

            // Any other type returns its own enum member name unchanged.
            default:
                biometricDeviceName = biometricAuthenticationType.ToString("g");
                break;
        }

        return biometricDeviceName;
    }
}
