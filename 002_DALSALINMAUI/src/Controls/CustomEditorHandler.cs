namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Editor whose placeholder colour the handler mapping in App sets.
/// </summary>
public class CustomEditorHandler : Editor
{
}
