namespace DALSALIN.MAUI.Controls;


/// <summary>
/// One help center category: its content and the layout that holds its questions.
/// </summary>
public class HelpCenterCategory : ContentView
{
    public Layout ItemsLayout { get; set; }
}
