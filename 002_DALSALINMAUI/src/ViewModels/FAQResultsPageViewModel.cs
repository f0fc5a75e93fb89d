/*
 * Builds the FAQ results screen from the shared FAQ content. ResetContent reformats every question
 * in App.SitecoreContent.FAQPageItem, then narrows HelpCenterCategories to the one category whose
 * Name equals Subject. Search then filters whatever HelpCenterCategories holds at that moment, so
 * Subject must be set before ResetContent and SearchText before Search. Search and FormatFAQs
 * write display fields onto the same question objects that sit in the shared content, and
 * ResetContent puts them back to their plain, collapsed state. Link taps go through
 * NavigateToWebPage, which falls back to the site-wide FAQ page when it gets no link.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;

namespace DALSALIN.MAUI.ViewModels
{
    public class FAQResultsPageViewModel : ExtendedViewModelBase
    {
        IHelper _helper;
        public RelayCommand<object> TapFAQResultsCommand { get; set; }
        public RelayCommand<object> FAQViewOnlineCommand { get; set; }
        public string Subject { get; set; }
        public string SearchText { get; set; }
        public ObservableCollection<MobHelpCenterCategory> HelpCenterCategories 
        { 
            get => _HelpCenterCategories; 
            set => SetProperty(ref  _HelpCenterCategories , value);
        }

        public FAQPageItem FAQmodel
        {
            get => _FAQmodel;
            set => SetProperty(ref _FAQmodel, value);
        }

        private FAQPageItem _FAQmodel = new FAQPageItem();
        private ObservableCollection<MobHelpCenterCategory> _HelpCenterCategories = new ObservableCollection<MobHelpCenterCategory>();

        public FAQResultsPageViewModel(IDalsalinNavigationService navigationService,
                                       IDialogService dialogService,
                                       IHelper helper)
            : base(navigationService, dialogService)
        {
            _helper = helper;

            // FormatFAQs, ShowAllFAQsForHelpCenterCategory and Search attach this same handler to
            // each category, so every tap in this file ends up in NavigateToWebPage.
            FAQViewOnlineCommand = new RelayCommand<object>(async obj => await NavigateToWebPage(obj));

        }
        public void ResetContent()
        {
            // ShowAllFAQsForHelpCenterCategory replaces the collection as well, so clearing it
            // first only empties the old list that is still bound.
            HelpCenterCategories.Clear();
            // FormatFAQs returns the instance it was given, so afterwards FAQmodel and
            // App.SitecoreContent.FAQPageItem are the same object.
            FAQmodel = FormatFAQs( App.SitecoreContent.FAQPageItem);
            ShowAllFAQsForHelpCenterCategory();
        }

        private FAQPageItem FormatFAQs(FAQPageItem fAQPageItem)
        {
            // Walks category, then topic, then question, and resets each question to plain text
            // with its answer collapsed. ShouldOpenWebView is true only when Link has text, so a
            // null or "" Link gives false.
            foreach (var item in fAQPageItem.MobHelpCenterCategory)
            {
                item.TapFAQResultsCommand = new RelayCommand<object>(async obj => await NavigateToWebPage(obj));
                foreach (var data in item.MobFAQTopicCategory)
                {
                    foreach (var ques in data.MobFAQuestion)
                    {
                        ques.FormattedQuestion = ques.QuestionTitle;
                        ques.FormattedAnswer = ques.Answer;
                        ques.IsAnsVisible = false;
                        ques.ShouldOpenWebView = !string.IsNullOrEmpty(ques.Link);
                    }
                }
            }

            return fAQPageItem;
        }

        public async Task NavigateToWebPage(object obj)
        {
            string QuestionLink = string.Empty;

            // A null argument leaves QuestionLink empty, so it takes the fallback branch below. A
            // non-string argument makes the cast throw InvalidCastException.
            if (obj != null)
            {
                QuestionLink = (string)obj;
            }

            // Tapping with null or "" opens MobileWebsiteFAQUrl. Any other string is passed
            // through FormatURlWithHttps before it is opened.
            if (QuestionLink != string.Empty)
            {
                string FAQURL = App.Locator.Helper.FormatURlWithHttps(QuestionLink);
                await _helper.OpenUrlAsync(FAQURL);
            }
            else
            {
                string FAQURL = App.Locator.Helper.FormatURlWithHttps(App.SitecoreContent.FAQPageItem.MobileWebsiteFAQUrl);           
                await _helper.OpenUrlAsync(FAQURL);
            }
        }

        void ShowAllFAQsForHelpCenterCategory()
        {
            var newModel = new ObservableCollection<MobHelpCenterCategory>();
            // First throws InvalidOperationException when no category's Name equals Subject.
            var subject = FAQmodel.MobHelpCenterCategory.First(n => n.Name == Subject);
            subject.TapFAQResultsCommand = new RelayCommand<object>(async obj => await NavigateToWebPage(obj));
            subject.MobileWebsiteUrl = FAQmodel.MobHelpCenterCategory.First(n => n.Name == Subject).MobileWebsiteUrl;

            newModel.Add(subject);
            HelpCenterCategories = newModel;

        }
        public void Search()
        {
            var newModel = new ObservableCollection<MobHelpCenterCategory>();
            // Reads the categories on display, not FAQmodel. After ResetContent a search covers
            // only the Subject category, and a second search sees only the questions the first one
            // kept.
            foreach (var item in _HelpCenterCategories)
            {
                var model = new MobHelpCenterCategory();
                model.Name = item.Name;
                model.CategoryIconDescription = item.CategoryIconDescription;
                model.MobFAQTopicCategory = new System.Collections.Generic.List<MobFAQTopicCategory>();
                model.MobileWebsiteUrl = item.MobileWebsiteUrl;
                model.TapFAQResultsCommand = new RelayCommand<object>(async obj => await NavigateToWebPage(obj));
                var mainTopic = new MobFAQTopicCategory();
                mainTopic.MobFAQuestion = new System.Collections.Generic.List<MobFAQuestion>();
                // Matches from every topic of a category are merged into this one topic, so the
                // original topic grouping is not kept.
                mainTopic.Name = "All Sections";
                bool FAQFound = false;
                foreach (var data in item.MobFAQTopicCategory)
                {
                    foreach (var ques in data.MobFAQuestion)
                    {
                        bool addTotopic = false;
                        // Upper-casing both sides makes the match case-insensitive, so "PASS"
                        // finds "Password".
                        if (ques.QuestionTitle.ToUpper().Contains(SearchText.ToUpper()))
                        {
                            ques.FormattedQuestion = GetFormattedString(ques.QuestionTitle, SearchText);
                            addTotopic = true;

                        }
                        // A question matched only by its title keeps IsAnsVisible as it was
                        // before, which is false after ResetContent.
                        if (!string.IsNullOrEmpty(ques.Answer) && ques.Answer.ToUpper().Contains(SearchText.ToUpper()))
                        {
                            ques.FormattedAnswer = GetFormattedString(ques.Answer, SearchText);
                            ques.IsAnsVisible = true;
                            addTotopic = true;
                        }

                        if (addTotopic)
                        {
                            mainTopic.MobFAQuestion.Add(ques);
                            FAQFound = true;

                        }
                    }
                }
                // Categories with no match are left out, so a search that matches nothing leaves
                // HelpCenterCategories empty.
                if (FAQFound)
                {
                    model.MobFAQTopicCategory.Add(mainTopic);
                    newModel.Add(model);

                }

            }
            HelpCenterCategories = newModel;


        }
        FormattedString GetFormattedString(string input, string searchText)
        {


            // "Reset my password" searched for "pass" gives the spans "Reset", " ", "my", " ",
            // "password" (highlighted), " ". A search text with a space can match the whole
            // question, yet no single word contains it, so nothing is highlighted.
            string[] words = input.Split(' ');
            var formattedWord = new FormattedString();

            foreach (string word in words)
            {
                var span = new Span();
                span.Text = word;
                // highlight the searched word
                if (word.ToUpper().Contains(searchText.ToUpper()))
                {
                    span.BackgroundColor = Colors.MediumAquamarine;
                }

                // A space span follows every word, the last one too, so the result ends with one
                // extra space.
                var space = new Span();
                space.Text = " ";
                formattedWord.Spans.Add(span);
                formattedWord.Spans.Add(space);
            }

            return formattedWord;
        }
        /// <summary>
        /// Wraps the title and the answer each in one black-background span, and returns the same
        /// object it changed.
        /// </summary>
        private MobFAQuestion SetFormattedContent(MobFAQuestion quest)
        {
            var formattedString = new FormattedString
            { };


            var span = new Span()
            {
                Text = quest.QuestionTitle,
                BackgroundColor = Colors.Black
            };
            formattedString.Spans.Add(span);

            quest.FormattedQuestion = formattedString;

            var formattedString1 = new FormattedString
            { };


            var span1 = new Span()
            {
                Text = quest.Answer,
                BackgroundColor = Colors.Black
            };
            formattedString1.Spans.Add(span1);

            quest.FormattedAnswer = formattedString1;
            return quest;
        }
    }


}
