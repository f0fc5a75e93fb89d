/*
 * Security questions offered during account creation.
 */
using DALSALIN.MAUI.Models;
namespace DALSALIN.MAUI.Services
{
    public class SecurityQuestionsResponse
    {
        public List<CreateAccountSecurityQuestionInfo> securityQuestions { get; set; }
    }
}
