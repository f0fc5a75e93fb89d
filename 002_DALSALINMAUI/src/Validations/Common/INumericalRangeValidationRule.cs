namespace DALSALIN.MAUI.Validations.Common
{
    /// <summary>
    /// Defines if a value is numerical and also in specific min and max range for intengers
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface INumericalRangeValidationRule<T> : IValidationRule<T>
    {

        /// <summary>
        /// Float bounds even where T is an integer; NumDecimalPlaces limits the decimals allowed.
        /// </summary>
        float MinValue { get; set; }


        float MaxValue { get; set; }


        int NumDecimalPlaces { get; set; }
    }

}
