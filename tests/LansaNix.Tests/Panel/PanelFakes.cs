using System.Net;
using System.Net.Sockets;
using System.Reflection;
using LansaNix.Panel;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;

namespace LansaNix.Tests.Panel;

/// <summary>An interface answered by the handlers a test sets, by member name; any other member
/// answers its type's default (a finished task for async members).</summary>
public class Fake<T> : DispatchProxy where T : class
{
    public Dictionary<string, Func<object?[], object?>> On { get; } = new();

    public static (T Face, Fake<T> Fake) Make()
    {
        var face = Create<T, Fake<T>>();
        return (face, (Fake<T>)(object)face);
    }

    protected override object? Invoke(MethodInfo? method, object?[]? args)
    {
        var type = method!.ReturnType;
        var result = On.TryGetValue(method.Name.Replace("get_", ""), out var on) ? on(args ?? []) : null;
        if (type == typeof(Task)) return Task.CompletedTask;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
        {
            var inner = type.GetGenericArguments()[0];
            return typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(inner)
                .Invoke(null, [result ?? (inner.IsValueType ? Activator.CreateInstance(inner) : null)]);
        }
        return result ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
    }
}

/// <summary>A PanelSite on a loopback port, mapped the way the server maps it, over fakes of the
/// server's side.</summary>
public sealed class FakePanel : IAsyncDisposable
{
    public Fake<IPanelBackend> Backend { get; }
    public Fake<IPanelOperations> Ops { get; }
    public Uri Address { get; }
    private readonly WebApplication _app;

    public FakePanel()
    {
        var (backend, b) = Fake<IPanelBackend>.Make();
        var (ops, o) = Fake<IPanelOperations>.Make();
        Backend = b;
        Ops = o;
        b.On["Accepting"] = _ => true;
        b.On["TryAcquireCredentialCheck"] = _ => true;
        b.On["Info"] = _ => new PanelServerInfo("Test", "local", "1.0", DateTimeOffset.UtcNow.AddMinutes(-1));
        b.On["CountsAsync"] = _ => new PanelCounts(1, 2);
        b.On["VerifyAsync"] = a => (string)a[1]! == "secret" ? a[0] : null;
        o.On["TwoFactorAsync"] = _ => new PanelTwoFactor(false, false, 0);

        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Address = new Uri($"http://127.0.0.1:{port}");

        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(Address.ToString());
        builder.Services.AddSingleton(new PanelSite(new PanelOptions(), backend, Fake<IPanelAdminTools>.Make().Face,
            ops, Fake<IPanelUpdates>.Make().Face, TimeProvider.System, NullLogger<PanelSite>.Instance));
        _app = builder.Build();
        PanelSite.Map(_app, port);
        _app.StartAsync().GetAwaiter().GetResult();
    }

    public HttpClient Client() => new(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = Address };

    public async ValueTask DisposeAsync() => await _app.DisposeAsync();
}
