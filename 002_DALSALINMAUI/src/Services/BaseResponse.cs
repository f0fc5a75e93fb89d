/*
 * Generic result shape that carries a numeric code and a message.
 */
namespace DALSALIN.MAUI.Services
{
    public class BaseResponse
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
