/*
 * Declares data types nested in CharacterService: delegate pairs for persisting and applying a
 * change, a mutable exchange scope tied to a session, and immutable records and structs describing
 * awards, memoized stats and goods.
 */
using Google.Protobuf.WellKnownTypes;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using System.Collections.Concurrent;

namespace LansaNix.Server.Game;

public sealed partial class CharacterService
{
    internal sealed partial record FirstCardSightPlan(
        Action<RoleItemPlanBuilder> Persist,
        Action Apply);

    /// <summary>
    /// Starts with Active true and Committed false; the persist and publish delegates are fixed at
    /// construction.
    /// </summary>
    private sealed class LifeItemExchangeScope(
        GameSession session,
        Action<RoleItemPlanBuilder> persist,
        Action publish)
    {
        public GameSession Session { get; } = session;
        public Action<RoleItemPlanBuilder> Persist { get; } = persist;
        public Action Publish { get; } = publish;
        public bool Active { get; set; } = true;
        public bool Committed { get; set; }
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public Action<GameSession>[]? PendingStateChanged { get; set; }
    }

    public sealed record OwnedAwardSource(
        string CommandKind,
        string SourceKey,
        object Outcome);

    /// <summary>
    /// Record equality covers every field, but Buffs is an array, so it compares by reference, not
    /// by content.
    /// </summary>
    private sealed record StatsMemoEntry(
        long Tick,
        RoleProgress Progress,
        int Career,
        long Level,
        int S0, int S1, int S2, int S3, int S4, int S5,
        int ItemCount,
        long SpeedBonus,
        long Mount,
        long? CurrentHp,
        long StatusBits,
        bool Dead,
        ActiveBuff[] Buffs,
        StatSheet Sheet);

    internal readonly record struct AttributedGood(
        int Entry,
        int Count,
        int BindType,
        long BindExpire,
        int CardType);

    /// <summary>
    /// Pieces is a List, so record struct equality compares the list reference, not its items.
    /// </summary>
    private readonly record struct ShownGood(
        int Entry,
        int Count,
        int Bind,
        List<InvItem> Pieces);
}
