/*
 * Runs the mailing-address page of the start-service flow and binds it to the
 * StartServiceMailingAddressViewModel from App.Locator. The constructor marks the address fields
 * valid and sets the view model's opening flags. OnAppearing and OnDisappearing add and remove a
 * state-picker behavior and the zip-code keyboard handler as a pair. Tapping an address cell calls
 * PerformUIUpdates, which highlights the tapped cell, restores the one highlighted before and
 * stores that cell's address as the selected one.
 */
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class StartServiceMailingAddressPage : BaseContentPage
{
    /// <summary>
    /// Holds the last highlighted address cell and stays null until the first tap; PerformUIUpdates
    /// uses it to undo that cell's highlight.
    /// </summary>
    private StackLayout? previousCell;
    private StartServiceMailingAddressViewModel startServiceMailingAddressViewModel;
    public StartServiceMailingAddressPage(bool isStopFlow = false)
    {
		// Any exception from this setup is discarded, so the view model setup below still runs.
		try
		{
            InitializeComponent();
            CurrentNavIcon = Enums.NavigationBarIconType.MyAccount;
            // Starts with the default-keyboard zip entry visible; ChangeKeyboardForZipCode later
            // swaps which of the two entries is shown.
            EntZipCodeMailingAddressDefault.IsVisible = true;
            entZipCodeMailingAddress.IsVisible = false;
        }
        catch(Exception exp)
        {
            _ = exp.Message;
        }
        // Marks every address field valid before binding.
        App.Locator.StartServiceMailingAddressViewModel.City.IsValid = true;
        App.Locator.StartServiceMailingAddressViewModel.ZipCode.IsValid = true;
        App.Locator.StartServiceMailingAddressViewModel.Line1.IsValid = true;
        App.Locator.StartServiceMailingAddressViewModel.Line2.IsValid = true;
        App.Locator.StartServiceMailingAddressViewModel.CountrySelectedItem.IsValid = true;
        App.Locator.StartServiceMailingAddressViewModel.StateSelectedItem.IsValid = true;
        startServiceMailingAddressViewModel = App.Locator.StartServiceMailingAddressViewModel;
        startServiceMailingAddressViewModel.IsMoveFlowPopupForAllAccountsOptedDisplayed = false;
        startServiceMailingAddressViewModel.IsScreenLoading = true;
        // Set to false initially for New customer, Move and Move New account
        if (StopServiceManager.StopServiceManagerInstance.Workflow == WorkflowType.Move && StopServiceManager.StopServiceManagerInstance.IsStopSuccessful && !StartServiceManager.Instance.IsInEditMode)
        {
            startServiceMailingAddressViewModel.IsValidatedMailingAddressVisible = false;
        }

        // Outside edit mode the validated-address list starts hidden; in edit mode the flag keeps
        // whatever value the view model already has.
        if (!StartServiceManager.Instance.IsInEditMode)
        {
            startServiceMailingAddressViewModel.IsValidatedMailingAddressVisible = false;
        }
        BindingContext = startServiceMailingAddressViewModel;
        startServiceMailingAddressViewModel.IsStopFlow = isStopFlow;
        // Stays hidden until an address cell is tapped; PerformUIUpdates then shows it.
        startServiceMailingAddressViewModel.IsSelectButtonVisible = false;

    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        startServiceMailingAddressViewModel.IsScreenLoading = false;

        // The count check adds the behavior once per appearance; OnDisappearing clears it, so the
        // next appearance adds it again.
        if (mailingStateOutageAndroid.Behaviors.Count == 0)
        {
            mailingStateOutageAndroid.Behaviors.Add(pickSelectedStateBehvaiorandroid);
        }
        // This is paired with the unsubscribe in OnDisappearing, so appearing again does not
        // attach a second handler.
        startServiceMailingAddressViewModel.ZipCodeKeyboardChangeEventHandler += ChangeKeyboardForZipCode;
        startServiceMailingAddressViewModel.IsApplicationResumed();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        mailingStateOutageAndroid.Behaviors.Clear();
        startServiceMailingAddressViewModel.ZipCodeKeyboardChangeEventHandler -= ChangeKeyboardForZipCode;
    }
    private void ValidatedAddressSelected(object? sender, EventArgs e)
    {
        // The save-for-later button is shown only on the validated-address path.
        startServiceMailingAddressViewModel.IsSaveForLaterButtonVisible = true;
        PerformUIUpdates(sender);
    }

    private async void NonValidatedAddressSelected(object? sender, EventArgs e)
    {
        PerformUIUpdates(sender);

        // The selection is applied first, and then the user is warned that mail to the unverified
        // address may not arrive.
        await ((ExtendedViewModelBase)startServiceMailingAddressViewModel).ShowAlertDialog("The address entered cannot be verified by USPS. Mail from DALSALIN may not be delivered as expected.", "Please Note");
    }

    private void PerformUIUpdates(object? eventRaiser)
    {
        try
        {
            // Restores the earlier cell: transparent background, normal weight, and the text color
            // for the current theme.
            if (previousCell != null)
            {
                previousCell.BackgroundColor = Colors.Transparent;

                if (previousCell.Children.FirstOrDefault(q => q.GetType() == typeof(Label)) is Label label)
                {
                    label.FontAttributes = FontAttributes.None;
                    label.TextColor = Application.Current.RequestedTheme == AppTheme.Dark ? (Color)Resources["HeadlineUnSelectedDarkTextColor"] : (Color)Resources["DefaultTextColor"];
                }
            }

            // Expects the sender to be the tapped StackLayout; its first Label child gets the
            // highlight.
            StackLayout? cell = eventRaiser as StackLayout;
            Label? label_currentCell = ((cell.Children) as IEnumerable<Microsoft.Maui.IView>).FirstOrDefault(q => q.GetType() == typeof(Label)) as Label;
            // Colors for the selected state come from page resources, chosen by theme.
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                cell.BackgroundColor = (Color)Resources["AddressSelectedDarkBackgroundColor"];

                if (label_currentCell != null)
                {
                    label_currentCell.FontAttributes = Microsoft.Maui.Controls.FontAttributes.Bold;
                    label_currentCell.TextColor = (Color)Resources["HeadlineSelectedDarkTextColor"];
                }
            }
            else
            {
                cell.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];

                if (label_currentCell != null)
                {
                    label_currentCell.FontAttributes = Microsoft.Maui.Controls.FontAttributes.Bold;
                    label_currentCell.TextColor = (Color)Resources["AddressSelecctedTextColor"];
                }
            }

            previousCell = cell;
            startServiceMailingAddressViewModel.IsSelectButtonVisible = true;

            // The address is the binding context of the cell's parent, the data item behind the
            // tapped row.
            var model = cell.Parent.BindingContext as FormattedMailingAddress;
            startServiceMailingAddressViewModel.SelectedAddress = model;
        }
        catch (Exception exp)
        {
            // Any exception during selection is logged through App.Telemetry and is not rethrown.
            App.Telemetry.Error(exp, GetType(), nameof(PerformUIUpdates));
        }
    }

    private void ChangeKeyboardForZipCode(object sender, string e)
    {
        // Only the exact string "Numeric" switches to the numeric entry; any other value shows the
        // default entry.
        if (e.Equals("Numeric"))
        {
            entZipCodeMailingAddress.Keyboard = Keyboard.Numeric;
            EntZipCodeMailingAddressDefault.IsVisible = false;
            entZipCodeMailingAddress.IsVisible = true;
        }
        else
        {
            entZipCodeMailingAddress.Keyboard = Keyboard.Default;
            EntZipCodeMailingAddressDefault.IsVisible = true;
            entZipCodeMailingAddress.IsVisible = false;
        }
    }
}
