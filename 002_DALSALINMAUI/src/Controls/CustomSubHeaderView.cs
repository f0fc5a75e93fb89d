namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Sub header area at the top of a service page.
/// </summary>
public class CustomSubHeaderView : ContentView
{
}
