/*
 * Provides an Android web view handler that keeps the native WebView transparent and loads either
 * inline HTML or a URL from the control's Source. CreatePlatformView builds the WebView with a
 * transparent background, no vertical scrollbar, and JavaScript and DOM storage turned on. The
 * source can be loaded from three places: the Source entry in the mapper, SetVirtualView together
 * with its PropertyChanged subscription, and ConnectHandler, which reloads HTML sources only. All
 * three go through LoadSource, which logs failures instead of throwing.
 */
using Android.Graphics;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using System;
using WebView = Android.Webkit.WebView;
using Color = Android.Graphics.Color;
using Android.Views;

namespace DALSALIN.MAUI.Platforms
{
    public class TransparentWebViewHandler : WebViewHandler
    {
        /// <summary>
        /// The mapper starts from the general view mapper and adds only a Source entry, which is
        /// routed to MapSource.
        /// </summary>
        public static PropertyMapper<Controls.TransparentWebView, WebViewHandler> WebViewHandlerMapper =
            new PropertyMapper<Controls.TransparentWebView, WebViewHandler>(ViewHandler.ViewMapper)
            {
                [nameof(Controls.TransparentWebView.Source)] = MapSource
            };

        public TransparentWebViewHandler() : base(WebViewHandlerMapper)
        {
        }

        protected override WebView CreatePlatformView()
        {
            var webView = new WebView(Context);
            webView.LayoutParameters = new ViewGroup.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent);
            // Transparency is set here and set again in ConnectHandler before the base connect
            // runs.
            webView.SetBackgroundColor(Color.Transparent);
            webView.VerticalScrollBarEnabled = false;

            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            webView.Settings.SetSupportMultipleWindows(true);
            return webView;
        }

        public override void SetVirtualView(IView view)
        {
            base.SetVirtualView(view);
            if (view is Controls.TransparentWebView transparentWebView)
            {
                if (transparentWebView.Source != null)
                {
                    LoadSource(transparentWebView.Source, PlatformView);
                }

                // After the first load, each later "Source" change on the control triggers a
                // reload into the same PlatformView.
                transparentWebView.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == "Source") // VirtualView.Source is changed
                    {
                        LoadSource(transparentWebView.Source, PlatformView);
                    }
                };
            }
        }

        protected override void ConnectHandler(WebView platformView)
        {
            // Make sure the background is transparent when the WebView is created
            if (platformView != null)
            {
                platformView.SetBackgroundColor(Color.Transparent);
                platformView.VerticalScrollBarEnabled = false;
            }

            // The background and scrollbar are set before the base connect. After it, only an
            // HtmlWebViewSource is loaded again here, not a URL source.
            base.ConnectHandler(platformView);

            // Re-apply any HTML source when connecting
            if (VirtualView?.Source is HtmlWebViewSource html)
            {
                LoadSource(html, platformView);
            }
        }

        static void LoadSource(IWebViewSource source, WebView control)
        {
            try
            {
                // HTML is checked first. An HTML source whose Html is null falls through, and a
                // URL source with an empty or whitespace Url loads nothing.
                if (source is HtmlWebViewSource htmlWebViewSource && htmlWebViewSource.Html != null)
                {
                    control.LoadDataWithBaseURL(htmlWebViewSource.BaseUrl ?? "https://localhost", htmlWebViewSource.Html, "text/html", "UTF-8", null);
                }
                else if (source is UrlWebViewSource urlWebViewSource && !string.IsNullOrWhiteSpace(urlWebViewSource.Url))
                {
                    control.LoadUrl(urlWebViewSource.Url);
                }
            }
            catch (Exception ex)
            {
                // A failed load is logged with its message and is not rethrown.
                App.Telemetry.Error(ex.Message, ex);
            }
        }

        public static void MapSource(IWebViewHandler handler, IWebView webView)
        {
            // Nothing loads until both the native view and a source exist.
            if (handler.PlatformView != null && webView.Source != null)
            {
                LoadSource(webView.Source, handler.PlatformView);
            }
        }
    }
}
