namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Label that the handler mapping in App cuts to MaximumLines with an ellipsis.
/// </summary>
public class CustomLabel : Label
{
    public static readonly BindableProperty MaximumLinesProperty =
        BindableProperty.Create(nameof(MaximumLines), typeof(int), typeof(CustomLabel), 1);

    public int MaximumLines
    {
        get => (int)GetValue(MaximumLinesProperty);
        set => SetValue(MaximumLinesProperty, value);
    }
}
