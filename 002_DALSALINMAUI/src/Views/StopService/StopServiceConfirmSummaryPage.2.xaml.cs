using DALSALIN.MAUI.ViewModels.StopService;

namespace DALSALIN.MAUI.Views.StopService;

public partial class StopServiceConfirmSummaryPage : BaseContentPage
{

}
