// The program's start here: the phone opens DALSALIN.MAUI against stubs/Backend started in-process on
// 127.0.0.1, or against the server at the address given (with its API key), and the typed lines are the user.
// dotnet run --project stubs/Host [address [api-key]]
using DALSALIN.Backend;
using DALSALIN.Host;
using DALSALIN.MAUI;

var backend = args.Length == 0 ? Backend.StartAsync().GetAwaiter().GetResult() : null;
GlobalSetting.Instance.ChangeTo(new LocalEnvironmentSettings(backend?.BaseAddress ?? new Uri(args[0]), backend?.ApiKey ?? args.ElementAtOrDefault(1)));
var phone = new Phone(Console.Out);
phone.Device.Geocoder = new Uri(backend?.BaseAddress ?? new Uri(args[0]), "geocode");
phone.Open(MauiProgram.CreateMauiApp);
phone.Run(Console.In, Console.IsInputRedirected);
backend?.DisposeAsync().AsTask().Wait();
