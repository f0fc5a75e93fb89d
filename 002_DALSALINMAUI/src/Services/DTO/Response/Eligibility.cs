namespace DALSALIN.MAUI.Services.DTO.Response
{
    /// <summary>
    /// The eligibility flag of a payment arrangement eligibility response, compared by name.
    /// </summary>
    public enum Eligibility
    {
        Y,
        N
    }
}
