/*
 * Content model adding seven string labels and placeholders to SiteCoreBaseItem; with no JSON
 * attributes, each binds by its own property name.
 */
namespace DALSALIN.MAUI.Models.Sitecore
{
    public class SSTAccountInfoPageItem : SiteCoreBaseItem
    {
        public string SSTAccountTitle { get; set; }

        public string SSTAccountHeader1 { get; set; }

        public string SSTAccountHeader2 { get; set; }

        public string SSTAccountDescTitle { get; set; }

        public string SSTAccountDescLabel { get; set; }

        public string SSTAccountNamePlaceHolder { get; set; }

        public string SSTAccountNumPlaceHolder { get; set; }
    }
}
