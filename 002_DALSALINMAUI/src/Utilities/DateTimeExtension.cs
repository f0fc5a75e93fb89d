/*
 * Extension helpers on DateTime that pick the later of two values and test whether a value falls
 * on the same day as DateTime.MinValue.
 */
namespace DALSALIN.MAUI.Utilities
{
    public static class DateTimeExtension
    {
        public static DateTime GetLaterDate(this DateTime dateTime1, DateTime dateTime2)
        {
            // When the values are equal, dateTime1 is returned.
            if (dateTime2.CompareTo(dateTime1) > 0)
                return dateTime2;
            else
                return dateTime1;
        }
        public static bool IsDefaultDate(this DateTime dateTime)
        {
            return DateTime.Equals(dateTime.Date, DateTime.MinValue.Date);
        }
    }
}
