namespace Prisatix.MAUI
{
    /// <summary>How much the agent may record about the user, and whether crashes are reported.</summary>
    public class UserPrivacyOptions
    {
        public UserPrivacyOptions(DataCollectionLevel dataCollectionLevel, bool crashReportingOptedIn)
        {
            DataCollectionLevel = dataCollectionLevel;
            CrashReportingOptedIn = crashReportingOptedIn;
        }

        public DataCollectionLevel DataCollectionLevel { get; set; }

        public bool CrashReportingOptedIn { get; set; }
    }

    public enum DataCollectionLevel
    {
        Off,
        Performance,
        UserBehavior
    }
}
