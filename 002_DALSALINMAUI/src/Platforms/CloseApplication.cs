/*
 * Registers an Android implementation of ICloseApplication with the MAUI dependency service.
 * Closing the app asks the current Application to quit, and any exception is reported to telemetry
 * instead of being thrown.
 */
using Microsoft.Maui.Controls;
using Android.Content;
using DALSALIN.MAUI.Services.Dependency;
using System;

[assembly: Microsoft.Maui.Controls.Dependency(typeof(DALSALIN.MAUI.Platforms.CloseApplication))]
namespace DALSALIN.MAUI.Platforms
{
    class CloseApplication : ICloseApplication
    {
        public void closeApplication()
        {
            try
            {
                Application.Current.Quit();

            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(closeApplication));
            }
        }
    }
}
