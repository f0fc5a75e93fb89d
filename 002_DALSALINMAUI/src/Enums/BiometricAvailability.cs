namespace DALSALIN.MAUI.Enums
{
    /// <summary>
    /// Same members and order as the fingerprint plugin's FingerprintAvailability, which is cast to this by value.
    /// </summary>
    public enum BiometricAvailability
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
}
