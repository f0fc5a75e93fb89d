/*
 * Holds an inclusive span from Start to End, checks whether a single value or another range falls
 * inside it, and lists its dates one day apart.
 */
namespace DALSALIN.MAUI.Utilities;
public class DateRange : IRange<DateTime>
{
    public DateRange(DateTime start, DateTime end)
    {
        Start = start;
        End = end;
        Range = new List<DateTime>();
    }
    public DateTime Start { get; private set; }
    public DateTime End { get; private set; }
    public List<DateTime> Range { get; private set; }
    public bool Includes(DateTime value)
    {
        return (Start <= value) && (value <= End);
    }
    public IEnumerable<DateTime> GetDateRange()
    {
        // The shared Range list is cleared and refilled on each call; if Start is later than End
        // it stays empty.
        Range.Clear();
        var current = Start;
        while(current <= End)
        {
            Range.Add(current);

            current = current.AddDays(1);
        }
        return Range;
    }
    public bool Includes(IRange<DateTime> range)
    {
        // Determine if the range is within the day range we accept.
        return (Start <= range.Start) && (range.End <= End);
    }
}
