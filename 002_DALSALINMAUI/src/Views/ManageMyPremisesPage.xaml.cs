using DALSALIN.MAUI.Behaviors.Attached;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Extensions;

namespace DALSALIN.MAUI.Views;

public partial class ManageMyPremisesPage : BaseContentPage
{
}
