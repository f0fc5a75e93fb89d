// The program's start here: the phone opens DALSALIN.MAUI against stubs/Backend started in-process on
// 127.0.0.1, or against the server at the address given (with its API key), and the typed lines are the user.
// dotnet run --project stubs/Host [address [api-key]]
using DALSALIN.Backend;
using DALSALIN.Host;

var backend = args.Length == 0 ? Backend.StartAsync().GetAwaiter().GetResult() : null;
if (!Console.IsInputRedirected)
{
    Console.WriteLine("(type network, biometrics or notifications lines to set the device up; any other line, such as show, opens the app)");
}
AppProcess.Run(backend?.BaseAddress ?? new Uri(args[0]), backend?.ApiKey ?? args.ElementAtOrDefault(1), Console.In, Console.Out, Console.IsInputRedirected);
backend?.DisposeAsync().AsTask().Wait();
