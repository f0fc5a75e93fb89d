/*
 * A security question option with a string id, an active flag and its text.
 */
namespace DALSALIN.MAUI.Models
{
    public class CreateAccountSecurityQuestionInfo
    {
        public string id { get; set; }

        public bool isActive { get; set; }

        public string value { get; set; }
    }
}
