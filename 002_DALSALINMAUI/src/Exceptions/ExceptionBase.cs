namespace DALSALIN.MAUI.Exceptions
{
    /// <summary>
    /// Base of the app's own exceptions; the message says what failed.
    /// </summary>
    public class ExceptionBase : Exception
    {
        public ExceptionBase(string message) : base(message)
        {
        }
    }
}
