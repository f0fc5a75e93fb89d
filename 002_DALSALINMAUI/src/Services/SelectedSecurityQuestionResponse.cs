/*
 * The security questions a user has chosen, each with its sequence, plus a summary object from the
 * DTO namespace.
 */
using DALSALIN.MAUI.Services.DTO;

namespace DALSALIN.MAUI.Services;

public class SelectedSecurityQuestion
{
    public int sequence { get; set; }
    public string question { get; set; }
}

public class SelectedSecurityQuestionResponse
{
    public List<SelectedSecurityQuestion> securityQuestions { get; set; }

    public Summary summary { get; set; }
}
