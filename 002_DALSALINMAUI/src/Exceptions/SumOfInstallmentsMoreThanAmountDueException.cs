namespace DALSALIN.MAUI.Exceptions
{
    /// <summary>
    /// Edited instalments that add up to more than the amount due.
    /// </summary>
    public class SumOfInstallmentsMoreThanAmountDueException : ExceptionBase
    {
        public SumOfInstallmentsMoreThanAmountDueException(string message) : base(message)
        {
        }
    }
}
