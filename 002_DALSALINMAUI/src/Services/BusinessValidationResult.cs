/*
 * Outcome of a business rule check: whether the input is valid, plus a message.
 */
namespace DALSALIN.MAUI.Services;
public class BusinessValidationResult
{
    public string message { get; set; }
    public bool isValid { get; set; }
}
