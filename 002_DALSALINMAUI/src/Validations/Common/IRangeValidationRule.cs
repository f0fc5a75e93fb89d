namespace DALSALIN.MAUI.Validations.Common
{
    /// <summary>
    /// Checks whether value is in a specific range as per the min and max metioned. 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IRangeValidationRule<T> : IValidationRule<T>
    {
        /// <summary>
        /// Despite the interface name, these bound length, not value.
        /// </summary>
        int MinimumLength { get; set; }
        int MaxLength { get; set; }
    }

}
