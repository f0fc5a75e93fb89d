/*
 * Security questions from the legacy account creation service.
 */
using DALSALIN.MAUI.Models;
namespace DALSALIN.MAUI.Services
{
    public class SecurityQuestionsLegacyResponse
    {
        public List<CreateAccountLegacySecurityQuestionInfo> SecurityQuestions { get; set; }
    }
}
