namespace DALSALIN.MAUI.Exceptions
{
    /// <summary>
    /// An argument the app cannot work with.
    /// </summary>
    public class ExtendedArgumentException : ArgumentException
    {
        public ExtendedArgumentException(string message) : base(message)
        {
        }
    }
}
