/*
 * A list of past installations. The constructor starts it empty, so callers can add to it without
 * a null check.
 */
namespace DALSALIN.MAUI.Models
{
    public class InstallationHistory
    {
        public InstallationHistory()
        {
            Installations = new List<InstallationHistoryItem>() ;
        }

        public List<InstallationHistoryItem> Installations { get; set; }
    }
}
