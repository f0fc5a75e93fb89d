/*
 * Builds one help-center category view in code: a header with a tinted icon and the category name,
 * a stacked list of topic rows, a View All row and a gray divider. Each build gets its own
 * NameScope on the root, and RegisterTemplateName adds key elements to it so they can be looked up
 * by name within that item. FindTemplateResource resolves style keys from the page's resources
 * first, then the application's. Hidden labels take their background color from a dynamic resource
 * and act as color sources for the icon tint behaviors.
 */
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using DALSALIN.MAUI.Controls;

namespace DALSALIN.MAUI.Views {
    public partial class FAQPage : BaseContentPage {
        /// <summary>
        /// Every call returns a new tree whose bindings are relative paths, so Name,
        /// CategoryIconDescription, MobFAQTopicCategory and TapFAQResultsCommand all resolve
        /// against the BindingContext the tree later receives.
        /// </summary>
        private object CreateHelpCenterCategoryItem() {
            var root = new StackLayout();
            var nameScope = new NameScope();
            // The scope is attached to the root so name lookups from inside this item stay within
            // this item.
            NameScope.SetNameScope(root, nameScope);

            var header = new StackLayout {
                Orientation = StackOrientation.Horizontal,
            };

            // This label is never shown. Its BackgroundColor follows the GlobalBlackColor dynamic
            // resource, so a theme change updates it, and through the binding below it updates the
            // icon tint.
            var imgRef = new Label {
                IsEnabled = false,
                IsVisible = false,
            };
            imgRef.SetDynamicResource(VisualElement.BackgroundColorProperty, "GlobalBlackColor");
            RegisterTemplateName(nameScope, "ImgRef", imgRef);
            header.Children.Add(imgRef);

            var categoryIcon = new Image {
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)FindTemplateResource("FAQHelpCenterIconStyle"),
            };
            categoryIcon.SetBinding(Image.SourceProperty, "CategoryIconDescription");
            var categoryIconTint = new IconTintColorBehavior();
            // The binding source is the hidden label rather than the BindingContext, so the tint
            // tracks that label's color and not the data.
            categoryIconTint.SetBinding(IconTintColorBehavior.TintColorProperty, new Binding("BackgroundColor", source: imgRef));
            categoryIcon.Behaviors.Add(categoryIconTint);
            RegisterTemplateName(nameScope, "HelpCenterCategoryIcon", categoryIcon);
            header.Children.Add(categoryIcon);

            var categoryName = new Label {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 10, 0, 8),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)FindTemplateResource("FAQHelpCenterHeaderStyle"),
            };
            categoryName.SetBinding(Label.TextProperty, "Name");
            header.Children.Add(categoryName);

            root.Children.Add(header);

            var categoriesLayout = new DynamicStackLayout {
                Orientation = StackOrientation.Vertical,
                Spacing = 1,
            };
            categoriesLayout.SetBinding(DynamicStackLayout.ItemsSourceProperty, "MobFAQTopicCategory");
            categoriesLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "AlternateBackground");
            // Each topic row is built from CreateQuestionListLayout for every item in
            // MobFAQTopicCategory; an empty source leaves only the header, View All row and
            // divider.
            categoriesLayout.SetValue(DynamicStackLayout.ItemTemplateProperty, new DataTemplate(CreateQuestionListLayout));
            RegisterTemplateName(nameScope, "FAQCategoriesLayout", categoriesLayout);
            root.Children.Add(categoriesLayout);

            // The star widths split the row 3:6:1. For example, 300 units of width gives columns
            // of 90, 180 and 30. The label sits in the first column, the arrow in the last, and
            // the middle column stays empty.
            var viewAllGrid = new Grid {
                RowSpacing = 0,
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
            };
            var viewAllTap = new TapGestureRecognizer();
            // A tap anywhere on the row runs the item's TapFAQResultsCommand with the category's
            // Name as its parameter.
            viewAllTap.SetBinding(TapGestureRecognizer.CommandProperty, "TapFAQResultsCommand");
            viewAllTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Name");
            viewAllGrid.GestureRecognizers.Add(viewAllTap);

            var viewAllLabel = new Label {
                Style = (Style)FindTemplateResource("QuickLinksItemStyle"),
                Margin = new Thickness(10, 20, 0, 20),
                Text = "View All",
            };
            Grid.SetColumn(viewAllLabel, 0);
            SemanticProperties.SetDescription(viewAllLabel, "Double tap to navigate to view all");
            viewAllGrid.Children.Add(viewAllLabel);

            var arrowGrid = new Grid();
            // The hidden color label and the arrow image share this one cell, so the hidden label
            // takes no visible space.
            Grid.SetColumn(arrowGrid, 2);

            var rightArrowImgRef = new Label {
                IsEnabled = false,
                IsVisible = false,
            };
            rightArrowImgRef.SetDynamicResource(VisualElement.BackgroundColorProperty, "GlobalBlackColor");
            RegisterTemplateName(nameScope, "RightArrowImgRef", rightArrowImgRef);
            arrowGrid.Children.Add(rightArrowImgRef);

            var rightArrow = new Image {
                Style = (Style)FindTemplateResource("RightArrowImgStyle"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 10, 0),
            };
            var rightArrowTint = new IconTintColorBehavior();
            rightArrowTint.SetBinding(IconTintColorBehavior.TintColorProperty, new Binding("BackgroundColor", source: rightArrowImgRef));
            rightArrow.Behaviors.Add(rightArrowTint);
            arrowGrid.Children.Add(rightArrow);

            viewAllGrid.Children.Add(arrowGrid);
            root.Children.Add(viewAllGrid);

            var divider = new Grid {
                HeightRequest = 15,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            divider.SetDynamicResource(VisualElement.BackgroundColorProperty, "GrayDefaultColor");
            root.Children.Add(divider);

            return root;
        }

        /// <summary>
        /// The name is registered in the item's scope. An element that already has a StyleId keeps
        /// it; otherwise, for example, imgRef gets the StyleId "ImgRef".
        /// </summary>
        private static void RegisterTemplateName(NameScope nameScope, string name, Element element) {
            ((INameScope)nameScope).RegisterName(name, element);
            if (element.StyleId == null) {
                element.StyleId = name;
            }
        }

        private object FindTemplateResource(string key) {
            // The page's own dictionary is checked first, so a key defined there wins over an
            // application-level key with the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            // Null is returned when neither dictionary has the key, and the caller then applies no
            // style.
            return null;
        }
    }
}
