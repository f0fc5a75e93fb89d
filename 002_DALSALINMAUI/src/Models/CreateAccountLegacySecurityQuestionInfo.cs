/*
 * A security question option with a numeric id and its description text.
 */
namespace DALSALIN.MAUI.Models
{
    public class CreateAccountLegacySecurityQuestionInfo
    {
        public int Id { get; set; }

        public string Description { get; set; }
    }
}
