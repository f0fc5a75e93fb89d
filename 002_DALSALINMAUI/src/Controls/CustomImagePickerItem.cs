namespace DALSALIN.MAUI.Controls;


/// <summary>
/// One row of CustomPickerWithImage: the text and the file name of its image.
/// </summary>
public class CustomImagePickerItem
{
    public string Text { get; set; }

    public string Image { get; set; }
}
