namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Inherits from Entry
/// </summary>
public class NoAutocorrectEntry : Entry
{
    /// <summary>
    /// Adds no members or behaviour of its own, so it acts as a distinct Entry type that styles or
    /// handlers can target.
    /// </summary>
    public NoAutocorrectEntry()
    {
    }
}
