/*
 * A named service called asynchronously by method name per session, taking and returning untyped
 * objects.
 */
namespace LansaNix.Server.Micro;

public interface IMicroService
{
    string Name { get; }

    ValueTask<object> InvokeAsync(MicroSession session, string method, object args);
}
