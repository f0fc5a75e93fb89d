/*
 * Runs the page where a payment arrangement is set up, bound to a view model taken from
 * App.Locator. The ArrangementModel constructor seeds that model's installment eligibility, builds
 * a balance view model from the statement, installs a row template built in code and adds
 * dark-theme icon tinting. Each installment row binds a hidden date picker two-way to
 * SelectedDate, and the picker losing focus asks the view model to recompute due dates from that
 * row's position. Appearing and disappearing are passed on to the view model's async hooks.
 */
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Services;

namespace DALSALIN.MAUI.Views;

public partial class CreatePaymentArrangementPage : BaseContentPage
{
	/// <summary>
	/// The one view model that the bindings, the picker handler and the lifecycle overrides all
	/// share.
	/// </summary>
	private readonly ViewModels.CreatePaymentArrangementViewModel createPaymentArrangementViewModel;

	public CreatePaymentArrangementPage()
	{
		InitializeComponent();
        CurrentNavIcon = Enums.NavigationBarIconType.MyBill;
        createPaymentArrangementViewModel = App.Locator.CreatePaymentArrangementViewModel;
        BindingContext = createPaymentArrangementViewModel;
    }

    /// <summary>
    /// Reached from the bill with its ArrangementModel: its eligibility is the first schedule, its
    /// statement the balance view shows.
    /// </summary>
    public CreatePaymentArrangementPage(Models.ArrangementModel arrangementModel) : this()
    {
        createPaymentArrangementViewModel.InstallmentEligibility = arrangementModel.InstallmentEligibility;
        // The balance view gets its own view model built from the statement, with the make-payment
        // button turned on.
        createPaymentArrangementViewModel.PAAccountBalanceViewModel = new ViewModels.PAAccountBalanceViewModel(App.Locator.NavigationService)
        {
            CanMakePaymentButtonVisible = true,
            DueAmount = arrangementModel.StatementDetails.statementAmount,
            DueDate = Convert.ToString(arrangementModel.StatementDetails.statementDueDate),
            MissedBillAlert = Resx.AppResources.DueAmountPaymentMissingWarning,
        };
        // The balance view's own BindingContext makes its bindings resolve against the statement
        // model instead of the page's view model.
        PAAccountBalanceView.BindingContext = createPaymentArrangementViewModel.PAAccountBalanceViewModel;
        // Only this constructor assigns the installment row template, so it sits after the view
        // models it relies on are set.
        BindableLayout.SetItemTemplate(installmentsLayout, CreateInstallmentItemTemplate());
        // The theme is checked once, at construction, so a theme change afterwards does not add or
        // remove the tint.
        UpdateTintColorBehavior();
    }

    /// <summary>
    /// A date chosen in an installment row recomputes the date ranges of the installments.
    /// </summary>
    void picDateSelection_Unfocused(object sender, FocusEventArgs e)
    {
        // Each templated row inherits its installment as BindingContext, which is how the handler
        // finds the changed row; any other sender is ignored.
        if ((sender as BindableObject)?.BindingContext is Models.PaymentArrangementDetails installment)
        {
            // The row's position in PaymentInstallments tells the view model where to start: a
            // change in the third row passes index 2, and an installment missing from the list
            // passes -1.
            createPaymentArrangementViewModel.RecalculateDueDates(installment.SelectedDate, createPaymentArrangementViewModel.PaymentInstallments.IndexOf(installment));
        }
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // The base call runs first; the page does not wait for the view model's work to finish,
        // since async void returns at the first await.
        await createPaymentArrangementViewModel.OnAppearingAsync();
    }

    protected override async void OnDisappearing()
    {
        base.OnDisappearing();
        await createPaymentArrangementViewModel.OnDisappearingAsync();
    }

    public void UpdateTintColorBehavior()
    {
        if (Application.Current?.RequestedTheme == AppTheme.Dark)
        {
            // In the light theme the payment icon keeps its own colours; in the dark theme it is
            // tinted from an application resource.
            Images_IconsRef_ImagePayment_AutoId.Behaviors.Add(new IconTintColorBehavior
            {
                TintColor = (Color)Application.Current.Resources["MyIconsCalendarIconManagePaymentArrangementBackground"]
            });
        }
    }

    internal DataTemplate CreateInstallmentItemTemplate()
    {
        // The factory runs once for each installment, so every row gets fresh controls and its own
        // Unfocused subscription.
        return new DataTemplate(() =>
        {
            // Column 0 stretches and column 1 fits the amount; the three rows hold the heading,
            // then the date and amount, then the separator.
            var grid = new Grid
            {
                HeightRequest = 90,
                Padding = new Thickness(0, 0, 0, 0)
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var headingLabel = new Label
            {
                AutomationId = "ListPayment_AutoId",
                Style = FindStaticResource("PaymentArrangementListViewLabelStyle") as Style,
                HorizontalOptions = LayoutOptions.Fill
            };
            headingLabel.SetBinding(Label.TextProperty, "heading");
            Grid.SetRow(headingLabel, 0);
            Grid.SetColumn(headingLabel, 0);
            Grid.SetColumnSpan(headingLabel, 2);
            grid.Children.Add(headingLabel);

            // The picker starts hidden and shares row 1, column 0 with the icon and the date
            // label, so the label shows the date unless the picker is made visible.
            var picDateSelection = new CustomPickerWithBottomBorder
            {
                IsVisible = false,
                AutomationId = "PickerPayment_AutoId",
                StyleId = "picDateSelection",
                Style = FindStaticResource("PaymentArrangementListViewPickerStyle") as Style,
                HeightRequest = 48
            };
            Grid.SetRow(picDateSelection, 1);
            Grid.SetColumn(picDateSelection, 0);
            picDateSelection.SetBinding(Picker.ItemsSourceProperty, "Date");
            picDateSelection.Unfocused += picDateSelection_Unfocused;
            AutomationProperties.SetIsInAccessibleTree(picDateSelection, true);
            SemanticProperties.SetDescription(picDateSelection, "Date Picker");
            SemanticProperties.SetHint(picDateSelection, "Double tap to activate picker");
            // The two-way binding writes the chosen date into the installment's SelectedDate,
            // which the Unfocused handler then reads.
            picDateSelection.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedDate", BindingMode.TwoWay));
            grid.Children.Add(picDateSelection);

            var paymentImage = new Image
            {
                AutomationId = "ImagePayment_AutoId",
                IsVisible = false,
                HorizontalOptions = LayoutOptions.End,
                Style = FindStaticResource("ContactUsDropDownIconStyle") as Style
            };
            Grid.SetRow(paymentImage, 1);
            Grid.SetColumn(paymentImage, 0);
            // Only iOS and Android get a margin here; other platforms keep the default.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                paymentImage.Margin = new Thickness(5, 0, 13, 7);
            }
            else if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                paymentImage.Margin = new Thickness(5, -20, 13, 0);
            }
            var tintBehavior = new IconTintColorBehavior();
            // The tint follows the BackgroundColor of the page element named IconsRef, so each
            // row's icon matches that element's colour.
            tintBehavior.SetBinding(IconTintColorBehavior.TintColorProperty, new Binding("BackgroundColor", source: FindByName("IconsRef")));
            paymentImage.Behaviors.Add(tintBehavior);
            grid.Children.Add(paymentImage);

            var lblInstallmentDate = new Label
            {
                AutomationId = "InstallmentDateLabel_AutoId",
                StyleId = "lblInstallmentDate",
                Style = FindStaticResource("PaymentArrangementListViewPickerStyle") as Style,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(lblInstallmentDate, 1);
            Grid.SetColumn(lblInstallmentDate, 0);
            // Binding to the same SelectedDate lets the label reflect whatever the picker chose.
            lblInstallmentDate.SetBinding(Label.TextProperty, "SelectedDate");
            grid.Children.Add(lblInstallmentDate);

            // The amount sits right-aligned in the auto-width column, beside the date.
            var lblInstallmentAmount = new Label
            {
                AutomationId = "PaymentLabel_AutoId",
                StyleId = "lblInstallmentAmount",
                Style = FindStaticResource("PaymentArrangementListViewEntryStyle") as Style,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                HeightRequest = 30
            };
            Grid.SetRow(lblInstallmentAmount, 1);
            Grid.SetColumn(lblInstallmentAmount, 1);
            lblInstallmentAmount.SetBinding(Label.TextProperty, "Amount");
            grid.Children.Add(lblInstallmentAmount);

            var separator = new BoxView
            {
                HeightRequest = 1
            };
            Grid.SetRow(separator, 2);
            Grid.SetColumnSpan(separator, 2);
            // A dynamic resource lets the separator colour update when the resource changes, such
            // as on a theme switch.
            separator.SetDynamicResource(BoxView.ColorProperty, "MyBillBackground");
            grid.Children.Add(separator);

            return grid;
        });
    }

    /// <summary>
    /// Looks in the page's resources first, then the application's; a missing key returns null, and
    /// the callers' "as Style" then leaves the control unstyled.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        return null;
    }
}
