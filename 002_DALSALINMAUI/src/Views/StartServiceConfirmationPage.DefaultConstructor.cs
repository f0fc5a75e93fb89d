namespace DALSALIN.MAUI.Views;

/// <summary>
/// Start service confirmation page
/// </summary>
public partial class StartServiceConfirmationPage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StartServiceConfirmationPage"/> class.
    /// </summary>
    public StartServiceConfirmationPage() => this.InitializeComponent();
}
