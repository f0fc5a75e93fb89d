/*
 * Declares, in this part of the page class, a bindable boolean flag that XAML or code can set or
 * bind, and passes changes of its value to a static change handler.
 */
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DALSALIN.MAUI.Definitions;
using DALSALIN.MAUI.Helpers;
using DALSALIN.MAUI.Message;
using DALSALIN.MAUI.ModelsAPI.Response;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Structures;
using DALSALIN.MAUI.ViewModels.StartService;
using System.Net.Http.Headers;
using static DALSALIN.MAUI.Models.EnumModels;

namespace DALSALIN.MAUI.Views
{
    public partial class StartServiceCreatePersonalIdentifierPage : BaseContentPage
    {
        /// <summary>
        /// The default is false, so the flag stays off until something sets or binds it. MAUI runs
        /// the propertyChanged callback only when the stored value actually changes, so setting
        /// false on a fresh page does not run it.
        /// </summary>
        public static readonly BindableProperty CanHideOrDisableBackButtonProperty = BindableProperty.Create(
            nameof(CanHideOrDisableBackButton),
            typeof(bool),
            typeof(StartServiceCreatePersonalIdentifierPage),
            false,
            BindingMode.Default,
            propertyChanged: OnBackButtonVisibilityUpdate);
    }
}
