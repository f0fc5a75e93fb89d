using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Views;

[XamlFilePath("Views\\StartService\\StartServiceAccountAdditionsPage.xaml")]
public partial class StartServiceAccountAdditionsPage : BaseContentPage
{
}
