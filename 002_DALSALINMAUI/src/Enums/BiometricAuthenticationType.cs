namespace DALSALIN.MAUI.Enums
{
    /// <summary>
    /// Same members and order as the fingerprint plugin's AuthenticationType, which is cast to this by value.
    /// </summary>
    public enum BiometricAuthenticationType
    {
        None,
        Fingerprint,
        Face
    }
}
