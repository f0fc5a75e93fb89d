/*
 * Code-behind for a notification preferences page: it binds its switches two-way to a shared
 * NotificationsViewModel and handles the accept and decline buttons of a terms-and-conditions
 * popup. The constructor takes the view model from App.Locator, gives it a popup-focus callback
 * and makes it the BindingContext. Each appearance re-subscribes the popup handlers, rebuilds the
 * switch bindings, runs the view model's appearing and load steps, and hides sections whose
 * feature toggles are off. Disappearing undoes the subscriptions and bindings. Accepting enables
 * the matching DND switch and sends an update through UpdatePreferencesAsync, while declining
 * turns the pending toggle back off.
 */
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Storage;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.FeatureToggle;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.ViewModels;
using Font = Microsoft.Maui.Font;

namespace DALSALIN.MAUI.Views
{
	public partial class NotificationsPage : BaseContentPage
	{
		#region Members

		/// <summary>
		/// Shared view model from App.Locator; the popup handlers read and change its state
		/// directly rather than going through commands.
		/// </summary>
		private readonly NotificationsViewModel notificationsViewModel;

		#endregion

		#region Constructor

		public NotificationsPage()
		{
			InitializeComponent();

			CurrentNavIcon = NavigationBarIconType.MyAccount;
			notificationsViewModel = App.Locator.NotificationsViewModel;
			// Lets the view model ask the page to move accessibility focus onto whichever popup is
			// showing.
			notificationsViewModel.SetPopupSemanticFocus = SetPopupSemanticFocus;
			BindingContext = notificationsViewModel;
		}
		#endregion

		#region Overridden Methods

		protected override async void OnAppearing()
		{
			// A hyperlink click in the popup makes the page disappear and reappear; the flag is
			// reset and the early return skips base.OnAppearing, handler wiring, rebinding and
			// reloading, so the open popup and its pending choice stay as they were.
			if (termsAndConditionsPopupOverlay.IsHyperLinkClicked)
			{
				termsAndConditionsPopupOverlay.IsHyperLinkClicked = false;
				return;
			}
			base.OnAppearing();

			// Unsubscribing before subscribing keeps each handler attached once, even though
			// OnDisappearing can return early and leave the old subscriptions in place.
			termsAndConditionsPopupOverlay.PostiveButtonEventHandler -= TermsAndConditionsPostiveButtonHandler;
			termsAndConditionsPopupOverlay.NegativeButtonEventHandler -= TermsAndConditionsNegativeButtonHandler;
			termsAndConditionsPopupOverlay.PostiveButtonEventHandler += TermsAndConditionsPostiveButtonHandler;
			termsAndConditionsPopupOverlay.NegativeButtonEventHandler += TermsAndConditionsNegativeButtonHandler;
			// Bindings are removed and then recreated, so the page never holds two bindings on the
			// same switch property.
			RemoveCustomeBindings();
			AddCustomeBindings();
			await notificationsViewModel.OnAppearingAsync();

			// These checks only hide the sections; nothing here makes them visible again if a
			// feature is enabled later.
			if (!Features.UsageAlerts.Enabled)
			{
				grdBillingAlertPrefs.IsVisible = false;
				boxBillingAlertSeparator.IsVisible = false;
			}

			if (!Features.BillDueReminderNotification.Enabled)
			{
				gridBillDueRedminderPreferences.IsVisible = false;
				boxBillDueRedminderPreferencesSeparator.IsVisible = false;
			}

			await notificationsViewModel.OnLoadInitializerAsync(false);
		}

		protected override void OnDisappearing()
		{
			// This mirrors OnAppearing: leaving through the popup's hyperlink keeps the handlers
			// and bindings in place for the return.
			if (termsAndConditionsPopupOverlay.IsHyperLinkClicked)
			{
				return;
			}

			base.OnDisappearing();

			termsAndConditionsPopupOverlay.PostiveButtonEventHandler -= TermsAndConditionsPostiveButtonHandler;
			termsAndConditionsPopupOverlay.NegativeButtonEventHandler -= TermsAndConditionsNegativeButtonHandler;

			RemoveCustomeBindings();
			notificationsViewModel.OnDisappearingAsync();
		}

		#endregion

		#region Binding
		/// <summary>
		/// AddCustomeBindings
		/// </summary>
		private void AddCustomeBindings()
		{
			// The DND switches also bind IsEnabled, so they can only be used while the view
			// model's matching Dnd-enabled flag is true; the popup handlers below set that flag.
			swUnEmail.SetBinding(Switch.IsToggledProperty, new Binding("IsUnEmailToggled", BindingMode.TwoWay));
			swUnSms.SetBinding(Switch.IsToggledProperty, new Binding("IsUnSmsToggled", BindingMode.TwoWay));
			swUnCall.SetBinding(Switch.IsToggledProperty, new Binding("IsUnCallToggled", BindingMode.TwoWay));
			swUnPush.SetBinding(Switch.IsToggledProperty, new Binding("IsUnPushToggled", BindingMode.TwoWay));
			swUnDnd.SetBinding(Switch.IsToggledProperty, new Binding("IsUnDndToggled", BindingMode.TwoWay));
			swUnDnd.SetBinding(IsEnabledProperty, new Binding("IsUnDndEnabled", BindingMode.TwoWay));
			swAccSms.SetBinding(Switch.IsToggledProperty, new Binding("IsAccSmsToggled", BindingMode.TwoWay));
			swAccPush.SetBinding(Switch.IsToggledProperty, new Binding("IsAccPushToggled", BindingMode.TwoWay));
			swAccDnd.SetBinding(Switch.IsToggledProperty, new Binding("IsAccDndToggled", BindingMode.TwoWay));
			swAccDnd.SetBinding(IsEnabledProperty, new Binding("IsAccDndEnabled", BindingMode.TwoWay));
			swPromoEmail.SetBinding(Switch.IsToggledProperty, new Binding("IsPromoEmailToggled", BindingMode.TwoWay));

			swBillingAlertEmail.SetBinding(Switch.IsToggledProperty, new Binding("IsUsgEmailToggled", BindingMode.TwoWay));
			swBillingAlertSms.SetBinding(Switch.IsToggledProperty, new Binding("IsUsgSmsToggled", BindingMode.TwoWay));
			swBillingAlertDnd.SetBinding(Switch.IsToggledProperty, new Binding("IsUsgDndToggled", BindingMode.TwoWay));
			swBillingAlertDnd.SetBinding(IsEnabledProperty, new Binding("IsUsgDndEnabled", BindingMode.TwoWay));

			swBdrnEmail.SetBinding(Switch.IsToggledProperty, new Binding("IsBdrnEmailToggled", BindingMode.TwoWay));
			swBdrnSms.SetBinding(Switch.IsToggledProperty, new Binding("IsBdrnSmsToggled", BindingMode.TwoWay));
			swBdrnDnd.SetBinding(Switch.IsToggledProperty, new Binding("IsBdrnDndToggled", BindingMode.TwoWay));
			swBdrnDnd.SetBinding(IsEnabledProperty, new Binding("IsBdrnDndEnabled", BindingMode.TwoWay));
		}
		/// <summary>
		/// RemoveCustomeBindings
		/// </summary>
		private void RemoveCustomeBindings()
		{
			// If any RemoveBinding throws, the error goes to telemetry and the removals after it
			// in the block are skipped.
			try
			{
				swUnSms.RemoveBinding(Switch.IsToggledProperty);
				swAccSms.RemoveBinding(Switch.IsToggledProperty);
				swBillingAlertSms.RemoveBinding(Switch.IsToggledProperty);

				swUnEmail.RemoveBinding(Switch.IsToggledProperty);
				swUnCall.RemoveBinding(Switch.IsToggledProperty);
				swUnDnd.RemoveBinding(Switch.IsToggledProperty);
				swUnSms.RemoveBinding(Switch.IsToggledProperty);
				swUnPush.RemoveBinding(Switch.IsToggledProperty);
				swUnDnd.RemoveBinding(IsEnabledProperty);
				swAccPush.RemoveBinding(Switch.IsToggledProperty);
				swAccDnd.RemoveBinding(Switch.IsToggledProperty);
				swAccDnd.RemoveBinding(IsEnabledProperty);
				swAccSms.RemoveBinding(Switch.IsToggledProperty);
				swPromoEmail.RemoveBinding(Switch.IsToggledProperty);

				swBillingAlertEmail.RemoveBinding(Switch.IsToggledProperty);
				swBillingAlertDnd.RemoveBinding(Switch.IsToggledProperty);
				swBillingAlertDnd.RemoveBinding(IsEnabledProperty);
				swBillingAlertSms.RemoveBinding(Switch.IsToggledProperty);

				swBdrnEmail.RemoveBinding(Switch.IsToggledProperty);
				swBdrnSms.RemoveBinding(Switch.IsToggledProperty);
				swBdrnDnd.RemoveBinding(Switch.IsToggledProperty);
				swBdrnDnd.RemoveBinding(IsEnabledProperty);
			}
			catch (Exception ex)
			{
				App.Telemetry.Error(ex, GetType(), nameof(RemoveCustomeBindings));
			}
		}
		#endregion

		#region Events

		/// <summary>
		/// Accepting the terms, keyed by CurrentPreferenceType. The channel defaults to "SMS". For
		/// an outage preference whose terms were NotificationCallMe, it becomes "CALLME". A type
		/// not listed enables no DND switch but still sends an update with "SMS".
		/// </summary>
		private async void TermsAndConditionsPostiveButtonHandler(object sender, EventArgs args)
		{
			string communication = "SMS";

			notificationsViewModel.CanShowTermsAndConditions = false;
			switch (notificationsViewModel.CurrentPreferenceType)
			{
				case "USGALT":
					notificationsViewModel.IsUsgDndEnabled = true;
					notificationsViewModel.ThresholdAmount.Validate();
					// A null IsValid counts as invalid. For USGALT with an invalid threshold, the
					// handler switches to amount editing and returns without sending anything.
					if (!notificationsViewModel.ThresholdAmount.IsValid.HasValue || !notificationsViewModel.ThresholdAmount.IsValid.Value)
					{
						notificationsViewModel.IsEditingAmount = true;
						OnPropertyChanged(nameof(notificationsViewModel.IsEditingAmount));
						return;
					}
					break;
				case "UOUTAGE":
					notificationsViewModel.IsUnDndEnabled = true;
					if (notificationsViewModel.WhichTermsAndConditions == TermsAndConditionsType.NotificationCallMe)
						communication = "CALLME";
					break;
				case "ACCTSERV":
					notificationsViewModel.IsAccDndEnabled = true;
					break;
				case "BILLING":
					notificationsViewModel.IsBdrnDndEnabled = true;
					break;
			}

			// The update count is set to 1 before the update call, which is the only service
			// update this handler makes.
			notificationsViewModel.PreferenceUpdateCount = 1;

			await notificationsViewModel.UpdatePreferencesAsync(true, communication, notificationsViewModel.CurrentPreferenceType, false);
		}

		/// <summary>
		/// Declining turns off the toggle that opened the popup and disables the matching DND
		/// switch.
		/// </summary>
		private void TermsAndConditionsNegativeButtonHandler(object sender, EventArgs args)
		{
			notificationsViewModel.CanShowTermsAndConditions = false;
			// The skip flag is true only while these resets run, so the view model can tell that
			// the toggles are being reverted here.
			notificationsViewModel.ShouldSkipUpdatingToService = true;

			switch (notificationsViewModel.CurrentPreferenceType)
			{
				case "USGALT":
					notificationsViewModel.IsUsgSmsToggled = false;
					notificationsViewModel.IsUsgDndEnabled = false;
					break;
				case "UOUTAGE":
					// For outages, NotificationSMS terms turn off the SMS toggle; any other terms
					// type turns off the call toggle.
					if (notificationsViewModel.WhichTermsAndConditions == TermsAndConditionsType.NotificationSMS)
						notificationsViewModel.IsUnSmsToggled = false;
					else
						notificationsViewModel.IsUnCallToggled = false;
					notificationsViewModel.IsUnDndEnabled = false;
					break;
				case "ACCTSERV":
					notificationsViewModel.IsAccSmsToggled = false;
					notificationsViewModel.IsAccDndEnabled = false;
					break;
				case "BILLING":
					notificationsViewModel.IsBdrnSmsToggled = false;
					notificationsViewModel.IsBdrnDndEnabled = false;
					break;
			}
			notificationsViewModel.ShouldSkipUpdatingToService = false;
			// The pending type is cleared so a later popup action can't apply to this preference.
			notificationsViewModel.CurrentPreferenceType = string.Empty;
		}

		/// <summary>
		/// Checks in priority order (confirmation, apply-all, then terms) and focuses only the
		/// first visible popup; if none is visible, it does nothing.
		/// </summary>
		private void SetPopupSemanticFocus()
		{
			if (notificationsViewModel.IsConfirmationPopUpVisible)
				confirmationPopupLbl.SetSemanticFocus();
			else if (notificationsViewModel.IsApplyAllPopUpVisible)
				applyAllAccountsPopupLbl.SetSemanticFocus();
			else if (notificationsViewModel.CanShowTermsAndConditions)
				termsAndConditionsPopupOverlay.SetSemanticFocus();
		}
		#endregion
	}
}
