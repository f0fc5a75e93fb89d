using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Utilities;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Models.Sitecore
{
    using CommunityToolkit.Mvvm.ComponentModel;
    using CommunityToolkit.Mvvm.Input;
    using System.Collections.Generic;

    /// <summary>
    /// Model object representation of Mobile FAQ Page Item
    /// </summary>
    public class FAQPageItem : SiteCoreBaseItem
    {
        /// <summary>
        /// Gets or sets the name of the Site core mobPageTitle
        /// </summary>
        public string MobPageTitle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the Site core mobileWebsiteLinkTitle
        /// </summary>
        public string MobileWebsiteLinkTitle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the Site core mobileWebsiteFAQUrl
        /// </summary>
        public string MobileWebsiteFAQUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the MobHelpCenterCategories Categories
        /// </summary>
        public List<MobHelpCenterCategory> MobHelpCenterCategory
        {
            get;
            set;
        }

        /// <summary>
        /// A command bound from the view when no FAQ results are found; it is not part of the
        /// loaded content.
        /// </summary>
        public RelayCommand<object> NoResultsCommand { get; set; }
    }

    /// <summary>
    /// Model object representation of MobHelpCenterCategory
    /// </summary>
    public class MobHelpCenterCategory : SiteCoreBaseItem
    {
        /// <summary>
        /// Gets or sets the name of the Site core Sitecore Item
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the Site core categoryIconDescription
        /// </summary>
        public string CategoryIconDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the Site core mobileWebsiteUrl
        /// </summary>
        public string MobileWebsiteUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the eGainTopic
        /// </summary>
        public string eGainTopic
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the MobFAQTopicCategory
        /// </summary>
        public List<MobFAQTopicCategory> MobFAQTopicCategory
        {
            get;
            set;
        }

        /// <summary>
        /// A command bound from the view when an FAQ result is tapped.
        /// </summary>
        public RelayCommand<object> TapFAQResultsCommand { get; set; }
    }

    /// <summary>
    /// Model object representation of MobFAQTopicCategory
    /// </summary>
    public class MobFAQTopicCategory : SiteCoreBaseItem
    {
        /// <summary>
        /// Gets or sets the name of the Site core Sitecore Item
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the eGainTopic
        /// </summary>
        public string eGainTopic
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the MobFAQuestion
        /// </summary>
        public List<MobFAQuestion> MobFAQuestion
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Model object representation of MobFAQuestion
    /// </summary>
    public class MobFAQuestion
    {
        /// <summary>
        /// Gets or sets the name of the ID of its parent
        /// </summary>
        public string ParentID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the Question
        /// </summary>
        public string QuestionTitle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the Answer
        /// </summary>
        public string Answer
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the mobHelpCenterCategory
        /// </summary>
        public string MobHelpCenterCategory
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the mobPagesTopicCategory
        /// </summary>
        public string MobFAQTopicCategory
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the mobQuestionOrder
        /// </summary>
        public string MobQuestionOrder
        {
            // The order is stored as text, so sorting on it compares characters, not numbers: "10"
            // comes before "2".
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the HintText
        /// </summary>
        public string HintText
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the link
        /// </summary>
        public string Link
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the shouldOpenWebView
        /// </summary>
        public bool ShouldOpenWebView
        {
            get;
            set;
        }

        /// <summary>
        /// Built in the app for display, not read from the content service.
        /// </summary>
        public FormattedString FormattedQuestion
        {
            get;
            set;
        }

        public FormattedString FormattedAnswer
        {
            get;
            set;
        }

        /// <summary>
        /// Set by the view to show or hide the answer.
        /// </summary>
        public bool IsAnsVisible
        {
            get;
            set;
        }
    }
}
