namespace DALSALIN.MAUI.Validations.Core
{
    /// <summary>
    /// Defines a matching rule for a string against a regex pattern
    /// </summary>
    public interface IRegexPatternMatchRule<T> : IValidationRule<T>
    {
        /// <summary>
        /// Pattern that Check matches the value against.
        /// </summary>
        string RegexPatternTobeMatched { get; set; }
    }
}
