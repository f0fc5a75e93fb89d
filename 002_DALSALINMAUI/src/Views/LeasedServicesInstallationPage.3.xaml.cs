namespace DALSALIN.MAUI.Views;

public partial class LeasedServicesInstallationPage : BaseContentPage
{
}
