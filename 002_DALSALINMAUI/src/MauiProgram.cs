using CommunityToolkit.Maui;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
#if ANDROID
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Platforms;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Compatibility.Hosting;
using Microsoft.Maui.LifecycleEvents;
using Plugin.Firebase.Bundled.Platforms.Android;
using Plugin.Firebase.Bundled.Shared;
using Plugin.Fingerprint;
#endif

namespace DALSALIN.MAUI;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .UseMauiMaps()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("Roboto-Regular.ttf", "Roboto-Regular");
                fonts.AddFont("Roboto-Medium.ttf", "Roboto-Medium");
                fonts.AddFont("Roboto-Bold.ttf", "Roboto-Bold");
            })
            .ConfigureMauiHandlers(handlers =>
            {
#if ANDROID
                handlers.AddHandler(typeof(CustomSwitch), typeof(CustomSwitchHandler));
                handlers.AddHandler(typeof(CustomMap), typeof(CustomMapHandler));
                handlers.AddHandler(typeof(CustomWebView), typeof(CustomWebViewHandler));
                handlers.AddHandler(typeof(TransparentWebView), typeof(TransparentWebViewHandler));
                handlers.AddCompatibilityRenderer(typeof(CustomPickerWithImage), typeof(CustomPickerWithImageRenderer));
#endif
            });
#if ANDROID
        builder
            .UseMauiCompatibility()
            .ConfigureLifecycleEvents(events => events.AddAndroid(android => android.OnCreate((activity, _) =>
            {
                // Push tokens come from Firebase; the biometric prompt needs the activity it shows over.
                CrossFirebase.Initialize(activity, new CrossFirebaseSettings(isCloudMessagingEnabled: true));
                CrossFingerprint.SetCurrentActivityResolver(() => Platform.CurrentActivity);
            })));
#endif

        return builder.Build();
    }
}
