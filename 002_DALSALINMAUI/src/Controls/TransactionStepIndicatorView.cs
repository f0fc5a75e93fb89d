namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Step indicator area of a service request page.
/// </summary>
public class TransactionStepIndicatorView : ContentView
{
}
