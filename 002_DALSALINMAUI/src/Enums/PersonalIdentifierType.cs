namespace DALSALIN.MAUI.Enums
{
    /// <summary>
    /// Codes for the kinds of personal identifier; several members carry their meaning in the
    /// comment above them.
    /// </summary>
    public enum PersonalIdentifierType
    {
        //Date of Birth
        ZDOB,

        //CA Drivers License Number
        ZDRLNO,

        // Fraud Prevention
        ZFRAUD,

        //Last Four SSN
        ZLAST4,

        //Military ID
        ZMILID,

        // Web Password
        ZPASWD,

        ZTAXID,

        //Unemployment Identification Number
        ZUBI,

        //Secure Personal Information
        FS0002,

        // Declared last so ZDOB keeps its name, which is sent to the server.
        DateOfBirth = ZDOB
    }
}
