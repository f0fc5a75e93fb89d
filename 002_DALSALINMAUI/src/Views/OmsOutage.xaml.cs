/*
 * Code-behind for the outage page: it marks the outage icon as current, binds the page to the view
 * model from App.Locator, and dials customer service through a tel: link when tapped.
 */
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class OmsOutage : BaseContentPage
{
	OmsOutageViewModel omsOutageViewModel;
	private const string DALSALIN_CUSTOMER_SERVICE_CALL = "tel:1-800-555-0100";

	public OmsOutage()
	{
		InitializeComponent();
		CurrentNavIcon = Enums.NavigationBarIconType.Outage;
		omsOutageViewModel = App.Locator.OmsOutageViewModel;
		BindingContext = omsOutageViewModel;
    }

	private async void OmsCustomerServiceTollNumber_Tapped(object sender, TappedEventArgs e)
	{
		await App.Locator.Helper.OpenUrlAsync(DALSALIN_CUSTOMER_SERVICE_CALL);
	}

	/// <summary>
	/// Does the same as the handler above, so both tappable elements dial one number.
	/// </summary>
	private async void OmsCustomerServiceTollNumber1_Tapped(object sender, TappedEventArgs e)
	{
        await App.Locator.Helper.OpenUrlAsync(DALSALIN_CUSTOMER_SERVICE_CALL);
    }
}
