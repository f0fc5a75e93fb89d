namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Picker of the user's contract accounts; the handler mapping in App colours its text.
/// </summary>
public class AccountsPicker : Picker
{
}
