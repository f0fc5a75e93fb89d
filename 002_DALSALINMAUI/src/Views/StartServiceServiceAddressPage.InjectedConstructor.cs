/*
 * Builds the page's controls, then uses the supplied page model as the source for its data
 * bindings.
 */
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class StartServiceServiceAddressPage : BaseContentPage
{
	public StartServiceServiceAddressPage(StartServiceServiceAddressPageModel startServiceServiceAddressPageModel)
	{
		InitializeComponent();
		BindingContext = startServiceServiceAddressPageModel;
	}
}
