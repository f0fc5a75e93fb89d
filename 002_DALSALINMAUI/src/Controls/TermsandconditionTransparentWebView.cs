namespace DALSALIN.MAUI.Controls;


/// <summary>
/// WebView with a transparent background for the terms and conditions overlay.
/// </summary>
public class TermsandconditionTransparentWebView : WebView
{
}
