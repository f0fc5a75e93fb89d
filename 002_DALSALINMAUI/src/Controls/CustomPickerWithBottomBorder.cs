namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Picker drawn with only a bottom border (handler mapping in App).
/// </summary>
public class CustomPickerWithBottomBorder : Picker
{
}
