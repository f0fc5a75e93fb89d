namespace DALSALIN.MAUI.Exceptions
{
    /// <summary>
    /// A conversion or member the app does not provide.
    /// </summary>
    public class ExtendedNotImplementedException : NotImplementedException
    {
        public ExtendedNotImplementedException(string message) : base(message)
        {
        }
    }
}
