namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Entry without the platform border (handler mapping in App).
/// </summary>
public class BorderlessEntry : Entry
{
}
