/*
 * Builds the network entity records for two kinds of placed world units: a chest that carries its
 * opened flag, quality and item contents, and a plain NPC with no extra data. Entity() gives the
 * full spawn snapshot with template, position and facing. The chest's Change() gives a smaller
 * update that carries only the chest info and is flagged so that receivers read just that part.
 * Both kinds set the same entity type and camp values.
 */
namespace LansaNix.Server.Game;

using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using Romsg;

internal sealed class ChickenChestUnit : WorldUnit
{
    public required int NpcId { get; init; }
    public required string Name { get; init; }
    public int Quality { get; init; }
    public bool Opened { get; set; }
    /// <summary>
    /// Info keys the outgoing item map by each item's Guid, not by this dictionary's key.
    /// </summary>
    public Dictionary<long, ChickenItem> Items { get; } = [];
    /// <summary>
    /// Items are converted when Entity or Change is called, so each message reflects the item state
    /// at that moment.
    /// </summary>
    public required Func<ChickenItem, ItemBaseInfo> Wire { get; init; }

    private ChickenChestInfo Info()
    {
        ChickenChestInfo result = new() { IsOpened = Opened, Quality = Quality };

        foreach (ChickenItem item in Items.Values)
            result.Items[item.Guid] = Wire(item);

        return result;
    }

    /// <summary>
    /// ServerTime is stamped when the record is built, not when the unit was placed.
    /// </summary>
    public override EntityBase Entity() => new()
    {
        Uuid = (ulong)Uid,
        EntityTemplateID = (ulong)NpcId,
        EntityType = 2,
        Name = Name,
        EntityCamp = 3,
        Face = Face,
        State = EntityState.Alive,
        NotifyType = EntityBase.Types.NotifyType.All,
        ChickenChestInfo = Info(),
        MovementInfo = new MovementInfo
        {
            Pos = Pos,
            Face = Face,
            ServerTime = MonsterService.NowMs,
            MoveType = MovementType.MoveTypeNone,
        },
    };

    public EntityBase Change() => new()
    {
        Uuid = (ulong)Uid,
        ChickenChestInfo = Info(),
        NotifyType = EntityBase.Types.NotifyType.ChickenChestInfo,
    };
}

internal sealed class ChickenNpcUnit : WorldUnit
{
    public required int NpcId { get; init; }
    public required string Name { get; init; }

    public override EntityBase Entity() => new()
    {
        Uuid = (ulong)Uid,
        EntityTemplateID = (ulong)NpcId,
        EntityType = 2,
        Name = Name,
        EntityCamp = 3,
        Face = Face,
        State = EntityState.Alive,
        NotifyType = EntityBase.Types.NotifyType.All,
        MovementInfo = new MovementInfo
        {
            Pos = Pos,
            Face = Face,
            ServerTime = MonsterService.NowMs,
            MoveType = MovementType.MoveTypeNone,
        },
    };
}
