/*
 * Body shared by identifier validation and creation; only creation sets idEntryDate.
 */
namespace DALSALIN.MAUI.Services.DTO.Request
{
    public class PersonalIdentiferRequest
    {
        public string bpId { get; set; }
        public string identifierType { get; set; }
        public string identifierNo { get; set; }
        public string idEntryDate { get; set; }
    }
}
