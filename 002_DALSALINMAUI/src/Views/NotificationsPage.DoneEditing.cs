/*
 * Handles the finish-editing tap for one notification preference category. It turns on that
 * category's do-not-disturb flag and picks the delivery medium. For usage alerts, it stops early
 * if the threshold amount fails validation. Otherwise it records one pending update and sends the
 * preference change through the view model.
 */
namespace DALSALIN.MAUI.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NotificationsPage : BaseContentPage
{
    private async void DoneEditing_Clicked(object sender, EventArgs e)
    {
        BaseApplication.UpdateActivityListener();
        notificationsViewModel.CanShowTermsAndConditions = false;

        // Defaults to the app-wide preference medium; only an outage preference under call-me
        // terms overrides it.
        string medium = App.Pref;
        switch (notificationsViewModel.CurrentPreferenceType)
        {
            case "UOUTAGE":
                {
                    notificationsViewModel.IsUnDndEnabled = true;

                    if (notificationsViewModel.WhichTermsAndConditions == Enums.TermsAndConditionsType.NotificationCallMe)
                    {
                        medium = "CALLME";
                    }
                }
                break;
            case "USGALT":
                {
                    notificationsViewModel.IsUsgDndEnabled = true;

                    notificationsViewModel.ThresholdAmount.Validate();

                    // IsValid is nullable, so a null result blocks saving just like false,
                    // returning the page to amount editing without sending anything.
                    if (notificationsViewModel.ThresholdAmount.IsValid is null || notificationsViewModel.ThresholdAmount.IsValid is false)
                    {
                        notificationsViewModel.IsEditingAmount = true;

                        OnPropertyChanged(nameof(notificationsViewModel.IsEditingAmount));
                        return;
                    }
                }
                break;
            case "ACCTSERV":
                notificationsViewModel.IsAccDndEnabled = true;
                break;
            case "BILLING":
                notificationsViewModel.IsBdrnDndEnabled = true;
                break;
        }

        // Unrecognized preference types match no case and still reach this update with the default
        // medium.
        notificationsViewModel.PreferenceUpdateCount = 1;
        await notificationsViewModel.UpdatePreferencesAsync(true, medium, notificationsViewModel.CurrentPreferenceType, false);
    }
}
