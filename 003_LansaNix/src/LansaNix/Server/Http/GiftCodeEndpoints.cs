using System.Text.Json;
using LansaNix.Server.Game;

namespace LansaNix.Server.Http;

/// `POST /gift-card/use/v2`. The body is the launcher's own JSON, unsigned:
///
///   {"account_id": 90000001, "account_token": "0", "role_id": 3,
///    "gift_card_code": "gift---2csf9E72"}
///
/// and the answer body is a bare code and message.
/// The launcher maps every answer to one of four fixed strings, so an invented
/// code or wording is a translation gap and not producible here.
public static class GiftCodeEndpoints
{
    public const string UsePath = "/gift-card/use/v2";

    /// The whole body is four short strings; an unbounded buffer lets one
    /// anonymous POST grow the heap without limit.
    public const int MaxBodyBytes = 8192;

    public static void Map(WebApplication app)
    {
        app.MapPost(UsePath, async (
            HttpRequest request, GiftCodeLimiter limiter, GiftCodeService gifts) =>
        {
            // The body is read before the limiter runs, so even a rejected request costs up to
            // MaxBodyBytes of reading.
            var body = await ReadAsync(request);
            if (!limiter.TryAcquire(request.HttpContext))
                return Reply(GiftCodeService.Answer(1971));
            if (body is null)
                return Reply(GiftCodeService.Answer(1961));

            return Reply(await gifts.RedeemAsync(body));
        });
    }

    private static IResult Reply(GiftCodeAnswer answer)
        => Results.Json(new { Code = answer.Code, Msg = answer.Message });

    /// Strict about what arrives and lenient about what it means: a missing
    /// member, or one that is neither a string nor a number, is read as absent.
    private static async Task<GiftCodeRequest?> ReadAsync(HttpRequest request)
    {
        // Declared length is checked first; the loop below still enforces the cap for chunked or
        // understated bodies.
        if (request.ContentLength > MaxBodyBytes) return null;

        using var buffer = new MemoryStream();
        var chunk = new byte[1024];
        for (int read; (read = await request.Body.ReadAsync(
                            chunk, request.HttpContext.RequestAborted)) > 0;)
        {
            // Refuses as soon as the total would pass 8192 bytes, before writing the chunk.
            if (buffer.Length + read > MaxBodyBytes) return null;
            buffer.Write(chunk, 0, read);
        }

        try
        {
            using var json = JsonDocument.Parse(buffer.ToArray());
            var root = json.RootElement;
            // Valid JSON that is not an object (array, string, number) counts as unreadable.
            if (root.ValueKind != JsonValueKind.Object) return null;

            return new GiftCodeRequest(
                Text(root, "account_id"),
                Text(root, "account_token"),
                Text(root, "role_id"),
                Text(root, "gift_card_code"));
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// A numeric id arrives unquoted from the launcher; either form is
    /// read as text.
    private static string? Text(JsonElement root, string name)
        => root.TryGetProperty(name, out var value)
            ? value.ValueKind switch
            {
                JsonValueKind.String => value.GetString(),
                JsonValueKind.Number => value.GetRawText(),
                _ => null,
            }
            : null;
}
