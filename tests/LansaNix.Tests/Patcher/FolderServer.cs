using System.Net;
using System.Net.Sockets;

namespace LansaNix.Tests.Patcher;

/// <summary>Serves a folder's files over HTTP on loopback, as the static host of a repository would.</summary>
sealed class FolderServer : IDisposable
{
    readonly HttpListener _listener = new();

    public FolderServer(string root)
    {
        // Port 0 makes the OS pick a free port. The probe is stopped at once so that HttpListener
        // can bind that same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Uri = new Uri($"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/");
        probe.Stop();
        _listener.Prefixes.Add(Uri.ToString());
        _listener.Start();
        _ = Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context;
                // Dispose closes the listener, which makes GetContextAsync throw; the catch is
                // what ends this loop.
                try { context = await _listener.GetContextAsync(); } catch { return; }
                var path = Path.Combine(root, Uri.UnescapeDataString(context.Request.Url!.AbsolutePath.TrimStart('/')));
                if (File.Exists(path)) context.Response.OutputStream.Write(File.ReadAllBytes(path));
                else context.Response.StatusCode = 404;
                context.Response.Close();
            }
        });
    }

    public Uri Uri { get; }

    public void Dispose() => _listener.Close();
}

static class Temp
{
    public static string Folder()
    {
        // A fresh GUID folder per call keeps tests from sharing files. Nothing here deletes it.
        var path = Path.Combine(Path.GetTempPath(), "lansanix-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }
}
