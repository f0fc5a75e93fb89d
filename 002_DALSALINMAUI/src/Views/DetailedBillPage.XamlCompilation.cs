using Microsoft.Maui.Controls.Xaml;

namespace DALSALIN.MAUI.Views;

[XamlCompilation (XamlCompilationOptions.Compile)]
public partial class DetailedBillPage : BaseContentPage
{
}
