namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Entry for numeric input; the platform keypad gives it a Done key.
/// </summary>
public class EntryWithNumpadDone : Entry
{
}
