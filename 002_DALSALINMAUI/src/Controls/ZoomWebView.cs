namespace DALSALIN.MAUI.Controls;


/// <summary>
/// WebView for signed-in web pages; the handler mapping in App lets it keep third-party cookies.
/// </summary>
public class ZoomWebView : WebView
{
}
