/*
 * Wraps one HTTP transfer so its headers, byte count, duration and outcome reach
 * DownloadDiagnostics under a shared random transfer id. Callers read through ReadAsync, call
 * Complete only once the body is fully accepted, and then dispose the object. Dispose writes the
 * final record with whatever outcome was last set, so a transfer that ends without Complete and
 * without an error stays "incomplete".
 */
using System.Diagnostics;
using System.Net.Http;

namespace LansaNix.Patcher;

public sealed class DownloadReadException(string message, Exception inner) : IOException(message, inner);

internal sealed class DownloadRead(string kind, TimeSpan timeout) : IDisposable
{
    private readonly Stopwatch clock = Stopwatch.StartNew();
    private readonly string id = Guid.NewGuid().ToString("N");
    private long bytes;
    private string outcome = "incomplete";

    public void Headers(HttpResponseMessage response)
    {
        // Request headers are intentionally not recorded; we don't want to preserve IP addresses.
        DownloadDiagnostics.Record(kind, "headers", milliseconds: clock.ElapsedMilliseconds,
            status: (int)response.StatusCode,
            ray: response.Headers.TryGetValues("CF-Ray", out var ray) ? ray.FirstOrDefault() : null,
            transfer: id, serverRequest: response.Headers.TryGetValues("X-Download-Request-ID", out var server) ? server.FirstOrDefault() : null);
    }

    public async ValueTask<int> ReadAsync(Stream stream, Memory<byte> buffer, CancellationToken ct)
    {
        // A new linked source is made on each call, so the timeout restarts per read and bounds
        // silence between chunks rather than the whole download.
        using var idle = CancellationTokenSource.CreateLinkedTokenSource(ct);
        idle.CancelAfter(timeout);
        // The filter separates an idle timeout from the caller's own cancellation. Only when the
        // caller's token is still live and the local one fired does the read become a
        // DownloadReadException, which the retry logic treats as transient.
        try { var read = await stream.ReadAsync(buffer, idle.Token); bytes += read; return read; }
        catch (OperationCanceledException exception) when (!ct.IsCancellationRequested && idle.IsCancellationRequested)
            { outcome = "idle-timeout"; throw new DownloadReadException("Download stopped receiving data.", exception); }
        catch (OperationCanceledException) { outcome = "cancelled"; throw; }
        catch (IOException exception) { outcome = "network-read"; throw new DownloadReadException("Download connection failed.", exception); }
    }

    public void Complete() => outcome = "complete";
    public void Dispose() => DownloadDiagnostics.Record(kind, outcome, bytes,
        clock.ElapsedMilliseconds, transfer: id);
}
