/*
 * Builds the outage report page. It takes its view model from the argument or, failing that, from
 * the app's service container, and throws if neither supplies one. It then lays a transparent tap
 * layer over each of the three phone entries, so that a single tap runs the view model's
 * refresh-report command. Each time the page appears it checks a flag, so the Settings toolbar
 * item is added only once.
 */
#region Using Directives
using DALSALIN.MAUI.Core.Commands;
using DALSALIN.MAUI.ViewModels.Foundation;
using DALSALIN.MAUI.ViewModels.Outage;
#endregion

namespace DALSALIN.MAUI.Views;

public partial class ReportOutagePage : BaseContentPage
{
    /// <summary>
    /// Kept per page instance, so the toolbar item is not added again when the page reappears.
    /// </summary>
    private bool _commonToolBarItemAdded;

    /// <summary>
    /// Passes null, so the view model always comes from the service container.
    /// </summary>
    public ReportOutagePage() : this(viewModel: null!)
    {
    }

    public ReportOutagePage(ReportOutageViewModel? viewModel)
    {
        ViewModel = viewModel ?? App.Host?.Services.GetService(typeof(ReportOutageViewModel)) as ReportOutageViewModel
                   ?? throw new Exception("ReportOutageViewModel not found. Is it registered in MauiProgram?");

        InitializeComponent();

        AttachTelephoneTapRefresh(entry: PAPhoneEntry);
        AttachTelephoneTapRefresh(entry: MipsPhoneEntry);
        AttachTelephoneTapRefresh(entry: EmergencyPhoneEntry);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // This runs on every appearance, so the Settings item is added only on the first one.
        if (!_commonToolBarItemAdded)
        {
            AddCommonToolBarItem();
            _commonToolBarItemAdded = true;
        }
    }

    private void AttachTelephoneTapRefresh(Entry entry)
    {
        if (ViewModel is null)
            return;

        // The entry's direct parent must be a Grid, or this cast throws.
        Grid parent = (Grid)entry.Parent;

        // With no row or column set, the layer sits in row 0, column 0.
        Grid tapLayer = new Grid
        {
            BackgroundColor = Colors.Transparent,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            InputTransparent = false
        };

        tapLayer.GestureRecognizers.Add(item: new TapGestureRecognizer
        {
            NumberOfTapsRequired = 1,
            Command = ViewModel.RefreshReportCommand
        });

        // Added last, it is drawn above the entry and catches its taps, because InputTransparent
        // is false.
        parent.Children.Add(tapLayer);
    }

    private void AddCommonToolBarItem()
    {
        ToolbarItem settingsToolbarItem = new ToolbarItem();
        settingsToolbarItem.Command = new AnalyticsCommand(async _ => await GenericNavigation.GoToSettings());
        settingsToolbarItem.Text = "Settings";
        settingsToolbarItem.IconImageSource = "gearUnMasked";
        ToolbarItems.Add(item: settingsToolbarItem);
    }
}
