using System.Net;
using System.Net.Sockets;
using System.Reflection;
using DALSALIN.MAUI.Interfaces;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// An HTTP listener on 127.0.0.1 that records each request and answers with Respond.
/// </summary>
public sealed class LocalServer : IDisposable
{
    private readonly HttpListener listener = new();

    public LocalServer()
    {
        // Binding port 0 lets the system choose a free port; the probe is stopped so the
        // HttpListener can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = new Uri($"http://127.0.0.1:{port}/");
        listener.Prefixes.Add(Address.ToString());
        listener.Start();
        _ = ServeAsync();
    }

    public Uri Address { get; }

    public List<(string Method, string Path, string Authorization, string ApiKey, string Body)> Requests { get; } = new();

    /// <summary>
    /// Gets only the path, not the method or body; by default every request gets 200 with an empty
    /// body.
    /// </summary>
    public Func<string, (int Status, string Body)> Respond { get; set; } = _ => (200, "");

    private async Task ServeAsync()
    {
        while (true)
        {
            HttpListenerContext context;
            // Once Dispose closes the listener, the pending wait fails and the loop ends quietly.
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            var request = context.Request;
            string body = await new StreamReader(request.InputStream).ReadToEndAsync();
            lock (Requests) Requests.Add((request.HttpMethod, request.Url.AbsolutePath, request.Headers["Authorization"], request.Headers["x-api-key"], body));
            var (status, answer) = Respond(request.Url.AbsolutePath);
            context.Response.StatusCode = status;
            var bytes = System.Text.Encoding.UTF8.GetBytes(answer);
            await context.Response.OutputStream.WriteAsync(bytes);
            context.Response.Close();
        }
    }

    public void Dispose() => listener.Close();
}

/// <summary>
/// A signed-in user's stored credentials: only the token and the BP id are read.
/// </summary>
public class StoredCredentials : DispatchProxy
{
    private string authToken;
    private string bpid;

    public static ICredentialsService Of(string authToken, string bpid = null)
    {
        var credentials = Create<ICredentialsService, StoredCredentials>();
        ((StoredCredentials)(object)credentials).authToken = authToken;
        ((StoredCredentials)(object)credentials).bpid = bpid;
        return credentials;
    }

    /// <summary>
    /// A property read compiles to a get_ method, so only AuthToken and BPID answer; every other
    /// member returns null.
    /// </summary>
    protected override object Invoke(MethodInfo targetMethod, object[] args) =>
        targetMethod.Name == "get_AuthToken" ? authToken : targetMethod.Name == "get_BPID" ? bpid : null;
}
