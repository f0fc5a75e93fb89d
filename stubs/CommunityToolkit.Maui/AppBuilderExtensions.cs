// Stands in for CommunityToolkit.Maui's UseMauiCommunityToolkit: the stand-in's toasts, behaviours and file
// saver have no platform parts to register, so the builder is returned as it is.
namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
}
