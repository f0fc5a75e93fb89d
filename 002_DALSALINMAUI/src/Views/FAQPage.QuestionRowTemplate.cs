/*
 * Builds one FAQ row: an accordion section whose question, answer, open state, web flag and
 * accessibility text are bound to its binding context, colored from resource keys, above a thin
 * divider.
 */
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class FAQPage : BaseContentPage
{
    private StackLayout CreateQuestionRow()
    {
        var questView = new AccordionSectionView
        {
            StyleId = "QuestView"
        };
        // Paths are strings resolved at runtime, so renaming a view model property without
        // updating them breaks the binding without any compile error.
        questView.SetBinding(AccordionSectionView.HeaderFormattedTextProperty, "FormattedQuestion");
        questView.SetBinding(AccordionSectionView.ShouldOpenAnswerOnWebProperty, "ShouldOpenWebView");
        questView.SetBinding(AccordionSectionView.IsBodyVisibleProperty, "IsAnsVisible");
        questView.SetBinding(SemanticProperties.DescriptionProperty, "HintText");
        // Dynamic resources track later changes to these keys; the header keeps one color whether
        // open or closed.
        questView.SetDynamicResource(AccordionSectionView.HeaderBackgroundColorProperty, "AccountBackground");
        questView.SetDynamicResource(AccordionSectionView.HeaderOpenedBackgroundColorProperty, "AccountBackground");
        questView.SetDynamicResource(AccordionSectionView.HeaderTextColorProperty, "GlobalBlackColor");
        questView.SetDynamicResource(AccordionSectionView.BodyTextColorProperty, "GlobalBlackColor");
        questView.SetBinding(AccordionSectionView.BodyFormattedTextProperty, "FormattedAnswer");

        var divider = new Grid
        {
            HeightRequest = 1.5,
            Margin = new Thickness(10, 0, 10, 0),
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow(divider, 1);
        // The divider color also follows a shared resource key.
        divider.SetDynamicResource(VisualElement.BackgroundColorProperty, "DefaultLineColor");

        return new StackLayout
        {
            Children =
            {
                questView,
                divider
            }
        };
    }
}
