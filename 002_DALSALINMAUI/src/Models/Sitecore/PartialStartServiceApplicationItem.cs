/*
 * Content model of button, title and message strings for saved partial applications. Unlike the
 * other content items in this set, it does not derive from SiteCoreBaseItem, so it has none of the
 * members that base class provides. It has no JSON attributes, so each property binds by its own
 * name. SiteCoreRepositoryModel exposes it as one of its properties.
 */
using DALSALIN.MAUI;
using DALSALIN.MAUI.Models.Sitecore;

namespace DALSALIN.MAUI.Models.Sitecore
{
    public class PartialStartServiceApplicationItem
    {
        /// <summary>
        /// MAPLinkText and LinkToMAPText below are separate properties bound to separate keys, so
        /// each must be set in the content on its own.
        /// </summary>
        public string MAPLinkText { get; set; }
        public string SaveButtonText { get; set; }
        public string PartialAppDescription { get; set; }
        public string AppInProgressTitle { get; set; }
        public string AppInProgressContent { get; set; }
        public string LinkToMAPText { get; set; }
        public string SignInContent { get; set; }
        public string SignInButtonText { get; set; }
        public string OKButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public string DeleteButtonText { get; set; }
        public string PopupTitle { get; set; }
        public string SaveSuccessText { get; set; }
        public string BackButtonText { get; set; }
        public string GoToWebButtonText { get; set; }
        public string SaveSuccessBody { get; set; }
        /// <summary>
        /// The delete confirmation text is split across two strings, so callers place or join them
        /// themselves.
        /// </summary>
        public string DeleteConfirmText1 { get; set; }
        public string DeleteConfirmText2 { get; set; }
        public string DeleteSuccessText { get; set; }
        public string GoToWebTitle { get; set; }
        public string GoToWebContent { get; set; }
        public string NewAppLinkText { get; set; }
        public string LoadMoreText { get; set; }
        public string BackToAppText { get; set; }
        public string DeleteText { get; set; }
        
        /// <summary>
        /// These properties bind by name like the rest; declaration order has no effect on
        /// deserialization.
        /// </summary>
        public string TypeTitle { get; set; }
        public string PageTitleText { get; set; }
        public string Description { get; set; }
        public string DateSavedTitle { get; set; }
        public string AddressTitle { get; set; }
        public string ActionTitle { get; set; }
        public string ResumeText { get; set; }
        public string NoAppText { get; set; }
        public string SelectAddressText { get; set; }
        public string SorryText { get; set; }
        public string CloseButtonText { get; set; }
    }
}
