using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;

namespace Syletix.Mobile.Tests.Harness;

/// <summary>
/// The server stand-in (stubs/SyletixServer) run as a child process on a free port of 127.0.0.1,
/// with the sample data, changed by the test where it needs other data.
/// </summary>
public sealed class Server : IDisposable
{
    private readonly Process _process;

    private Server(Process process, string url)
    {
        _process = process;
        Url = url;
    }

    public string Url { get; }

    private List<string> Log { get; } = new();

    /// <summary>Whether the server logged the text (it logs device authorization requests).</summary>
    public bool Logged(string text)
    {
        lock (Log)
            return Log.Any(l => l != null && l.Contains(text));
    }

    private static string Setting(string key) =>
        typeof(Server).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == key).Value;

    public static async Task<Server> Start(string folder, Action<JsonObject> editData = null)
    {
        var data = JsonNode.Parse(File.ReadAllText(Setting("SampleData"))).AsObject();
        editData?.Invoke(data);
        var dataFile = Path.Combine(folder, "server-data.json");
        File.WriteAllText(dataFile, data.ToJsonString());

        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var url = $"http://127.0.0.1:{port}";

        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        // Diagnostics uploads are written under the server's temporary folder.
        start.Environment["TMPDIR"] = folder;
        foreach (var arg in new[] { Setting("ServerDll"), "--urls", url, "--data", dataFile, "--Logging:LogLevel:Default=Warning", "--Logging:LogLevel:SyletixServer=Information" })
            start.ArgumentList.Add(arg);
        var process = Process.Start(start);
        var server = new Server(process, url);
        process.OutputDataReceived += (_, e) =>
        {
            lock (server.Log)
                server.Log.Add(e.Data);
        };
        process.ErrorDataReceived += (_, _) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();

        using var http = new HttpClient();
        for (var tries = 0; ; tries++)
        {
            try
            {
                (await http.GetAsync(url + "/domain/get-flags")).EnsureSuccessStatusCode();
                return server;
            }
            catch (HttpRequestException) when (tries < 300 && !process.HasExited)
            {
                await Task.Delay(50);
            }
        }
    }

    /// <summary>
    /// What another device of the user sends or reads: a token, then the request.
    /// </summary>
    public async Task<JsonNode> Call(string user, string password, HttpMethod method, string route, JsonNode body = null)
    {
        using var http = new HttpClient { BaseAddress = new Uri(Url) };
        var grant = await http.PostAsync("/token", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "password", ["username"] = user, ["password"] = password, ["device_id"] = "demo-device"
        }));
        var token = (await grant.Content.ReadFromJsonAsync<JsonObject>())["access_token"].ToString();
        var request = new HttpRequestMessage(method, route) { Content = body == null ? null : JsonContent.Create(body) };
        request.Headers.Add("Authorization", "bearer " + token);
        var response = await http.SendAsync(request);
        response.EnsureSuccessStatusCode();
        var text = await response.Content.ReadAsStringAsync();
        return text.Length == 0 ? null : JsonNode.Parse(text);
    }

    public Task<JsonNode> Get(string route, string user = "tech", string password = "tech123") =>
        Call(user, password, HttpMethod.Get, route);

    public void Dispose()
    {
        try
        {
            _process.Kill(entireProcessTree: true);
            _process.WaitForExit(5000);
        }
        catch (InvalidOperationException)
        {
        }
        _process.Dispose();
    }
}
