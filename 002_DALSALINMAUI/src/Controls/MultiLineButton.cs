namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Inherits from Button
/// </summary>
public class MultiLineButton : Button
{
    /// <summary>
    /// Adds no members or behaviour of its own, so it acts as a distinct Button type that styles or
    /// handlers can target.
    /// </summary>
    public MultiLineButton()
    {
    }
}
