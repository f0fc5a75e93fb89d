/*
 * Result of saving a draft application: IsSaveSuccessful reports success.
 */
namespace DALSALIN.MAUI.Models
{
    public class ApplicationDraftSavedResponse
    {
        public bool IsSaveSuccessful { get; set; }
    }
}
