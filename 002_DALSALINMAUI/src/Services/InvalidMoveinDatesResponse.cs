/*
 * Lists the dates that can't be chosen for a move-in.
 */
namespace DALSALIN.MAUI.Services;

public class InvalidMoveinDatesResponse
{
    public List<DateTime> invalidMoveinDates { get; set; }
}
