/*
 * Content view built from its markup that exposes the markup's delete button to the code that
 * hosts it.
 */
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;

namespace DALSALIN.MAUI.Controls;

public partial class OutageNotificationView : ContentView
{
    /// <summary>
    /// Returns btnDelete, which stays null until InitializeComponent has run.
    /// </summary>
    public Microsoft.Maui.Controls.Button DeleteButton { get => btnDelete; }

    public OutageNotificationView()
    {
        // Builds the view's elements from the markup and assigns btnDelete.
        InitializeComponent();
    }
}
