/*
 * Returns the app's version name as read from the Android package manager for the running package,
 * with flags 0 so no extra package data is requested.
 */
using System;
using DALSALIN.MAUI.Interfaces;
using Android.App;
using Android.Content;
using PackageManager = Android.Content.PM.PackageManager;

namespace DALSALIN.MAUI.Platforms
{
    public class DevicePlatform : IDevicePlatform
    {
        [Obsolete]
        public string GetAppVersion()
        {
            var context = Android.App.Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }
    }
}
