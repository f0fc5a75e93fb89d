namespace DALSALIN.MAUI.Models.Sitecore
{
    /// <summary>
    /// Fields every content item carries; ParentID links an item to the ItemID of the one above it.
    /// </summary>
    public class SiteCoreBaseItem
    {
        public string ItemID { get; set; }

        public string ParentID { get; set; }

        public string ItemName { get; set; }
    }
}
