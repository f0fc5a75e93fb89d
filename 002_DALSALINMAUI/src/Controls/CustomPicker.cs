namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Picker that styles and CustomPickerWithImage can target.
/// </summary>
public class CustomPicker : Picker
{
}
