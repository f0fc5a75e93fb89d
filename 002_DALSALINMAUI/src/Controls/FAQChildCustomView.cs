namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Layout of one FAQ question; the page finds a question's row by Question.
/// </summary>
public class FAQChildCustomView : StackLayout
{
    public string Question { get; set; }

    public string Answer { get; set; }
}
