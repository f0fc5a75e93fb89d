/*
 * Resource dictionary that fills itself from its paired XAML when constructed.
 */
namespace DALSALIN.MAUI.Theme;
public partial class LightTheme : Microsoft.Maui.Controls.ResourceDictionary
{
	public LightTheme()
	{
		// Without this call the dictionary stays empty.
		InitializeComponent();
	}
}
