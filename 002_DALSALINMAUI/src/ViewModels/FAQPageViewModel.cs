/*
 * Builds the FAQ page's display list from the FAQ content in App.SitecoreContent and lets the user
 * search it. On construction, ResetContent prepares every question for display, then fills
 * HelpCenterCategories with each category's questions ordered 1 to 3. Search rebuilds that list
 * from SearchText matches and highlights the matching words. Both views wrap new category objects
 * around the original question objects, so changes made by a search stay on FAQmodel until
 * ResetContent runs again. Category taps and the no-results action go to the navigation service or
 * the helper.
 */
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models.Sitecore;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Collections.ObjectModel;


namespace DALSALIN.MAUI.ViewModels
{
    public class FAQPageViewModel : ExtendedViewModelBase
    {
        /// <summary>
        /// After ResetContent this is the same instance as App.SitecoreContent.FAQPageItem, because
        /// FormatFAQs edits its argument in place and returns it.
        /// </summary>
        private FAQPageItem _FAQmodel = new FAQPageItem();
        public FAQPageItem FAQmodel
        {
            get { return _FAQmodel; }
            set { SetProperty(ref _FAQmodel, value); }
        }

        /// <summary>
        /// FilterFAQView and Search replace this collection rather than editing it, so the setter's
        /// change notification is what refreshes the bound list.
        /// </summary>
        private ObservableCollection<MobHelpCenterCategory> _HelpCenterCategories = new ObservableCollection<MobHelpCenterCategory>();
        public ObservableCollection<MobHelpCenterCategory> HelpCenterCategories
        {
            get { return _HelpCenterCategories; }
            set { SetProperty(ref _HelpCenterCategories, value); }
        }


        /// <summary>
        /// Raises no change notification; Search calls ToUpper on it, so it must be non-null before
        /// Search runs.
        /// </summary>
        public string SearchText { get; set; }


        private FAQViewMode _FAQViewMode { get; set; }
        public RelayCommand<object> TapFAQResultsCommand { get; set; }
        public RelayCommand<object> NoResultsCommand { get; set; }
        public AccordionSectionView LastAccordionFVM { get; set; }
        public MobFAQuestion LastMobFAQuestion { get; set; }

        /// <summary>
        /// True only after a Search that matched nothing; ResetContent clears it.
        /// </summary>
        private bool _NoSearchResults = false;
        public bool NoSearchResults
        {
            get { return _NoSearchResults; }
            set { SetProperty(ref _NoSearchResults, value); }
        }

        IHelper _helper = null;

        /// <summary>
        /// Construction reads App.SitecoreContent.FAQPageItem through InitViewModel, so that
        /// content must already be loaded.
        /// </summary>
        public FAQPageViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IHelper helper) : base(navigationService, dialogService)
        {
            _helper = helper;
            InitViewModel();
        }

        /// <summary>
        /// Returns this so a caller can reset and use the instance in one expression.
        /// </summary>
        public FAQPageViewModel InitViewModel()
        {
            ResetContent();
            return this;
        }

        /// <summary>
        /// FAQmodel must be assigned before FilterFAQView, because FilterTopThree reads it.
        /// Re-running FormatFAQs also undoes the highlighting and expanded answers left by an
        /// earlier Search.
        /// </summary>
        public void ResetContent()
        {

            FAQmodel = FormatFAQs(App.SitecoreContent.FAQPageItem);
            _FAQViewMode = FAQViewMode.TopThreeMode;
            FilterFAQView(_FAQViewMode);

            // The command expects a string URL as its parameter; see NavigateToWebPage.
            FAQmodel.NoResultsCommand = new RelayCommand<object>(async (object obj) => await NavigateToWebPage(obj));

            NoSearchResults = false;
        }

        /// <summary>
        /// Sets the formatted content and hint text of each question in the FAQ page item
        /// </summary>
        /// <param name="fAQPageItem"></param>
        /// <returns></returns>
        private FAQPageItem FormatFAQs(FAQPageItem fAQPageItem)
        {
            // format and add hint text to each list item in the FAQ list
            foreach (MobHelpCenterCategory FAQ in fAQPageItem.MobHelpCenterCategory)
            {
                foreach (MobFAQTopicCategory FAQitem in FAQ.MobFAQTopicCategory)
                {
                    foreach (MobFAQuestion FAQquestion in FAQitem.MobFAQuestion)
                    {
                        // add a formatted string for the label
                        FAQquestion.FormattedQuestion = FAQquestion.QuestionTitle;
                        FAQquestion.FormattedAnswer = FAQquestion.Answer;

                        // Only questions with a non-empty Link are marked to open in a web view.
                        FAQquestion.ShouldOpenWebView = !(string.IsNullOrEmpty(FAQquestion.Link));
                        FAQquestion.IsAnsVisible = false;  // initialize Accordion collapsed
                        if (FAQquestion.ShouldOpenWebView)
                        {
                            // Screen-reader hint for linked questions, built from the question
                            // text.
                            FAQquestion.HintText = "Double tab to navigate to " + FAQquestion.FormattedQuestion?.ToString(); // set alt text for item
                        }
                        else
                        { // do not add the open web view command to the FAQ item
                            FAQquestion.HintText = "";
                        }
                    }
                }
            }
            return fAQPageItem;

        }

        /// <summary>
        /// Only TopThreeMode is handled; any other mode leaves HelpCenterCategories as it was.
        /// </summary>
        public void FilterFAQView(FAQViewMode mode)
        {
            if (mode == FAQViewMode.TopThreeMode)
            {
                HelpCenterCategories = FilterTopThree();
            }
        }

        /// <summary>
        /// Case-insensitive substring search over titles and answers. Each category with a match
        /// becomes a new category holding one "Search Results:" topic, which gathers matches from
        /// all its topics; categories without matches are left out. An empty SearchText matches
        /// every question, because Contains("") is true.
        /// </summary>
        public void Search()
        {
            ObservableCollection<MobHelpCenterCategory> results = new ObservableCollection<MobHelpCenterCategory>();
            bool hasResults = false;

            foreach (MobHelpCenterCategory Category in FAQmodel.MobHelpCenterCategory)
            {
                MobHelpCenterCategory newCategory = new MobHelpCenterCategory();
                newCategory.Name = Category.Name;
                newCategory.CategoryIconDescription = Category.CategoryIconDescription;
                newCategory.MobFAQTopicCategory = new System.Collections.Generic.List<MobFAQTopicCategory>();

                MobFAQTopicCategory tempSubCat = new MobFAQTopicCategory();
                tempSubCat.Name = "Search Results:";
                tempSubCat.MobFAQuestion = new System.Collections.Generic.List<MobFAQuestion>();
                bool hasResultsInSubcategory = false;
                foreach (MobFAQTopicCategory subcategory in Category.MobFAQTopicCategory)
                {
                    foreach (MobFAQuestion question in subcategory.MobFAQuestion)
                    {
                        bool hasMatch = false;

                        // QuestionTitle is used without a null check, unlike Answer below.
                        if (question.QuestionTitle.ToUpper().Contains(SearchText.ToUpper()))
                        {
                            // Only the field that matched is reformatted, so the other field keeps
                            // whatever it held before.
                            question.FormattedQuestion = GetFormattedString(question.QuestionTitle, SearchText);
                            hasMatch = true;
                        }

                        if (!string.IsNullOrEmpty(question.Answer))
                        {
                            if (question.Answer.ToUpper().Contains(SearchText.ToUpper()))
                            {
                                question.FormattedAnswer = GetFormattedString(question.Answer, SearchText);
                                // Expands the accordion so the highlighted answer is visible.
                                question.IsAnsVisible = true;
                                hasMatch = true;
                            }
                        }

                        if (hasMatch)
                        {
                            // Adds the original question object, not a copy, so its new formatting
                            // is also visible through FAQmodel.
                            tempSubCat.MobFAQuestion.Add(question);
                            hasResultsInSubcategory = true;
                        }

                    }
                }
                if (hasResultsInSubcategory)
                {
                    newCategory.MobFAQTopicCategory.Add(tempSubCat);

                    // NavigateToFAQResultsPageAsync casts the command parameter to string.
                    newCategory.TapFAQResultsCommand = new RelayCommand<object>(async (object obj) => { await NavigateToFAQResultsPageAsync(obj); });
                    results.Add(newCategory);

                    hasResults = true;
                }

            }

            if (!hasResults)
            {
                results.Clear();
                // Re-created here so the no-results view has a command after a search, using the
                // same target as ResetContent.
                FAQmodel.NoResultsCommand = new RelayCommand<object>(async (object obj) => { await NavigateToWebPage(obj); });
                NoSearchResults = true;
            }
            else
            {
                NoSearchResults = false;
            }
            HelpCenterCategories = results;
        }

        public async Task NavigateToFAQResultsPageAsync(object obj)
        {

            // A direct cast, so a non-string parameter throws InvalidCastException.
            string name = (string)obj;


            await navigationService.NavigateToAsync("FAQResultsPage", name);
        }


        /// <summary>
        /// Reads the tapped view's BindingContext and acts only when its exact type is
        /// MobFAQuestion and its Link is non-null. The base endpoint loses its "/sitecore/" segment
        /// before Link is appended. For example, a base ending in "/sitecore/" becomes the bare
        /// host, and a Link starting with "/" then joins at the host root.
        /// </summary>
        public async static void OpenAnswerOnWebView(object sender)
        {
            View tapped = (View)sender;
            if (tapped != null)
            {
                object question = tapped.BindingContext;
                if (question.GetType() == typeof(MobFAQuestion))
                {
                    MobFAQuestion q = (MobFAQuestion)question;
                    if (q.Link != null)
                    {
                        await OpenFAQWebViewWithURLAsync(GlobalSetting.Instance.SitecoreBaseEndpoint.Replace("/sitecore/", "") + q.Link);
                    }

                }
            }
        }

        /// <summary>
        /// Static, so it uses App.Locator's navigation service instead of the injected one.
        /// </summary>
        public async static Task OpenFAQWebViewWithURLAsync(string url)
        {
            await App.Locator.NavigationService.NavigateToAsync("FAQWebViewPage", url);
        }

        /// <summary>
        /// The URL is normalised by App.Locator.Helper but opened with the injected _helper.
        /// </summary>
        public async Task NavigateToWebPage(object obj)
        {
            string url = (string)obj;
            string check = App.Locator.Helper.FormatURlWithHttps(url);
            await _helper.OpenUrlAsync(check);
        }


        /// <summary>
        /// Splits on single spaces and makes one span per word plus a trailing space span,
        /// highlighting each word that contains searchText. For example, "Reset your password" with
        /// "pass" gives Reset, space, your, space, password (highlighted), space. A search phrase
        /// that spans several words highlights nothing, because no single word contains it.
        /// </summary>
        private FormattedString GetFormattedString(string input, string searchText)
        {
            #region BUILD FORMATTEDSTRING HERE AND NOT IN VIEW MODEL OR PAGE
            string[] strList = input.Split(' ');

            FormattedString fs = new FormattedString();

            foreach (string s in strList)
            {

                Span span = new Span();
                span.Text = s;
                if (s.ToUpper().Contains(searchText.ToUpper()))
                {
                    span.BackgroundColor = Colors.MediumAquamarine;
                }

                Span space = new Span();
                space.Text = " ";

                fs.Spans.Add(span);
                fs.Spans.Add(space);
            }

            #endregion

            return fs;

        }

        /// <summary>
        /// Replaces both formatted fields with one span each, on a black background, that holds the
        /// raw title or answer.
        /// </summary>
        private MobFAQuestion SetFormattedContent(MobFAQuestion quest)
        {
            FormattedString fs = new FormattedString();
            Span span = new Span();
            span.Text = quest.QuestionTitle;

            span.BackgroundColor = Colors.Black;
            fs.Spans.Add(span);
            quest.FormattedQuestion = fs;

            FormattedString an = new FormattedString();
            Span ansSpan = new Span();
            ansSpan.Text = quest.Answer;
            ansSpan.BackgroundColor = Colors.Black;
            an.Spans.Add(ansSpan);
            quest.FormattedAnswer = an;

            return quest;
        }

        /// <summary>
        /// For each category, builds a single "Top Three" topic. Each subcategory is scanned three
        /// times, collecting questions with MobQuestionOrder "1", then "2", then "3". Two
        /// subcategories therefore give the order 1,2,3,1,2,3, and there can be more than three
        /// questions.
        /// </summary>
        private ObservableCollection<MobHelpCenterCategory> FilterTopThree()
        {
            ObservableCollection<MobHelpCenterCategory> filtered = new ObservableCollection<MobHelpCenterCategory>();

            foreach (MobHelpCenterCategory Category in FAQmodel.MobHelpCenterCategory)
            {
                MobHelpCenterCategory newCategory = new MobHelpCenterCategory();
                newCategory.Name = Category.Name;
                newCategory.CategoryIconDescription = Category.CategoryIconDescription;
                newCategory.MobFAQTopicCategory = new System.Collections.Generic.List<MobFAQTopicCategory>();
                MobFAQTopicCategory subCat = new MobFAQTopicCategory();
                subCat.Name = "Top Three";
                subCat.MobFAQuestion = new System.Collections.Generic.List<MobFAQuestion>();
                foreach (MobFAQTopicCategory subCategory in Category.MobFAQTopicCategory)
                {
                    foreach (MobFAQuestion question in subCategory.MobFAQuestion)
                    {
                        // A plain string comparison, so a value such as "01" or " 1" is not picked
                        // up.
                        if (question.MobQuestionOrder == "1")
                        {
                            subCat.MobFAQuestion.Add(question);
                        }
                    }
                    foreach (MobFAQuestion question in subCategory.MobFAQuestion)
                    {
                        if (question.MobQuestionOrder == "2")
                        {
                            subCat.MobFAQuestion.Add(question);
                        }
                    }
                    foreach (MobFAQuestion question in subCategory.MobFAQuestion)
                    {
                        if (question.MobQuestionOrder == "3")
                        {
                            subCat.MobFAQuestion.Add(question);
                        }
                    }
                }

                // The topic is added even when empty, so every category appears in this view.
                newCategory.MobFAQTopicCategory.Add(subCat);

                newCategory.TapFAQResultsCommand = new RelayCommand<object>(async (object obj) => { await NavigateToFAQResultsPageAsync(obj); });

                filtered.Add(newCategory);
            }
            return filtered;
        }
    }
}
