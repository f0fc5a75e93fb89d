namespace DALSALIN.MAUI.ContentModule
{
    /// <summary>
    /// FAQ content with the results of the last search; SearchEvents tells when they are ready.
    /// </summary>
    public class FAQList
    {
        public FAQSearchEvents SearchEvents { get; } = new FAQSearchEvents();

        public List<FAQSearchResult> SearchResults { get; set; }
    }

    public class FAQSearchEvents
    {
        public event EventHandler OnResultsReady;
    }

    public class FAQSearchResult
    {
        public string Question { get; set; }
    }
}
