using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;

namespace LansaNix.Server.Game;

// The Helper guide records. The client reads its guide progress off `DBGuideInfo`,
// whose ids name GuideConfig rows.
public sealed class GuideService(RoleStore roles, GameData data, ILogger<GuideService> log)
{
    public const uint GuideInfoSync = 5055;
    public const uint UpdateGuide = 84000;
    public const uint CompleteGuide = 31210;

    // A row id of 0 is a placeholder, never a real guide, so it is not stored as
    // finished; the sync fills empty collections with it.
    private const long Placeholder = 0;

    // Caps how many ids and records a single update may name.
    private const int MaxPerUpdate = 256;

    public async Task LoginAsync(GameSession session)
    {
        // A role without a saved record starts with a fresh one.
        session.Guides = roles.LoadGuides(session.Role.Id) is { } bytes
            ? DBGuideInfo.Parser.ParseFrom(bytes)
            : new DBGuideInfo();
        await SyncAsync(session);
    }

    public async Task UpdateAsync(GameSession session, UpdateGuideReq req)
    {
        // Reports arriving before login has loaded the record are dropped rather than starting an
        // empty one that would overwrite the saved progress.
        if (session.Guides is null) return;

        foreach (var id in req.GuideIds.Take(MaxPerUpdate))
            Finish(session, id);
        // Records are keyed by id, so a repeated id overwrites its slot; the last one in the
        // request wins.
        foreach (var (id, slot) in req.Records.Take(MaxPerUpdate))
            if (Known(id)) session.Guides.GuideFinishRecord[id] = slot;

        await SaveAndSyncAsync(session);
    }

    public async Task CompleteAsync(GameSession session, ClientCompleteGuideReq req)
    {
        if (session.Guides is null) return;
        Finish(session, req.GuildId);
        await SaveAndSyncAsync(session);
    }

    // An id must name a GuideConfig row; with no GuideConfig table loaded, every id passes.
    private bool Known(long id) =>
        data.Table("GuideConfig").Count == 0 || data.Row("GuideConfig", id).HasValue;

    // The member guard keeps a replayed report idempotent.
    private void Finish(GameSession session, long id)
    {
        if (id != Placeholder && Known(id) && !session.Guides!.FinishedGuideIds.Contains(id))
            session.Guides.FinishedGuideIds.Add(id);
    }

    private async Task SaveAndSyncAsync(GameSession session)
    {
        var guides = session.Guides!;
        // Saving before the sync means the client is only told about progress that is already
        // stored.
        roles.SaveGuides(session.Role.Id, guides.ToByteArray());
        log.LogInformation("{Name} guides done: {Guides}", session.Role.Name,
            string.Join(",", guides.FinishedGuideIds));
        await SyncAsync(session);
    }

    private static Task SyncAsync(GameSession session)
    {
        // Padding is applied to a clone so the placeholders never reach session state or the saved
        // bytes.
        var sync = session.Guides!.Clone();
        // The sync never sends an empty collection: a lone placeholder id 0 stands in for it,
        // which Finish refuses to store, so it stays out of the saved record.
        if (sync.FinishedGuideIds.Count == 0) sync.FinishedGuideIds.Add(Placeholder);
        if (sync.GuideFinishRecord.Count == 0) sync.GuideFinishRecord[Placeholder] = 0;
        return CharacterService.SyncAsync(session, GuideInfoSync, sync);
    }
}
