/*
 * One security question update with its outcome: whether it replaces an existing answer, the
 * request sent and the validation result.
 */
namespace DALSALIN.MAUI.Services
{
    public class SetSecurityModel
    {
        public bool updateExisting { get; set; }
        public UpdateSecurityModel request { get; set; }
        public BusinessValidationResult businessValidationResult { get; set; }
    }
}
