// Stands in for the phone's launcher and the app's process: each launch of the app runs in a process of
// its own, as on a device (the app keeps its services in statics, App.Locator and Ioc.Default, so the
// host, the app and their packages are loaded anew in an AssemblyLoadContext), on the same device and
// against the same server; a typed line "relaunch" closes the app and opens it again.
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.Loader;
using DALSALIN.MAUI;

namespace DALSALIN.Host;

public class AppProcess() : AssemblyLoadContext
{
    /// <summary>
    /// Opens the app on a new device against the server at that address; the typed lines are its user
    /// until they end. A line "relaunch" ends the app's process and opens the app again in a new one on
    /// the same device (what it keeps: Device.State). Returns the type name of the page shown at the end.
    /// </summary>
    public static string Run(Uri address, string apiKey, TextReader input, TextWriter output, bool echo)
    {
        object[] launch = [null, null, true];
        while (launch[2] is true)
        {
            var host = new AppProcess().LoadFromAssemblyPath(typeof(AppProcess).Assembly.Location);
            launch = (object[])host.GetType(typeof(AppProcess).FullName).GetMethod(nameof(Launch), BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, [address.ToString(), apiKey, input, output, echo, launch[1]]);
        }
        return (string)launch[0];
    }

    /// <summary>One launch, in a process of its own: the page it ends on, what the device keeps, and whether the user relaunches.</summary>
    static object[] Launch(string address, string apiKey, TextReader input, TextWriter output, bool echo, object state)
    {
        GlobalSetting.Instance.ChangeTo(new LocalEnvironmentSettings(new Uri(address), apiKey));
        var device = state == null ? new Device() : new Device
        {
            State = ((ConcurrentDictionary<string, object>, ConcurrentDictionary<string, string>, string, bool, bool, bool))state,
        };
        var phone = new Phone(output, device);
        device.Geocoder = new Uri(new Uri(address), "geocode");
        var relaunch = phone.Run(input, echo, MauiProgram.CreateMauiApp);
        return [phone.CurrentPage?.GetType().Name, device.State, relaunch];
    }

    protected override Assembly Load(AssemblyName name)
    {
        var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
        return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
    }
}
