namespace DALSALIN.MAUI.Enums
{
    /// <summary>
    /// The securityReasons values of a move-in request, which carries them as text.
    /// </summary>
    public static class CustomerSecurityReason
    {
        public const string None = "None";
    }
}
