/*
 * Result of deleting a draft application: IsDeleted reports success.
 */
namespace DALSALIN.MAUI.Models
{
    public class ApplicationDraftDeletedResponse
    {
        public bool IsDeleted { get; set; }
    }
}
