// Stands in for Microsoft.Maui.Controls.Maps' UseMauiMaps: the stand-in's Map draws on no native map, so there
// is no map handler to register and the builder is returned as it is.
namespace Microsoft.Maui.Controls.Hosting;

public static class MapsAppHostBuilderExtensions
{
    public static MauiAppBuilder UseMauiMaps(this MauiAppBuilder builder) => builder;
}
