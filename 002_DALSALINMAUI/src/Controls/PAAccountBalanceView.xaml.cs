/*
 * A MAUI content view whose layout is loaded from its companion XAML markup.
 */
using Microsoft.Maui.Controls;

namespace DALSALIN.MAUI.Controls
{
    public partial class PAAccountBalanceView : ContentView
    {
        public PAAccountBalanceView()
        {
            InitializeComponent();
        }
    }
}
