using Romsg;
using LansaNix.Server.Net;

namespace LansaNix.Server.Game;

/// <summary>
/// Team-tab likes on the clear scoreboard. The client renders the UI but never keeps the
/// tally: every prover reports its own copy of the scoreboard (real like counts) at the
/// finish, so the *last* claim is the canonical one, and the client applies whatever comes
/// back after its own claim. Self-likes are refused.
///
/// Boards are indexed per member: a party can switch scenes (and re-clear) before an
/// earlier scene's post-result window closes, and a like must not bleed across.
/// </summary>
public sealed class PraiseService(SessionRegistry sessions, TimeProvider clock)
{
    /// <summary>
    /// A board is only usable for two hours after Remember; older boards are dropped on the next
    /// Remember and rejected by BoardOf meanwhile.
    /// </summary>
    static readonly TimeSpan Lifetime = TimeSpan.FromHours(2);

    public const uint Praise = 82585;
    public const uint PraiseNotify = 82586;

    public const int ErrSelf = 1521;
    public const int ErrUnavailable = 1522;
    public const int ErrAlreadyLiked = 1523;

    sealed class Board
    {
        public required long Id;
        public required int Scene;
        public required HashSet<long> Members;
        public required DateTimeOffset Created;
        public Dictionary<long, HashSet<long>> LikedBy { get; } = [];
    }

    readonly Dictionary<long, Board> _boards = [];
    readonly Dictionary<long, long> _latest = [];

    /// <summary>
    /// Re-remembering an id replaces its board and clears its likes. Each member's latest board
    /// becomes this one, so likes never reach an earlier scene's board.
    /// </summary>
    public void Remember(long id, long scene, IEnumerable<long> members)
    {
        var now = clock.GetUtcNow();
        foreach (var stale in _boards.Values.Where(b => now - b.Created > Lifetime)
            .Select(b => b.Id).ToArray())
            _boards.Remove(stale);
        var board = _boards[id] = new()
        {
            Id = id, Scene = (int)scene, Members = [.. members], Created = now,
        };
        foreach (var member in board.Members)
            _latest[member] = id;
        // Removes pointers to boards just expired, so _latest cannot grow past live boards.
        foreach (var gone in _latest.Where(p => !_boards.ContainsKey(p.Value)).Select(p => p.Key).ToArray())
            _latest.Remove(gone);
    }

    /// <summary>
    /// Null when the role has no board, the board was removed, or its lifetime has passed.
    /// </summary>
    Board? BoardOf(long role) =>
        _latest.TryGetValue(role, out var id) && _boards.TryGetValue(id, out var board)
            && clock.GetUtcNow() - board.Created <= Lifetime ? board : null;

    public async Task PraiseAsync(GameSession s, MultiDungeonPraiseReq req)
    {
        // A session without a role gets id 0 and is answered with ErrUnavailable.
        var me = s.Role?.Id ?? 0;
        var board = me == 0 ? null : BoardOf(me);
        var resp = new MultiDungeonPraiseResp { Result = board == null ? ErrUnavailable : 0 };
        List<long> liked = [];
        if (board != null)
            foreach (var target in req.TargetPlayerIds.Distinct().Take(200))
            {
                var code = target == me ? ErrSelf
                    : !board.Members.Contains(target) ? ErrUnavailable
                    : board.LikedBy.GetValueOrDefault(target)?.Contains(me) == true ? ErrAlreadyLiked
                    : 0;
                if (code == 0)
                {
                    // The per-target liker set is created on first like, so a missing entry means
                    // zero likes.
                    if (!board.LikedBy.TryGetValue(target, out var by))
                        board.LikedBy[target] = by = [];
                    by.Add(me);
                    liked.Add(target);
                }
                resp.PraiseResult[target] = code;
            }
        await s.SendGameAsync(Praise, resp);
        // Nothing changed, so no party push is sent.
        if (board == null || liked.Count == 0)
            return;
        // Snapshot of sessions before the awaits below; offline members are skipped, not queued.
        foreach (var peer in sessions.All().Where(p => p.Role != null && board.Members.Contains(p.Role.Id)).ToArray())
        {
            var me2 = peer.Role!.Id;
            // PraisePlayerId names the liker only for members liked in this request; 0 for the
            // rest.
            var notify = new MultiDungeonPraiseNotify { DungeonId = board.Scene, PraisePlayerId = liked.Contains(me2) ? me : 0 };
            foreach (var member in board.Members)
                notify.PraiseInfo[member] = board.LikedBy.GetValueOrDefault(member)?.Count ?? 0;
            foreach (var (target, by) in board.LikedBy)
                if (by.Contains(me2))
                    notify.LikePlayer[target] = true;
            notify.PraisedPlayerIds.Add(board.LikedBy.GetValueOrDefault(me2)?.Order() ?? Enumerable.Empty<long>());
            // A peer whose connection dropped mid-send is skipped so the others still get the
            // update.
            try { await peer.SendGameAsync(PraiseNotify, notify); }
            catch (Exception ex) when (ex is IOException or ObjectDisposedException or System.Net.Sockets.SocketException) { }
        }
    }
}
