namespace DALSALIN.MAUI.Validations.Common
{
    /// <summary>
    /// Valiadtion rule to make sure the value matches a specified text
    /// </summary>
    public interface ITextMatchRule<T> : IValidationRule<T>
    {
        /// <summary>
        /// The Text to match to. Compare to entry value.
        /// </summary>
        string TextTobeMatched { get; set; }

    }
}
