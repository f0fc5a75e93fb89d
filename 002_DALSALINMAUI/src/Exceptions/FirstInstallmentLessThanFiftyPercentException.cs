namespace DALSALIN.MAUI.Exceptions
{
    /// <summary>
    /// An edited first instalment below half of the amount due.
    /// </summary>
    public class FirstInstallmentLessThanFiftyPercentException : ExceptionBase
    {
        public FirstInstallmentLessThanFiftyPercentException(string message) : base(message)
        {
        }
    }
}
