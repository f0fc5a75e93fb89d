using System.Resources;
using DALSALIN.MAUI.Resx;

namespace DALSALIN.MAUI.Tests;

public class AppResourcesTests
{
    [Fact]
    public void TextsAndFilesResolveUnderTheNamesTheCodeUses()
    {
        var assembly = typeof(AppResources).Assembly;
        // TranslateExtension reads the texts by this base name and shows the key itself when one is missing.
        var translate = new ResourceManager("DALSALIN.MAUI.Resx.AppResources", assembly);

        Assert.Equal(AppResources.NetworkNotConnected, translate.GetString(nameof(AppResources.NetworkNotConnected)));
        Assert.NotEqual(nameof(AppResources.NetworkNotConnected), AppResources.NetworkNotConnected);
        Assert.Equal(AppResources.TempOffWholeHouseWaterService, DALSALIN.MAUI.Resources.AppResources.TempOffWholeHouseWaterService);
        Assert.Contains("\n", AppResources.GasNotification.Replace("\\n", "\n"));
        Assert.All(new[] { "DALSALIN.MAUI.SitecoreContent.SitecoreBackupContent.json", "DALSALIN.MAUI.Resx.BlankPage.html", "DALSALIN.MAUIConfig.SvcConfig.dev.json" },
            name => Assert.NotNull(assembly.GetManifestResourceStream(name)));
    }
}
