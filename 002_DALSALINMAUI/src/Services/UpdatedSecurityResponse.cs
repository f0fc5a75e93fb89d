/*
 * Lists the result of each security question update.
 */
namespace DALSALIN.MAUI.Services;

public class UpdatedSecurityResponse
{
    public List<SetSecurityModel> response { get; set; }
}
