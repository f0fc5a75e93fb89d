namespace DALSALIN.MAUI.Enums
{
    /// <summary>
    /// Same members and order as the fingerprint plugin's result status, which is cast to this by value.
    /// </summary>
    public enum BiometricAuthenticationResultStatus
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
}
