using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Handheld;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Belbeza.Tests;

// the server stand-in on a free loopback port, with the app's settings pointing at it
public class ServerFixture : IDisposable
{
    readonly Process server;

    public ServerFixture()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        // this test's bin/<configuration>/net10.0 folder names the server's too
        string build = Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "../../.."), AppContext.BaseDirectory);
        string dll = Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/Server", build, "Server.dll");
        server = Process.Start(new ProcessStartInfo("dotnet", [dll, "--urls", url]) { RedirectStandardOutput = true });
        server.BeginOutputReadLine();
        using var http = new HttpClient();
        for (int i = 0; ; i++)
        {
            try { http.GetAsync(url + "/v1/Auth/GetEndpoint").Result.Dispose(); break; }
            catch (AggregateException) when (i < 300) { Thread.Sleep(100); }
        }
        Environment.SetEnvironmentVariable("LOGIN_BASE_URL", url + "/v1/");
        Environment.SetEnvironmentVariable("REST_BASE_URL", url + "/");
    }

    public void Dispose() => server.Kill();

    // a handheld started on a data folder of its own, unless one is given
    public static Phone Start(string dataFolder, out string screen)
    {
        var phone = new Phone(dataFolder ?? Directory.CreateTempSubdirectory("handheld").FullName);
        screen = phone.Start();
        return phone;
    }

    // the user logs in on the login page, then goes to Settings and picks a database
    public static string LogIn(Phone phone, string user, string password, int database = -1)
    {
        phone.Run("type txtLoginId " + user);
        phone.Run("type txtPassword " + password);
        string screen = phone.Run("tap Login");
        if (database < 0) return screen;
        phone.Run("tap Settings");
        return phone.Run("pick cbxDatabase " + database);
    }
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerFixture> { }
