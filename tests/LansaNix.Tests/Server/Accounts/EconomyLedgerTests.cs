using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using LansaNix.Server;
using LansaNix.Server.Accounts;
using LansaNix.Server.Economy;

namespace LansaNix.Tests.Server.Accounts;

public sealed class EconomyLedgerTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("lansanix-ledger-").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    /// <summary>Fires every wait shorter than <see cref="Hold"/> at once and keeps the longer one
    /// (the sweep's interval) pending, so one sweep pass runs without real waiting.</summary>
    private sealed class SweepClock(DateTimeOffset now) : TimeProvider
    {
        /// <summary>
        /// Any wait shorter than an hour fires at once. The sweep's 1000-minute interval is longer,
        /// so it parks and ends the test's wait instead.
        /// </summary>
        public static readonly TimeSpan Hold = TimeSpan.FromHours(1);
        /// <summary>
        /// Continuations run asynchronously, so the test does not resume on the thread that is
        /// inside the sweep's CreateTimer call.
        /// </summary>
        public readonly TaskCompletionSource Parked = new(TaskCreationOptions.RunContinuationsAsynchronously);
        /// <summary>
        /// Time never advances: every read sees the same instant.
        /// </summary>
        public override DateTimeOffset GetUtcNow() => now;
        public override ITimer CreateTimer(TimerCallback callback, object? state, TimeSpan dueTime, TimeSpan period)
        {
            // The callback goes to the thread pool, so CreateTimer returns before the callback
            // runs.
            if (dueTime < Hold) ThreadPool.QueueUserWorkItem(_ => callback(state));
            else Parked.TrySetResult();
            // Change and Dispose do nothing, so a timer never fires a second time.
            return new Pending();
        }
        private sealed class Pending : ITimer
        {
            public bool Change(TimeSpan dueTime, TimeSpan period) => true;
            public void Dispose() { }
            public ValueTask DisposeAsync() => ValueTask.CompletedTask;
        }
    }

    /// <summary>
    /// The key depends only on the role, so two calls with the same gold describe the same outcome,
    /// and a different gold is a conflicting outcome.
    /// </summary>
    private static DungeonRewardObligation Obligation(long role, int gold) => new()
    {
        Key = $"dungeon/test/1/{role}", RoleId = role, RoomId = 1, SceneEntry = 20001, Success = true,
        DurationMs = 60_000, NewRecord = false, BaseState = [], NextState = [],
        // Entry 100 is EXP: carried by the obligation but never a ledger leg.
        Goods = [new(5, gold, 0, EconomyAssetKind.Currency), new(100, 7, 0, EconomyAssetKind.Item)],
        GuildId = 0, AuctionSourceType = 0, PlayBook = 0, AuctionTiers = [], RequiresKill = false, KillSourceKey = "",
    };

    private List<object?[]> Rows(string sql)
    {
        // Without pooling, no handle is left open on the file after the query, so Dispose can
        // delete the folder.
        using var db = new SqliteConnection($"Data Source={Path.Combine(_dir, "lansanix.db")};Mode=ReadOnly;Pooling=False");
        db.Open();
        using var command = db.CreateCommand();
        command.CommandText = sql;
        using var reader = command.ExecuteReader();
        var rows = new List<object?[]>();
        while (reader.Read())
        {
            var row = new object?[reader.FieldCount];
            // GetValues takes a non-nullable object[]; the ! only silences that warning.
            reader.GetValues(row!);
            rows.Add(row);
        }
        return rows;
    }

    [Fact]
    public async Task A_frozen_reward_is_earned_once_in_the_ledger_and_its_receipt_survives_the_retention_sweep()
    {
        // BatchSize 1 makes the sweep compact in single-row batches; IntervalMinutes 1000 is over
        // SweepClock.Hold, so the second pass parks.
        var options = Options.Create(new ServerOptions
        {
            DataDir = _dir,
            ReceiptRetention = new() { Days = 2, BatchSize = 1, IntervalMinutes = 1000 },
        });
        using var store = new AccountStore(options);
        var role = new RoleStore(store).Create("Erin", 1, "Delver", 0, 1, 1);
        var obligations = new DungeonObligationStore(store);

        await obligations.FreezeAsync([Obligation(role.Id, 30)]);
        Assert.Single(obligations.Pending(role.Id));
        var receipt = Assert.Single(Rows("SELECT operation_id,command_kind,leg_count,source_key FROM operation_receipt"));
        // The source key is the obligation key with /earned added. The leg count is 1 because the
        // EXP entry carries no leg.
        Assert.Equal(("dungeon-obligation-earn", 1L, $"dungeon/test/1/{role.Id}/earned"), (receipt[1], receipt[2], receipt[3]));
        var leg = Assert.Single(Rows("SELECT owner_id,asset_kind,asset_id,delta,compartment_kind,leg_kind,reason_code FROM economy_entry"));
        // owner_id is stored as text and the numbers come back as long, so the expected row is
        // built to match.
        Assert.Equal(new object?[] { role.Id.ToString(), (long)EconomyAssetKind.Currency, 5L, 30L,
            (long)EconomyCompartment.Pending, (long)EconomyLegKind.Source, (long)EconomyReason.ActivityReward }, leg);

        // A retry of the same outcome is accepted without a second receipt; another outcome for
        // the same source is refused.
        await obligations.FreezeAsync([Obligation(role.Id, 30)]);
        // Gold 31 instead of 30 is a different outcome for the same key.
        await Assert.ThrowsAsync<InvalidOperationException>(() => obligations.FreezeAsync([Obligation(role.Id, 31)]));
        Assert.Single(Rows("SELECT 1 FROM operation_receipt"));

        // Ten days on, a two-day retention shortens the receipt body but keeps the receipt, its
        // source claim and its ledger leg, so the retry still proves the earning.
        var clock = new SweepClock(DateTimeOffset.UtcNow.AddDays(10));
        // With the clock ten days ahead, the receipt is past the two-day retention.
        var sweep = new ReceiptRetention(options, store, clock, NullLogger<ReceiptRetention>.Instance);
        await sweep.StartAsync(CancellationToken.None);
        // Parked completes when the sweep asks for its long interval, which means one pass has
        // finished. The 30-second bound makes a hang fail the test instead of stalling it.
        await clock.Parked.Task.WaitAsync(TimeSpan.FromSeconds(30));
        await sweep.StopAsync(CancellationToken.None);
        var compacted = Assert.Single(Rows("SELECT intent_payload,length(outcome),child_receipts,before_revisions FROM operation_receipt"));
        // intent_payload and child_receipts become the bytes of "compacted", outcome becomes empty
        // and before_revisions becomes an empty string.
        Assert.Equal(new object?[] { "compacted"u8.ToArray(), 0L, "compacted"u8.ToArray(), "" }, compacted);
        Assert.Single(Rows("SELECT 1 FROM operation_source"));
        Assert.Single(Rows("SELECT 1 FROM economy_entry"));
        // This must not throw: the retry is still recognised after compaction.
        await obligations.FreezeAsync([Obligation(role.Id, 30)]);
    }
}
