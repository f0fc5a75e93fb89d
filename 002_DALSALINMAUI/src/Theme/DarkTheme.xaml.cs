/*
 * Code-behind for a MAUI resource dictionary whose entries are declared in XAML.
 */
using Microsoft.Maui.Controls;

namespace DALSALIN.MAUI.Theme
{
    public partial class DarkTheme : ResourceDictionary
    {
        public DarkTheme()
        {
            // Loads the XAML-declared resources; without it the dictionary stays empty.
            InitializeComponent();
        }
    }
}
