using DALSALIN.MAUI;

namespace DALSALIN.MAUI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferServiceConfirmationPage : BaseContentPage
    {
    }
}
