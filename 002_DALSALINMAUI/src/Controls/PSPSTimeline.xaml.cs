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
    /// The page redraws the customer's pin for the account chosen here. The picker shares its
    /// binding with the page's address picker and with the page's load, which lists the addresses
    /// anew and renders the map itself: only a pick among addresses already listed redraws here, so
    /// no second render overlaps the page's.
    /// </summary>
    private void PSPS_Picker_SelectedIndexChanged(object sender, EventArgs e)
    {
        var picker = (Picker)sender;
        if (picker.SelectedIndex < 0)
            return;
        var listed = picker.ItemsSource == addresses;
        addresses = picker.ItemsSource;
        if (!listed)
            return;
        Element page = Parent;
        while (page != null && page is not Views.OutagesPage)
        {
            page = page.Parent;
        }
        (page as Views.OutagesPage)?.PSPSPicker_SelectedIndexChanged();
    }

    System.Collections.IList addresses;
}
