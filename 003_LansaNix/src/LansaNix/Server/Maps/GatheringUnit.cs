using Google.Protobuf;
using LansaNix.Server;

namespace LansaNix.Server.Maps;

/// <summary>A gathering node's content-declared properties plus persisted collection state.</summary>
public sealed class GatheringUnit : WorldUnit
{
    public required GatheringSpawnPoint Source { get; init; }
    /// <summary>Persisted per-graph pool identity: respawn keeps the same pool instead of refilling it.</summary>
    public required string GenerationId { get; init; }
    public required int NpcId { get; init; }
    public required long CollectionId { get; init; }
    public required int InteractionId { get; init; }
    public required string Name { get; init; }
    public required int Camp { get; init; }
    public required float InteractDistance { get; init; }
    /// <summary>Positive ⇔ <c>EntityCount</c>: one budget shared by every player.</summary>
    public required int SharedLimit { get; init; }
    /// <summary><c>PersonalEntityCount</c> (0 = infinite): picks allowed per player per pool.</summary>
    public required int PersonalLimit { get; init; }
    /// <summary><c>CollectionTime</c> (seconds): this player's picks inside it still count against the cap.</summary>
    public required int CooldownSeconds { get; init; }
    public required long BornTimeMs { get; init; }

    public int TotalCollectCount { get; set; }
    /// <summary>True once a positive shared budget has been used up; a zero budget never depletes.</summary>
    public bool Depleted => SharedLimit > 0 && TotalCollectCount >= SharedLimit;
    public Dictionary<long, int> PersonalCounts { get; } = new();
    public Dictionary<long, long> Cooldowns { get; } = new();

    public Romsg.CollectionInfo Collection()
    {
        var collection = new Romsg.CollectionInfo { PointConfigId = Source.Id, TotalCollectCount = TotalCollectCount };
        // Zero keys are always written first so both maps are present even when no player has
        // collected; player 0's entry is overwritten if it exists in the dictionaries.
        collection.CollectCd[0] = 0;
        collection.CollectCountByPlayer[0] = 0;
        // Cooldown values are sent as stored, as end times, not remaining durations.
        foreach (var (player, until) in Cooldowns) collection.CollectCd[player] = until;
        foreach (var (player, count) in PersonalCounts) collection.CollectCountByPlayer[player] = count;
        return collection;
    }

    public override Romsg.EntityBase Entity() => new()
    {
        Uuid = (ulong)Uid, EntityTemplateID = (ulong)NpcId, EntityType = (int)Romsg.EntityType.Drop,
        State = Romsg.EntityState.Alive, Name = Name, EntityCamp = Camp, Face = Face, BornTimeMs = BornTimeMs,
        MovementInfo = new Romsg.MovementInfo
        { Pos = Pos, Face = Face, ServerTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
        CollectionInfo = Collection(), NotifyType = Romsg.EntityBase.Types.NotifyType.All,
    };

    /// <summary>
    /// A partial update: only the identity and collection state, with NotifyType telling the client
    /// to apply just the collection info.
    /// </summary>
    public Romsg.EntityBase CollectionChange() => new()
    {
        Uuid = (ulong)Uid, CollectionInfo = Collection(), NotifyType = Romsg.EntityBase.Types.NotifyType.CollectionInfo,
    };
}
