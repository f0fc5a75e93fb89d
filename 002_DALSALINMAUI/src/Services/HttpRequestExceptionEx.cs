/*
 * Carries an HTTP status code and an optional parsed error body alongside the usual
 * HttpRequestException message and inner exception. The shorter constructors chain to the
 * four-argument one.
 */
using System;
using System.Net;
using System.Net.Http;

namespace DALSALIN.MAUI.Services
{
    public class HttpRequestExceptionEx : HttpRequestException
    {
        public HttpStatusCode HttpCode { get; }
		/// <summary>
		/// Null when the exception is built with the one- or two-argument constructors or from an
		/// existing HttpRequestException.
		/// </summary>
		public ErrorResponse ErrorDetails;

        public HttpRequestExceptionEx(HttpStatusCode code) : this(code, null, null) { }

        public HttpRequestExceptionEx(HttpStatusCode code, string message) : this(code, null, message, null) { }

        public HttpRequestExceptionEx(HttpStatusCode code, ErrorResponse errorResponse, string message) : this(code, errorResponse, message, null) { }

		public HttpRequestExceptionEx(HttpStatusCode code, ErrorResponse error, string message, Exception inner) : base(message, inner)
		{
			HttpCode = code;
			ErrorDetails = error;
		}

        /// <summary>
        /// Only the message and inner exception are carried over, so HttpCode keeps its default
        /// value and ErrorDetails stays null.
        /// </summary>
        public HttpRequestExceptionEx(HttpRequestException ex) : base(ex.Message, ex.InnerException)
        {
        }
    }
}
