/*
 * Reports whether the personal identifier the user entered matched the one on record.
 */
namespace DALSALIN.MAUI.Services
{
    public class ValidatePersonalIdentifierResponse
    {
        public bool piiMatch { get; set; }
    }
}
