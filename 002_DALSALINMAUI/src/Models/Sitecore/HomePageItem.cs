/*
 * Holds home page text as plain strings on a SiteCoreBaseItem, grouped by section: my account,
 * outages, help center, privacy policy, signed-in account labels and a gas leak alert.
 */
namespace DALSALIN.MAUI.Models.Sitecore;

public class HomePageItem : SiteCoreBaseItem
{


    /// <summary>
    /// Three labels and three button labels for the account section.
    /// </summary>
    public string MyAccountSecLabel1 { get; set; }
    public string MyAccountSecLabel2 { get; set; }
    public string MyAccountSecLabel3 { get; set; }
    public string MyAccountSecBtnLbl1 { get; set; }
    public string MyAccountSecBtnLbl2 { get; set; }
    public string MyAccountSecBtnLbl3 { get; set; }
    /// <summary>
    /// Outages section label, map button label and two button labels.
    /// </summary>
    public string OutagesSecLabel { get; set; }
    public string OutagesMapBtnLabel { get; set; }
    public string OutagesSecBtnLbl1 { get; set; }
    public string OutagesSecBtnLbl2 { get; set; }
    /// <summary>
    /// Five help center labels.
    /// </summary>
    public string HelpCenterSecLabel1 { get; set; }
    public string HelpCenterSecLabel2 { get; set; }
    public string HelpCenterSecLabel3 { get; set; }
    public string HelpCenterSecLabel4 { get; set; }
    public string HelpCenterSecLabel5 { get; set; }
    public string PrivacyPolicySectionTitle { get; set; }
    public string PrivacyPolicyButtonTitle { get; set; }
    public string PrivacyPolicyPageTitle { get; set; }

    /// <summary>
    /// Account labels under a LoggedIn prefix, separate from the MyAccountSec set.
    /// </summary>
    public string LoggedInMyAccountLbl1 { get; set; }
    public string LoggedInMyAccountLbl2 { get; set; }
    public string LoggedInMyAccountLbl3 { get; set; }

    /// <summary>
    /// Gas leak alert title with three bullet lines.
    /// </summary>
    public string GasLeakAlertTitle { get; set; }
    public string GasLeakAlertBullet1 { get; set; }
    public string GasLeakAlertBullet2 { get; set; }
    public string GasLeakAlertBullet3 { get; set; }
}
