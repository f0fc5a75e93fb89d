namespace DALSALIN.MAUI.Controls;


/// <summary>
/// WebView whose background lets the page behind show through (handler mapping in App).
/// </summary>
public class TransparentWebView : WebView
{
}
