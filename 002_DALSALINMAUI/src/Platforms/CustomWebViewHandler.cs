/*
 * Android WebView handler that shows a CustomWebView's document through a PDF.js viewer bundled in
 * the app's assets. The mapper sends changes to either Source or Uri to MapText, which loads the
 * viewer page with the encoded Uri as its file query. CreatePlatformView builds a full-size
 * WebView, and ConnectHandler applies the same script and file-access settings again before the
 * base handler connects.
 */
using System;
using System.Net.Http;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Android.Views;
using static Microsoft.Maui.ApplicationModel.Platform;

namespace DALSALIN.MAUI.Platforms
{
    public class CustomWebViewHandler : WebViewHandler
    {
        /// <summary>
        /// Starts from the base view mapper, so common view properties still map; only the two
        /// listed keys are added.
        /// </summary>
        public static IPropertyMapper<CustomWebView, WebViewHandler> WebViewHandlerMapper = new PropertyMapper<CustomWebView, WebViewHandler>(ViewHandler.ViewMapper)
        {
            [nameof(CustomWebView.Source)] = MapText,
            [nameof(CustomWebView.Uri)] = MapText,
        };

        public CustomWebViewHandler(IPropertyMapper mapper, CommandMapper commandMapper = null) : base(mapper, commandMapper) { }
        public CustomWebViewHandler() : base(WebViewHandlerMapper) { }

        protected override Android.Webkit.WebView CreatePlatformView()
        {
            Android.Webkit.WebView platformWebView = new Android.Webkit.WebView(this.Context);
            platformWebView.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent);

            platformWebView.Settings.JavaScriptEnabled = true;
            platformWebView.Settings.AllowFileAccess = true;
            platformWebView.Settings.AllowUniversalAccessFromFileURLs = false;
            platformWebView.Settings.AllowFileAccessFromFileURLs = true;

            return platformWebView;
        }

        protected override void ConnectHandler(Android.Webkit.WebView platformView)
        {
            if (platformView != null)
            {
                platformView.Settings.AllowFileAccess = true;
                platformView.Settings.AllowUniversalAccessFromFileURLs = false;
                platformView.Settings.AllowFileAccessFromFileURLs = true;
                platformView.Settings.JavaScriptEnabled = true;
                platformView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            }

            base.ConnectHandler(platformView);
        }

        private static void MapText(WebViewHandler handler, CustomWebView entry)
        {
                // Both Source and Uri changes end here and always load Uri, URL-encoded so that
                // characters such as & or ? stay inside the file parameter; nothing is loaded
                // while PlatformView is null.
                handler.PlatformView?.LoadUrl($"file:///android_asset/pdfjs/web/viewer.html?file={System.Net.WebUtility.UrlEncode(entry.Uri)}");
        }
    }
}
