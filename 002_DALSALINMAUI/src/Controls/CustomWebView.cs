namespace DALSALIN.MAUI.Controls;


/// <summary>
/// WebView that shows the local PDF file at Uri (CustomWebViewHandler opens it in the PDF viewer).
/// </summary>
public class CustomWebView : WebView
{
    public static readonly BindableProperty UriProperty =
        BindableProperty.Create(nameof(Uri), typeof(string), typeof(CustomWebView), default(string));

    public string Uri
    {
        get => (string)GetValue(UriProperty);
        set => SetValue(UriProperty, value);
    }
}
