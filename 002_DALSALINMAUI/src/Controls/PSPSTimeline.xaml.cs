namespace DALSALIN.MAUI.Controls;

/// <summary>
/// PSPS event details with the stage timeline, shown on the outages page; its binding context is
/// the page's OutagesViewModel.
/// </summary>
public partial class PSPSTimeline : ContentView
{
    public PSPSTimeline()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The page redraws the customer's pin for the account chosen here.
    /// </summary>
    private void PSPS_Picker_SelectedIndexChanged(object sender, EventArgs e)
    {
        Element page = Parent;
        while (page != null && page is not Views.OutagesPage)
        {
            page = page.Parent;
        }
        (page as Views.OutagesPage)?.PSPSPicker_SelectedIndexChanged();
    }
}
