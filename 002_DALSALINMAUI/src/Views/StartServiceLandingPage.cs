/*
 * Builds the start-service landing page in code: a scroll view wraps a root grid holding the main
 * content grid, a dim overlay and a popup frame. Text and commands come from bindings, and the
 * overlay, the popup and the main grid's accessibility exclusion all follow
 * IsExistingAccountVisible.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using INameScope = Microsoft.Maui.Controls.Internals.INameScope;
using NameScope = Microsoft.Maui.Controls.Internals.NameScope;

namespace DALSALIN.MAUI.Views
{
    public partial class StartServiceLandingPage : BaseContentPage
    {
        private Grid startService1;
        private Image onlineAccountImg;
        private Label onlineAccountLbl;
        private Label onlineAccountSubLbl;
        private Grid startService2;
        private Image existingCustomerImg1;
        private Image existingCustomerImg2;
        private Label existingCustomerLbl;
        private Label existingCustomerSubLbl;
        private Grid startService3;
        private Image newServiceImg;
        private Label newServiceLbl;
        private Label newServiceSubLbl;
        private Button btnNext;
        /// <summary>
        /// Sits in row 7 with the same command binding as btnNext, and differs here only in
        /// background and hint.
        /// </summary>
        private Button btnNextGray;
        private Frame isexcistingframe;

        /// <summary>
        /// Styles are looked up when the page is built, so any missing key throws
        /// InvalidOperationException during construction. On platforms other than iOS and Android,
        /// PerPlatform returns default values, such as a button width of 0.
        /// </summary>
        [MemberNotNull("startService1")]
        [MemberNotNull("onlineAccountImg")]
        [MemberNotNull("onlineAccountLbl")]
        [MemberNotNull("onlineAccountSubLbl")]
        [MemberNotNull("startService2")]
        [MemberNotNull("existingCustomerImg1")]
        [MemberNotNull("existingCustomerImg2")]
        [MemberNotNull("existingCustomerLbl")]
        [MemberNotNull("existingCustomerSubLbl")]
        [MemberNotNull("startService3")]
        [MemberNotNull("newServiceImg")]
        [MemberNotNull("newServiceLbl")]
        [MemberNotNull("newServiceSubLbl")]
        [MemberNotNull("btnNext")]
        [MemberNotNull("btnNextGray")]
        [MemberNotNull("isexcistingframe")]
        private void InitializeComponent()
        {
            startService1 = new Grid();
            onlineAccountImg = new Image();
            onlineAccountLbl = new Label();
            onlineAccountSubLbl = new Label();
            startService2 = new Grid();
            existingCustomerImg1 = new Image();
            existingCustomerImg2 = new Image();
            existingCustomerLbl = new Label();
            existingCustomerSubLbl = new Label();
            startService3 = new Grid();
            newServiceImg = new Image();
            newServiceLbl = new Label();
            newServiceSubLbl = new Label();
            btnNext = new Button();
            btnNextGray = new Button();
            isexcistingframe = new Frame();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            void RegisterElementName(string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }

            RegisterElementName("startService1", startService1);
            RegisterElementName("onlineAccountImg", onlineAccountImg);
            RegisterElementName("onlineAccountLbl", onlineAccountLbl);
            RegisterElementName("onlineAccountSubLbl", onlineAccountSubLbl);
            RegisterElementName("startService2", startService2);
            RegisterElementName("existingCustomerImg1", existingCustomerImg1);
            RegisterElementName("existingCustomerImg2", existingCustomerImg2);
            RegisterElementName("existingCustomerLbl", existingCustomerLbl);
            RegisterElementName("existingCustomerSubLbl", existingCustomerSubLbl);
            RegisterElementName("startService3", startService3);
            RegisterElementName("newServiceImg", newServiceImg);
            RegisterElementName("newServiceLbl", newServiceLbl);
            RegisterElementName("newServiceSubLbl", newServiceSubLbl);
            RegisterElementName("btnNext", btnNext);
            RegisterElementName("btnNextGray", btnNextGray);
            RegisterElementName("isexcistingframe", isexcistingframe);

            Resources = new ResourceDictionary
            {
                { "AddressSelectedBackgroundColor", new Color(0.9411765F, 0.96862745F, 0.972549F, 1F) },
                { "SubHeadlineTextColor", new Color(0F, 0.4F, 0.44313726F, 1F) },
                { "SubHeadlineUnselectedTextColor", new Color(0.19215687F, 0.19215687F, 0.19215687F, 1F) },
                { "HeadlineSelectedDarkTextColor", new Color(0.34509805F, 0.7647059F, 0.7058824F, 1F) },
                { "HeadlineUnSelectedDarkTextColor", new Color(1F, 1F, 1F, 1F) },
                { "AddressSelectedDarkBackgroundColor", new Color(0.17254902F, 0.17254902F, 0.18039216F, 1F) },
            };

            this.SetBinding(Page.TitleProperty, new Binding("SitecoreContent.StartSvcLandPageTitle"));

            Style FindStyle(string key)
            {
                if (Resources.TryGetValue(key, out var value)
                    || (Application.Current?.Resources.TryGetValue(key, out value) ?? false))
                    return (Style)value;
                throw new InvalidOperationException($"StaticResource not found for key {key}");
            }

            T PerPlatform<T>(T iOS, T android)
            {
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                    return iOS;
                if (DeviceInfo.Platform == DevicePlatform.Android)
                    return android;
                return default!;
            }

            void AddAutoRows(Grid grid, int count)
            {
                for (int i = 0; i < count; i++)
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            StackLayout CreateBulletRow(string textPath)
            {
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 10,
                    VerticalOptions = LayoutOptions.Start,
                };

                var bullet = new Label { Style = FindStyle("SMSBoldTitleLblStyle"), Text = "•" };
                AutomationProperties.SetIsInAccessibleTree(bullet, false);
                AutomationProperties.SetExcludedWithChildren(bullet, true);
                row.Children.Add(bullet);

                var text = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(15, 0, 0, 5),
                    Style = FindStyle("SMSSubTitleLblStyle"),
                };
                text.SetBinding(Label.TextProperty, new Binding(textPath));
                row.Children.Add(text);

                return row;
            }

            Grid CreateDivider(int row, Thickness margin, bool alignToBottom)
            {
                var divider = new Grid
                {
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = margin,
                };
                if (alignToBottom)
                    divider.VerticalOptions = LayoutOptions.End;
                Grid.SetRow(divider, row);
                Grid.SetColumnSpan(divider, 2);
                divider.SetDynamicResource(VisualElement.BackgroundColorProperty, "DefaultLineColor");
                return divider;
            }

            void ConfigureOption(Grid option, string automationId, int row, int rowCount, EventHandler<TappedEventArgs> tapped)
            {
                AutomationProperties.SetIsInAccessibleTree(option, true);
                SemanticProperties.SetHint(option, "double tap to select");
                option.AutomationId = automationId;
                Grid.SetRow(option, row);
                Grid.SetColumnSpan(option, 2);
                option.ColumnSpacing = 5;
                option.Margin = new Thickness(-10, 0);

                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                option.GestureRecognizers.Add(tap);

                AddAutoRows(option, rowCount);
                option.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                option.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            void ConfigureOptionLabel(Label label, int row, Thickness margin, string styleKey, string textPath)
            {
                Grid.SetRow(label, row);
                Grid.SetColumn(label, 1);
                label.Margin = margin;
                label.Style = FindStyle(styleKey);
                label.SetBinding(Label.TextProperty, new Binding(textPath));
            }

            void ConfigureOptionImage(Image image, int row, string styleKey)
            {
                image.Margin = new Thickness(10, 12, 0, 0);
                Grid.SetRow(image, row);
                Grid.SetRowSpan(image, 2);
                image.Style = FindStyle(styleKey);
            }

            void ConfigureNextButton(Button button, string hint)
            {
                SemanticProperties.SetHint(button, hint);
                button.AutomationId = "StartServiceNextButtonAutoId";
                button.Margin = new Thickness(0, 20, 0, 20);
                Grid.SetRow(button, 7);
                Grid.SetColumnSpan(button, 2);
                button.Text = "Next";
                button.Style = FindStyle("ButtonFilledStyle");
                button.SetBinding(Button.CommandProperty, new Binding("StartServiceCommand"));
                button.HeightRequest = 45;
                button.HorizontalOptions = PerPlatform(LayoutOptions.Center, LayoutOptions.Start);
                button.WidthRequest = PerPlatform(280d, 120d);
            }

            Label CreatePopupLink(int row, string automationId, string textPath, Thickness margin, string commandPath)
            {
                var link = new Label
                {
                    AutomationId = automationId,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Style = FindStyle("StartStopMovePopUpBtnStyle"),
                    Margin = margin,
                };
                SemanticProperties.SetHint(link, "double tap to activate");
                Grid.SetRow(link, row);
                link.SetBinding(Label.TextProperty, new Binding(textPath));

                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath));
                link.GestureRecognizers.Add(tap);
                return link;
            }

            var rootGrid = new Grid();
            rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottomTabColor");

            var mainGrid = new Grid { Margin = new Thickness(10, 20, 15, 10), RowSpacing = 0 };
            mainGrid.SetBinding(AutomationProperties.ExcludedWithChildrenProperty, new Binding("IsExistingAccountVisible"));
            AddAutoRows(mainGrid, 8);

            var titleLabel = new Label
            {
                AutomationId = "StartServicelblTitleAutoId",
                Style = FindStyle("SMSSubTitleLblStyle"),
                HorizontalOptions = LayoutOptions.Start,
            };
            Grid.SetColumnSpan(titleLabel, 2);
            Grid.SetRow(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, new Binding("SitecoreContent.StartSvcHeaderLabel1"));
            mainGrid.Children.Add(titleLabel);

            var bulletList = new StackLayout { Margin = new Thickness(0, 15, 0, 15) };
            Grid.SetRow(bulletList, 1);
            Grid.SetColumnSpan(bulletList, 2);
            bulletList.Children.Add(CreateBulletRow("BulletedContentName"));
            bulletList.Children.Add(CreateBulletRow("BulletedContentTelephoneNumber"));
            bulletList.Children.Add(CreateBulletRow("BulletedContentAddress"));
            bulletList.Children.Add(CreateBulletRow("BulletedContentIdentifyInformation"));
            bulletList.Children.Add(CreateBulletRow("BulletedContentSourceOfInformation"));
            mainGrid.Children.Add(bulletList);

            var separator = new BoxView { Margin = new Thickness(-15, 0, -15, 0), HeightRequest = 15 };
            Grid.SetRow(separator, 2);
            Grid.SetColumnSpan(separator, 2);
            separator.SetDynamicResource(BoxView.ColorProperty, "GrayDefaultColor");
            mainGrid.Children.Add(separator);

            var optionsHeader = new Label
            {
                Margin = new Thickness(0, 15, 0, 10),
                Style = FindStyle("SMSBoldTitleLblStyle"),
            };
            Grid.SetColumnSpan(optionsHeader, 2);
            Grid.SetRow(optionsHeader, 3);
            optionsHeader.SetBinding(Label.TextProperty, new Binding("SitecoreContent.StartSvcHeaderLabel3"));
            mainGrid.Children.Add(optionsHeader);

            ConfigureOption(startService1, "StartServiceGridSignInAutoId", 4, 4, OnStartService1Tapped);
            startService1.RowSpacing = 0;
            startService1.Children.Add(CreateDivider(0, new Thickness(0, 0, 0, 0), false));
            ConfigureOptionImage(onlineAccountImg, 1, "OnlineAccountUnselectedStyle");
            startService1.Children.Add(onlineAccountImg);
            ConfigureOptionLabel(onlineAccountLbl, 1, new Thickness(2, 13, 0, 0), "StartServiceHeaderTextStyle", "SitecoreContent.StartSvcOption1Title");
            startService1.Children.Add(onlineAccountLbl);
            ConfigureOptionLabel(onlineAccountSubLbl, 2, new Thickness(2, 2, 0, 0), "StartServiceTextStyle", "SitecoreContent.StartSvcOption1Desc");
            startService1.Children.Add(onlineAccountSubLbl);
            startService1.Children.Add(CreateDivider(3, new Thickness(0, 12, 0, 0), true));
            mainGrid.Children.Add(startService1);

            ConfigureOption(startService2, "StartServiceGridCreateAccountAutoId", 5, 3, OnStartService2Tapped);
            ConfigureOptionImage(existingCustomerImg1, 0, "OwnerCircleImgStyle");
            existingCustomerImg1.VerticalOptions = LayoutOptions.Center;
            startService2.Children.Add(existingCustomerImg1);
            ConfigureOptionImage(existingCustomerImg2, 0, "ExistingServiceIconStyle");
            existingCustomerImg2.VerticalOptions = LayoutOptions.Center;
            startService2.Children.Add(existingCustomerImg2);
            ConfigureOptionLabel(existingCustomerLbl, 0, new Thickness(2, 14, 0, 0), "StartServiceHeaderTextStyle", "SitecoreContent.StartSvcOption2Title");
            startService2.Children.Add(existingCustomerLbl);
            ConfigureOptionLabel(existingCustomerSubLbl, 1, new Thickness(2, -2, 0, 0), "StartServiceTextStyle", "SitecoreContent.StartSvcOption2Desc");
            startService2.Children.Add(existingCustomerSubLbl);
            startService2.Children.Add(CreateDivider(2, new Thickness(0, 10, 0, 0), true));
            mainGrid.Children.Add(startService2);

            ConfigureOption(startService3, "StartServiceGridGoToWebAutoId", 6, 3, OnStartService3Tapped);
            ConfigureOptionImage(newServiceImg, 0, "NewServiceUnSelectedStyle");
            startService3.Children.Add(newServiceImg);
            ConfigureOptionLabel(newServiceLbl, 0, new Thickness(2, 14, 0, 0), "StartServiceHeaderTextStyle", "SitecoreContent.StartSvcOption3Title");
            startService3.Children.Add(newServiceLbl);
            ConfigureOptionLabel(newServiceSubLbl, 1, new Thickness(2, -2, 0, 0), "StartServiceTextStyle", "SitecoreContent.StartSvcOption3Desc");
            startService3.Children.Add(newServiceSubLbl);
            startService3.Children.Add(CreateDivider(2, new Thickness(0, 10, 0, 0), true));
            mainGrid.Children.Add(startService3);

            ConfigureNextButton(btnNext, "double tap to activate");
            mainGrid.Children.Add(btnNext);

            btnNextGray.SetDynamicResource(VisualElement.BackgroundColorProperty, "ButtonNormalBackgroundColor");
            ConfigureNextButton(btnNextGray, "button is disabled");
            mainGrid.Children.Add(btnNextGray);

            rootGrid.Children.Add(mainGrid);

            var popupOverlay = new ContentView
            {
                AutomationId = "StartServiceContentPopupAutoId",
                Opacity = 0.2,
                BackgroundColor = new Color(0F, 0F, 0F, 1F),
            };
            AutomationProperties.SetExcludedWithChildren(popupOverlay, false);
            popupOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExistingAccountVisible"));
            var dismissTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            dismissTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OnDismissPopup"));
            popupOverlay.GestureRecognizers.Add(dismissTap);
            rootGrid.Children.Add(popupOverlay);

            isexcistingframe.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottomTabColor");
            isexcistingframe.HorizontalOptions = LayoutOptions.Center;
            isexcistingframe.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExistingAccountVisible"));
            isexcistingframe.VerticalOptions = LayoutOptions.Center;
            isexcistingframe.Margin = new Thickness(40, 80, 30, 40);
            isexcistingframe.CornerRadius = PerPlatform(10f, 0f);

            var popupGrid = new Grid { IsClippedToBounds = true };
            AddAutoRows(popupGrid, 6);
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var popupTitle = new Label
            {
                Style = FindStyle("StartStopMovePopUpHeaderStyle"),
                Margin = new Thickness(10, 15, 10, 0),
                HorizontalOptions = PerPlatform(LayoutOptions.Center, LayoutOptions.Start),
            };
            Grid.SetRow(popupTitle, 0);
            popupTitle.SetBinding(Label.TextProperty, new Binding("SitecoreContent.ExistingCustomerPopupTitle"));
            popupGrid.Children.Add(popupTitle);

            var popupMessage = new Label
            {
                Style = FindStyle("StartStopMovePopUpDescpStyle"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 8, 10, 0),
            };
            Grid.SetRow(popupMessage, 1);
            popupMessage.SetBinding(Label.TextProperty, new Binding("SitecoreContent.ExistingCustomerPopupMessage"));
            popupGrid.Children.Add(popupMessage);

            popupGrid.Children.Add(CreatePopupLink(2, "StartServiceBtnGoToWebAutoId", "SitecoreContent.CTA2LinkTitle", new Thickness(10, 25, 10, 0), "GotoWebPopup"));
            popupGrid.Children.Add(CreatePopupLink(3, "StartServiceBtnCreateAccountAutoId", "SitecoreContent.CTA1Title", new Thickness(10, 30, 10, 0), "CreateAccountPopup"));

            isexcistingframe.Content = new StackLayout { Children = { popupGrid } };
            rootGrid.Children.Add(isexcistingframe);

            BaseContent = new ScrollView { Content = rootGrid };
        }
    }
}
