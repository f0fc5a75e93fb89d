using System.Reflection;
using System.Runtime.Loader;
using Microsoft.Maui.Networking;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// Starts the app on a new phone in a process of its own, as a device does: the app keeps its
/// services in statics (App.Locator, Ioc.Default), so this assembly, the app, the host and their
/// packages are loaded anew. The lines are typed in; the page shown at the end is returned, or
/// with Transcript all that the phone printed.
/// </summary>
public class NewProcess() : AssemblyLoadContext
{
    public static string Session(Backend.Backend backend, bool online, params string[] lines) => Start(backend, online, false, lines);

    public static string Transcript(Backend.Backend backend, params string[] lines) => Start(backend, true, true, lines);

    static string Start(Backend.Backend backend, bool online, bool transcript, string[] lines)
    {
        var tests = new NewProcess().LoadFromAssemblyPath(typeof(NewProcess).Assembly.Location);
        return (string)tests.GetType(typeof(NewProcess).FullName).GetMethod(nameof(Run), BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, [backend.BaseAddress.ToString(), backend.ApiKey, online, transcript, lines]);
    }

    static string Run(string address, string apiKey, bool online, bool transcript, string[] lines)
    {
        GlobalSetting.Instance.ChangeTo(new LocalEnvironmentSettings(new Uri(address), apiKey));
        var output = new StringWriter();
        var phone = new Phone(output);
        phone.Device.Geocoder = new Uri(new Uri(address), "geocode");
        phone.Device.NetworkAccess = online ? NetworkAccess.Internet : NetworkAccess.None;
        phone.Open(MauiProgram.CreateMauiApp);
        phone.Run(new StringReader(string.Join('\n', lines)), false);
        return transcript ? output.ToString() : phone.CurrentPage.GetType().Name;
    }

    protected override Assembly Load(AssemblyName name)
    {
        var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
        return name.Name.StartsWith("xunit") || !File.Exists(path) ? null : LoadFromAssemblyPath(path);
    }
}
