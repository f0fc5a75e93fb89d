/*
 * Code-behind for the greeting page that wires the header back tap and the services button to page
 * handlers and ignores the hardware back button.
 */
using DALSALIN.MAUI.Behaviors;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI;

public partial class EmailVerificationGreetingPage : ContentPageExtended
{
    public EmailVerificationGreetingPage()
    {
        InitializeComponent();
        this.userControl.AppHeader.SendBackButtonTapped += AppHeader_SendBackButtonTapped;
        
        userControl.ServiceDetailsButton.Clicked += ShowServicesPage;
    }

    /// <summary>
    /// Returning true consumes the hardware back press, so it never leaves this page.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        return true;
    }
}
