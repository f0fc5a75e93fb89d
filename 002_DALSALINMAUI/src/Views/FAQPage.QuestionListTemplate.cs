/*
 * Builds the FAQ question list in code: a root StackLayout holding a named DynamicStackLayout that
 * binds to MobFAQuestion and renders each item through CreateQuestionRow.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using DALSALIN.MAUI.Controls;

namespace DALSALIN.MAUI.Views;

public partial class FAQPage : BaseContentPage
{
	private StackLayout CreateQuestionListLayout()
	{
		StackLayout root = new StackLayout();
		// The new name scope on the root holds the "QuestionLayout" registration below.
		NameScope scope = new NameScope();
		NameScope.SetNameScope(root, scope);

		DynamicStackLayout questionLayout = new DynamicStackLayout
		{
			StyleId = "QuestionLayout",
			Orientation = StackOrientation.Vertical,
			Spacing = 1.0
		};
		((INameScope)scope).RegisterName("QuestionLayout", questionLayout);

		questionLayout.SetBinding(DynamicStackLayout.ItemsSourceProperty, "MobFAQuestion");
		questionLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "AlternateBackground");
		// The DataTemplate calls CreateQuestionRow to build each item's row.
		questionLayout.SetValue(DynamicStackLayout.ItemTemplateProperty, new DataTemplate(CreateQuestionRow));

		root.Children.Add(questionLayout);
		return root;
	}
}
