namespace DALSALIN.MAUI.Controls;


/// <summary>
/// SearchBar that styles can target.
/// </summary>
public class CustomSearchBar : SearchBar
{
}
