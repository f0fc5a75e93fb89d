/*
 * Shows a page that gets its view model from App.Locator, uses it as the binding context, and
 * mirrors the view model's CanHideBackButton into its own bindable property. When that value turns
 * true, the navigation back button is removed and hardware back presses are swallowed. The entry's
 * text behavior is attached only after the view model's appearing work finishes, and is removed
 * when the page disappears.
 */
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class StartServiceCreatePersonalIdentifierPage : BaseContentPage
{
    private readonly StartServiceCreatePersonalIdentifierViewModel startServiceCreatePersonalIdentifierViewModel;
    /// <summary>
    /// Defaults to false. The change callback acts only on true, so setting it back to false later
    /// does not restore the back button.
    /// </summary>
    public static readonly BindableProperty CanHideOrDisableBackButtonProperty = BindableProperty.Create(
        nameof(CanHideOrDisableBackButton),
        typeof(bool),
        typeof(StartServiceCreatePersonalIdentifierPage),
        false,
        BindingMode.Default,
        propertyChanged: OnBackButtonVisibilityUpdate);
    public bool CanHideOrDisableBackButton
    {
        get => (bool)GetValue(CanHideOrDisableBackButtonProperty);
        set => SetValue(CanHideOrDisableBackButtonProperty, value);
    }
    public StartServiceCreatePersonalIdentifierPage()
    {
        InitializeComponent();
        CurrentNavIcon = Enums.NavigationBarIconType.MyAccount;
        startServiceCreatePersonalIdentifierViewModel = App.Locator.StartServiceCreatePersonalIdentifierViewModel;
		BindingContext = startServiceCreatePersonalIdentifierViewModel;
        // The binding path resolves against the BindingContext set just above, so that assignment
        // must come first.
        SetBinding(CanHideOrDisableBackButtonProperty, new Microsoft.Maui.Controls.Binding("CanHideBackButton"));
    }
    private static void OnBackButtonVisibilityUpdate(BindableObject bindable, object oldValue, object newValue)
    {
        try
        {
            if ((bool)newValue)
            {
                if (bindable is StartServiceCreatePersonalIdentifierPage startServiceInstallationPinConfirmationPage)
                {
                    NavigationPage.SetHasBackButton(startServiceInstallationPinConfirmationPage, false);
                }
            }
        }
        catch (Exception exc)
        {
            // Errors are logged, not rethrown, because an exception in a property-changed callback
            // would otherwise escape into the binding system.
            App.Telemetry.Error(exc, typeof(StartServiceCreatePersonalIdentifierPage), nameof(OnBackButtonVisibilityUpdate));
        }
    }
    protected async override void OnAppearing()
    {
        base.OnAppearing();
        await startServiceCreatePersonalIdentifierViewModel.OnAppearingAsync();
        // Guards against adding the same behavior twice if OnAppearing runs again without an
        // OnDisappearing in between.
        if (entPersonalIdentifier.Behaviors.Count == 0)
        {
            entPersonalIdentifier.Behaviors.Add(entPersonalIdentifierTextChanged);
        }
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        entPersonalIdentifier.Behaviors.Clear();
    }
    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the press as handled, so the page stays open.
        if (CanHideOrDisableBackButton) { return true; }
        return base.OnBackButtonPressed();
    }
}
