using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.Loader;
using Microsoft.Maui.Networking;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// Starts the app on a new phone in a process of its own, as a device does: the app keeps its
/// services in statics (App.Locator, Ioc.Default), so this assembly, the app, the host and their
/// packages are loaded anew. The lines are typed in; a line "relaunch" ends the process and opens
/// the app again in a new one on the same phone (what it keeps: Device.State).
/// The page shown at the end is returned, or with Transcript all that the phone printed.
/// </summary>
public class NewProcess() : AssemblyLoadContext
{
    public static string Session(Backend.Backend backend, bool online, params string[] lines) => Start(backend, online, false, lines);

    public static string Transcript(Backend.Backend backend, params string[] lines) => Start(backend, true, true, lines);

    static string Start(Backend.Backend backend, bool online, bool transcript, string[] lines)
    {
        string shown = "";
        object storage = null;
        for (int start = 0, end; start <= lines.Length; start = end + 1)
        {
            end = Array.IndexOf(lines, "relaunch", start) is var i and >= 0 ? i : lines.Length;
            var tests = new NewProcess().LoadFromAssemblyPath(typeof(NewProcess).Assembly.Location);
            var run = (object[])tests.GetType(typeof(NewProcess).FullName).GetMethod(nameof(Run), BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, [backend.BaseAddress.ToString(), backend.ApiKey, online, transcript, lines[start..end], storage]);
            (shown, storage) = (transcript ? shown + run[0] : (string)run[0], run[1]);
        }
        return shown;
    }

    static object[] Run(string address, string apiKey, bool online, bool transcript, string[] lines, object storage)
    {
        GlobalSetting.Instance.ChangeTo(new LocalEnvironmentSettings(new Uri(address), apiKey));
        var output = new StringWriter();
        var device = storage == null ? new Host.Device() : new Host.Device { State = ((ConcurrentDictionary<string, object>, ConcurrentDictionary<string, string>, string, bool))storage };
        var phone = new Phone(output, device);
        phone.Device.Geocoder = new Uri(new Uri(address), "geocode");
        phone.Device.NetworkAccess = online ? NetworkAccess.Internet : NetworkAccess.None;
        phone.Open(MauiProgram.CreateMauiApp);
        phone.Run(new StringReader(string.Join('\n', lines)), false);
        return [transcript ? output.ToString() : phone.CurrentPage.GetType().Name, device.State];
    }

    protected override Assembly Load(AssemblyName name)
    {
        var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
        return name.Name.StartsWith("xunit") || !File.Exists(path) ? null : LoadFromAssemblyPath(path);
    }
}
