using DALSALIN.MAUI.Behaviors;
using DALSALIN.MAUI.ContentModule;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.ViewModels;
using System.ComponentModel;

namespace DALSALIN.MAUI.Views;

public partial class FAQPage : BaseContentPage
{
    // The results list and handler wired last, so a new binding context replaces them.
    private FAQList subscribedList;
    private EventHandler resultsReadyHandler;

    /// <summary>
    /// The menus open the page with true, so each visit starts from the top three topics with
    /// every answer collapsed.
    /// </summary>
    public FAQPage(bool resetContent) : this(App.Locator.FAQPageViewModel)
    {
        if (resetContent)
        {
            App.Locator.FAQPageViewModel.ResetContent();
        }
    }

    public FAQPage(FAQPageViewModel viewModel)
    {
        // The title is set before InitializeComponent. The XAML binding on Title can then replace
        // it once the binding context is set.
        Title = viewModel.FAQmodel.MobPageTitle;

        InitializeComponent();
        HelpCenterCategoriesLayout.ItemTemplate = new DataTemplate(CreateHelpCenterCategoryItem);
        BindingContext = viewModel;
    }

    void OnSearchButtonPressed(object sender, EventArgs e) => ((FAQPageViewModel)BindingContext).Search();

    /// <summary>
    /// This handler only acts when the query becomes empty. It relies on each category grid's
    /// children being ordered header, search-results grid, then normal content.
    /// </summary>
    void Handle_TextChanged(object sender, TextChangedEventArgs e)
    {
        // A non-empty query does nothing here. Filtering runs when the search key is pressed.
        if (string.IsNullOrEmpty(searchBar.Text))
        {
            // This restores both containers in case a search hid them, then resets each category
            // so only its normal content is shown.
            FAQScrollView.IsVisible = true;
            HelpCenterCategoriesLayout.IsVisible = true;

            ((FAQPageViewModel)BindingContext).ResetContent();

            // Get the list of category indices 
            var categoryIndices = HelpCenterCategoriesLayout.Children.OfType<HelpCenterCategory>();

            // For each category, hide the search results elements. 
            foreach (var categoryCustomLayout in categoryIndices)
            {
                // Get the layout
                var categoryLayout = categoryCustomLayout.Content;

                // Hide any search results
                (categoryLayout as Grid).Children.Cast<Grid>().Skip(1).FirstOrDefault().IsVisible = false;
                // Show the normal content
                (categoryLayout as Grid).Children.Cast<Grid>().Skip(2).FirstOrDefault().IsVisible = true;
            }
        }
    }
    /// <summary>
    /// This wires the results handler once a FAQList becomes the binding context. Any other context
    /// gives null, and the subscription below then throws.
    /// </summary>
    private void VerticalStackLayout_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(VerticalStackLayout.BindingContext))
        {
            var bindingContext = ((BindableObject)sender).BindingContext as FAQList;

            // The handler wired for an earlier binding context is removed first, so each results
            // event runs the rebuild once.
            if (subscribedList != null)
            {
                subscribedList.SearchEvents.OnResultsReady -= resultsReadyHandler;
            }
            subscribedList = bindingContext;
            bindingContext.SearchEvents.OnResultsReady += resultsReadyHandler = (sender, args) =>
            {
                // Get the list of category indices 
                var categoryIndices = HelpCenterCategoriesLayout.Children.Select(child => child.Handler.VirtualView.Handler.VirtualView).Cast<HelpCenterCategory>();

                // For each category, hide the search results elements. 
                foreach (var categoryCustomLayout in categoryIndices)
                {
                    // Get the layout
                    var categoryLayout = categoryCustomLayout.Content;

                    // Hide any search results
                    (categoryLayout as Grid).Children.Cast<Grid>().Skip(1).FirstOrDefault().IsVisible = false;
                    // Remove the rows from the previous search
                    var previousSearchGrid = (categoryLayout as Grid).Children.Cast<Grid>().Skip(1).FirstOrDefault();
                    previousSearchGrid.Children.Cast<DynamicStackLayout>().FirstOrDefault().Children.Clear();
                    previousSearchGrid.Children.Cast<DynamicStackLayout>().Skip(2).FirstOrDefault().Children.Clear();
                    // Show the normal content
                    (categoryLayout as Grid).Children.Cast<Grid>().Skip(2).FirstOrDefault().IsVisible = true;
                }

                // Get the search results
                var searchResults = bindingContext.SearchResults;

                // With a null or empty result list, only the reset above runs. Every category then
                // shows its normal content with the search rows hidden.
                if(searchResults != null && searchResults.Any())
                {
                    // Hide the elements from each category
                    categoryIndices.Select(categoryCustomLayout => categoryCustomLayout.Content)
                                   .ToList()
                                   // Skip the category header custom layout
                                   .Skip(1)
                                   .ToList()
                                   .ForEach(categoryLayout => (categoryLayout as Grid).Children.Cast<Grid>().Skip(2).FirstOrDefault().IsVisible = false);

                    // Keep a constant tracker for the categories
                    var categories = categoryIndices.ToList();
                    // This index only moves forward across the results loop, which is why the
                    // results are expected in category order.
                    var counter = 0;

                    // Get the child items for the category HCUI
                    var childItems = categories[counter].ItemsLayout.Children.ToList().Select(child => child as FAQChildCustomView);

                    // Each match is cloned into a new view instead of moving the original
                    // question. The icon is copied the same way, so the original row keeps its own.
                    foreach (var result in searchResults)
                    {
                        // Get the next group
                        var nextGroup = childItems.Where(item => item.Question.Equals(result.Question, StringComparison.CurrentCulture)).FirstOrDefault();

                        // Each result is looked up from the current category onward and the
                        // counter never resets, so results must arrive in the same category order
                        // as the layout. A question found in no later category runs the counter
                        // past the end of the list and throws.
                        while(nextGroup == null)
                        {
                            // The current category had no match, so the search moves on to the
                            // next one.
                            counter++; 
                            // Get the next categories child items
                            childItems = categories[counter].ItemsLayout.Children.ToList().Select(child => child as FAQChildCustomView);
                            // Look again - until we break out of the loop
                            nextGroup = childItems.Where(item => item.Question.Equals(result.Question, StringComparison.CurrentCulture)).FirstOrDefault();
                        }
                        
                        // Get the category
                        var categoryLayout = nextGroup.Parent
                                                      .Parent
                                                      .Parent
                                                      .Parent
                                                      .Parent
                                                      .Parent
                                                      .Parent
                                                      // Cast to an HCUI 
                                                      as HelpCenterCategory;

                        // get the category grid layout - the first element
                        var categoryGrid = categoryLayout.Content as Grid;

                        // Get the search results grid layout - the second element
                        var searchGrid = categoryGrid.Children.Cast<Grid>().Skip(1).FirstOrDefault();

                        // Get the search icon layout
                        var searchIconLayout = searchGrid.Children.Cast<DynamicStackLayout>().Skip(2).FirstOrDefault();
                        // Add the icon
                        var originalIcon = nextGroup.Children.FirstOrDefault() as Image;
                        searchIconLayout.Children.Add(originalIcon == null ? null : new Image
                        {
                            Source = originalIcon.Source,
                            Aspect = originalIcon.Aspect,
                            WidthRequest = originalIcon.WidthRequest,
                            HeightRequest = originalIcon.HeightRequest
                        });

                        // Get the search question layout
                        var searchQuestionLayout = searchGrid.Children.Cast<DynamicStackLayout>().FirstOrDefault();
                        
                        // Get the child custom layout
                        var childCustomLayout = new FAQChildCustomView
                        {
                            Answer = nextGroup.Answer,
                            Question = nextGroup.Question
                        };

                        // Add the question
                        searchQuestionLayout.Children.Add(childCustomLayout);

                        // Show the search results layout
                        searchGrid.IsVisible = true;

                        // Show the category
                        categoryLayout.IsVisible = true;
                    }
                }
            };
        }
    }
}
