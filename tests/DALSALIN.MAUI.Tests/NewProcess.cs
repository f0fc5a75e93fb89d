using System.Reflection;
using System.Runtime.Loader;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// Starts the app on a new phone in a process of its own, as the host does (stubs/Host's AppProcess:
/// the app keeps its services in statics, App.Locator and Ioc.Default, so the app, the host and their
/// packages are loaded anew). The lines are typed in; a line "relaunch" ends the process and opens the
/// app again in a new one on the same phone (what it keeps: Device.State).
/// The page shown at the end is returned, or with Transcript all that the phone printed.
/// A test that loads this assembly anew for work of its own does it in a NewProcess.
/// </summary>
public class NewProcess() : AssemblyLoadContext
{
    public static string Session(Backend.Backend backend, bool online, params string[] lines) => Start(backend, online, false, lines);

    public static string Transcript(Backend.Backend backend, params string[] lines) => Start(backend, true, true, lines);

    static string Start(Backend.Backend backend, bool online, bool transcript, string[] lines)
    {
        var output = new StringWriter();
        var input = new StringReader(string.Join('\n', online ? lines : ["network off", .. lines]));
        var shown = AppProcess.Run(backend.BaseAddress, backend.ApiKey, input, output, false);
        return transcript ? output.ToString() : shown;
    }

    protected override Assembly Load(AssemblyName name)
    {
        var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
        return name.Name.StartsWith("xunit") || !File.Exists(path) ? null : LoadFromAssemblyPath(path);
    }
}
