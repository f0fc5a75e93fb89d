using DALSALIN.MAUI.Services;

namespace DALSALIN.MAUI.Exceptions
{
    /// <summary>
    /// A call the server refused for want of valid credentials. Content is the server's answer
    /// as text; ErrorResponse is that answer read as an error, when it is one.
    /// </summary>
    public class ServiceAuthenticationException : Exception
    {
        public ServiceAuthenticationException(string content) : base(content)
        {
            Content = content;
        }

        public string Content { get; }

        public ErrorResponse ErrorResponse { get; set; }
    }
}
