/*
 * Builds the page, marks the My Account navigation icon as current, and binds the page to a view
 * model taken from App.Locator. It then asks that view model to load its starting values.
 */
using DALSALIN.MAUI.Views;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views.StopService
{
    public partial class StopServiceLeasedEquipmentPage : BaseContentPage
    {
        private StopServiceLeasedEquipmentViewModel stopServiceLeasedEquipmentViewModel;
        public StopServiceLeasedEquipmentPage()
        {
            InitializeComponent();
            CurrentNavIcon = NavigationBarIconType.MyAccount;
            stopServiceLeasedEquipmentViewModel = App.Locator.stopServiceLeasedEquipmentViewModel;
            BindingContext = stopServiceLeasedEquipmentViewModel;
            // This runs after BindingContext is assigned, so the page is already bound when the
            // view model sets its starting values.
            stopServiceLeasedEquipmentViewModel.OnLoadInitializePageValues();
        }
    }
}
