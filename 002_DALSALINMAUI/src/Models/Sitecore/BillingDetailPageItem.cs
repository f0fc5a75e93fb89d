/*
 * Holds the billing detail page text as plain strings on a SiteCoreBaseItem: page and section
 * titles, numbered labels, a help URL and two messages. Numbered labels such as BillCurrLabel1 to
 * BillCurrLabel10 carry no meaning beyond their position, so renumbering one changes which text
 * lands in which slot.
 */
namespace DALSALIN.MAUI.Models.Sitecore;

public class BillingDetailPageItem : SiteCoreBaseItem
{
    public string BillingDetailPageTitle { get; set; }
    public string BillingSummaryTitle { get; set; }
    public string AccountBalanceTitle { get; set; }
    /// <summary>
    /// Previous-bill section: four labels.
    /// </summary>
    public string BillPrevLabel1 { get; set; }
    public string BillPrevLabel2 { get; set; }
    public string BillPrevLabel3 { get; set; }
    public string BillPrevLabel4 { get; set; }
    /// <summary>
    /// Current-bill section: ten labels, BillCurrLabel1 through BillCurrLabel10.
    /// </summary>
    public string BillCurrLabel1 { get; set; }
    public string BillCurrLabel2 { get; set; }
    public string BillCurrLabel3 { get; set; }
    public string BillCurrLabel4 { get; set; }
    public string BillCurrLabel5 { get; set; }
    public string BillCurrLabel6 { get; set; }
    public string BillCurrLabel7 { get; set; }
    public string BillCurrLabel8 { get; set; }
    public string BillCurrLabel9 { get; set; }
    public string BillCurrLabel10 { get; set; }
    /// <summary>
    /// Quick links: a section title followed by four labels.
    /// </summary>
    public string BillQuickLinkSecTitle { get; set; }
    public string BillQuickLinkSecLabel1 { get; set; }
    public string BillQuickLinkSecLabel2 { get; set; }
    public string BillQuickLinkSecLabel3 { get; set; }
    public string BillQuickLinkSecLabel4 { get; set; }
    /// <summary>
    /// Help section: two labels and its URL, held as a plain string.
    /// </summary>
    public string BillHelpSectionLabel1 { get; set; }
    public string BillHelpSectionLabel2 { get; set; }
    public string BillHelpSectionUrl { get; set; }
    /// <summary>
    /// Recent activity: a title and four labels.
    /// </summary>
    public string RecentActivityTitle { get; set; }
    public string RecentActivityLabel1 { get; set; }
    public string RecentActivityLabel2 { get; set; }
    public string RecentActivityLabel3 { get; set; }
    public string RecentActivityLabel4 { get; set; }
    /// <summary>
    /// Previous charges: a title and three labels.
    /// </summary>
    public string PreviousChargesTitle { get; set; }
    public string PreviousChargesLabel1 { get; set; }
    public string PreviousChargesLabel2 { get; set; }
    public string PreviousChargesLabel3 { get; set; }
    /// <summary>
    /// Current charges: a title and five labels.
    /// </summary>
    public string CurrentChargesTitle { get; set; }
    public string CurrentChargesLabel1 { get; set; }
    public string CurrentChargesLabel2 { get; set; }
    public string CurrentChargesLabel3 { get; set; }
    public string CurrentChargesLabel4 { get; set; }
    public string CurrentChargesLabel5 { get; set; }
    /// <summary>
    /// Payments received: a title and three labels.
    /// </summary>
    public string PaymentsReceivedTitle { get; set; }
    public string PaymentsReceivedLabel1 { get; set; }
    public string PaymentsReceivedLabel2 { get; set; }
    public string PaymentsReceivedLabel3 { get; set; }
    /// <summary>
    /// Budget billing: a title and two labels.
    /// </summary>
    public string BudgetBillingTitle { get; set; }
    public string BudgetBillingLabel1 { get; set; }
    public string BudgetBillingLabel2 { get; set; }
    /// <summary>
    /// Footer and upper message text for the page.
    /// </summary>
    public string FooterMessaging { get; set; }
    public string UpperMessaging { get; set; }
}
