/*
 * Scans every XAML resource embedded in the app for Translate markup and checks that each key
 * found exists in the app's resx, and that three embedded files exist.
 */
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;

namespace DALSALIN.MAUI.Tests;

public class AppResourcesTests
{
    [Fact]
    public void EveryTextThePagesTranslateAndEveryFileTheCodeReadsIsThere()
    {
        var assembly = typeof(App).Assembly;
        // TranslateExtension reads the texts by this base name and shows the key itself when one is missing.
        var translate = new ResourceManager("DALSALIN.MAUI.Resx.AppResources", assembly);
        // The pattern takes the word after Translate, with or without Text= and a quote, so
        // {Translate Greeting} and {Translate Text='Greeting'} both yield Greeting.
        var keys = assembly.GetCustomAttributes<XamlResourceIdAttribute>()
            .SelectMany(xaml => Regex.Matches(new StreamReader(assembly.GetManifestResourceStream(xaml.ResourceId)).ReadToEnd(), @"Translate\s+(?:Text=)?'?(\w+)"))
            .Select(match => match.Groups[1].Value).Distinct().ToList();

        Assert.NotEmpty(keys);
        Assert.DoesNotContain(keys, key => translate.GetString(key) == null);
        Assert.All(new[] { "DALSALIN.MAUI.SitecoreContent.SitecoreBackupContent.json", "DALSALIN.MAUI.Resx.BlankPage.html", "DALSALIN.MAUIConfig.SvcConfig.dev.json" },
            name => Assert.NotNull(assembly.GetManifestResourceStream(name)));
    }
}
