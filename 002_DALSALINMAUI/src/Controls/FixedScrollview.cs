namespace DALSALIN.MAUI.Controls;


/// <summary>
/// ScrollView that styles can target.
/// </summary>
public class FixedScrollview : ScrollView
{
}
