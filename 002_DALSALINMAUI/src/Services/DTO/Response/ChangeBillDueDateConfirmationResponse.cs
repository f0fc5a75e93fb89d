/*
 * A success flag and the next statement due date as a string.
 */
namespace DALSALIN.MAUI.Services.DTO.Response
{
    public class ChangeBillDueDateConfirmationResponse
    {
        public bool success { get; set; }

        public string nextStatementDueDate { get; set; }
    }
}
