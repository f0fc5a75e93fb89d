namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Entry that styles and handler mappings can target.
/// </summary>
public class CustomEntry : Entry
{
}
