/*
 * Validates an earned-reward receipt against a frozen dungeon reward obligation stored in SQLite,
 * and supplies helpers for opening a read-only connection, binding commands to the caller's
 * transaction, matching lot sources to batch sources, and an integer max-flow used for escrow
 * authorization. ValidateEarnedObligation loads the obligation row for the same role, then
 * requires the outcome bytes, the JSON proof, the decoded state, an optional terminal kill, the
 * EXP totals and the credited goods to agree. Any mismatch throws InvalidDataException. Every
 * query goes through Command, so it reads within the caller's transaction.
 */
using System.Data.Common;
using System.Security.Cryptography;
using Microsoft.Data.Sqlite;
namespace LansaNix.Server.Economy;
public static partial class EconomyLedgerReader
{
    /// <summary>
    /// Amounts carries a debit flag for each entry, and only the non-debit entries are compared
    /// with the frozen holdings.
    /// </summary>
    private sealed record ParsedIntent(
        IReadOnlyList<(EconomyAsset Asset, bool Debit, System.Numerics.BigInteger Amount)> Amounts,
        EconomyRewardEvidence RewardEvidence);
    private static void ValidateEarnedObligation(
        SqliteConnection db, SqliteTransaction tx, string sourceKey, long role, long earnedSequence,
        long throughInclusive, ParsedIntent intent, byte[] intentPayload, byte[] outcome)
    {
        if (!sourceKey.EndsWith("/earned", StringComparison.Ordinal))
            throw new InvalidDataException("Earned obligation source suffix is invalid.");
        // The obligation key is the source key without its suffix, so "dungeon/7/earned" becomes
        // "dungeon/7".
        var obligationKey = sourceKey[..^"/earned".Length];
        using var c = Command(db, tx, "SELECT role_id,activated,state FROM dungeon_reward_obligation WHERE source_key=$key");
        c.Parameters.AddWithValue("$key", obligationKey);
        using var r = c.ExecuteReader();
        // The row must exist, belong to the same role and have activated = 1. Only the first row
        // returned is read.
        if (!r.Read() || r.GetInt64(0) != role || r.GetInt64(1) != 1)
            throw new InvalidDataException("Earned receipt has no matching frozen obligation.");
        var state = (byte[])r.GetValue(2);
        // The outcome must be exactly the SHA-256 of the raw stored state bytes.
        var stateHash = SHA256.HashData(state);
        if (!outcome.AsSpan().SequenceEqual(stateHash))
            throw new InvalidDataException("Earned outcome differs from frozen obligation state.");
        using var intentDocument = System.Text.Json.JsonDocument.Parse(intentPayload);
        var proof = intentDocument.RootElement;
        // Convert.ToHexString produces uppercase hex and the comparison is ordinal, so a proof
        // holding lowercase hex is rejected.
        if (proof.GetProperty("FrozenStateHash").GetString() != Convert.ToHexString(stateHash)
            || proof.GetProperty("RequestFingerprint").GetString() != Convert.ToHexString(stateHash))
            throw new InvalidDataException("Earned intent fingerprint differs from frozen state.");
        // The decoded state is checked again so that a row whose payload names another key or role
        // cannot be reused.
        var frozen = EconomyDungeonPending.Decode(state);
        if (frozen.Key != obligationKey || frozen.RoleId != role)
            throw new InvalidDataException("Earned source identity differs from frozen state.");
        if (frozen.RequiresKill)
        {
            if (string.IsNullOrWhiteSpace(frozen.KillSourceKey))
                throw new InvalidDataException("Activated dungeon entitlement has no terminal kill source.");
            // Exactly one kill receipt must fall in the window (earnedSequence, throughInclusive].
            // Zero kills and duplicate kills are both rejected.
            using var killCount = Command(db, tx, """
                SELECT COUNT(*) FROM operation_receipt
                WHERE command_kind='monster-kill' AND source_key=$source
                  AND commit_seq>$earned AND commit_seq<=$through
                """);
            killCount.Parameters.AddWithValue("$source", frozen.KillSourceKey);
            killCount.Parameters.AddWithValue("$earned", earnedSequence);
            killCount.Parameters.AddWithValue("$through", throughInclusive);
            if ((long)killCount.ExecuteScalar()! != 1)
                throw new InvalidDataException("Earned dungeon entitlement has no committed terminal kill.");
        }
        // Multiple base (entry 100) or job (entry 101) EXP goods are summed before they are
        // compared with the proof.
        var baseExp = frozen.Goods.Where(g => g.Entry == 100).Sum(g => (long)g.Count);
        var jobExp = frozen.Goods.Where(g => g.Entry == 101).Sum(g => (long)g.Count);
        if (proof.GetProperty("PendingBaseExp").GetInt64() != baseExp
            || proof.GetProperty("PendingJobExp").GetInt64() != jobExp)
            throw new InvalidDataException("Earned EXP obligation differs from frozen state.");
        // Both sides are grouped by asset and summed as BigInteger, so split entries compare by
        // their totals. For example, holdings of 5 and 3 for one asset match a single credit of 8.
        // Debits are ignored.
        var expected = EconomyDungeonPending.Holdings(frozen)
            .GroupBy(h => h.Asset).ToDictionary(g => g.Key, g => g.Aggregate(System.Numerics.BigInteger.Zero, (sum, h) => sum + h.Quantity));
        var actual = intent.Amounts.Where(a => !a.Debit)
            .GroupBy(a => a.Asset).ToDictionary(g => g.Key, g => g.Aggregate(System.Numerics.BigInteger.Zero, (sum, a) => sum + a.Amount));
        // With equal counts and every expected key matched, the two key sets are identical, so any
        // extra credited asset fails, even one with amount 0.
        if (expected.Count != actual.Count || expected.Any(kv => !actual.TryGetValue(kv.Key, out var amount) || amount != kv.Value))
            throw new InvalidDataException("Earned pending goods differ from frozen state.");
    }
    /// <summary>
    /// Combines read-only mode, a private cache and no pooling with query_only, so statements on
    /// this connection cannot write. The caller owns and disposes the returned connection.
    /// </summary>
    internal static SqliteConnection Open(string path)
    {
        var c = new SqliteConnection(new SqliteConnectionStringBuilder
        {
            DataSource = path,
            Mode = SqliteOpenMode.ReadOnly,
            Cache = SqliteCacheMode.Private,
            Pooling = false
        }.ToString());
        c.Open();
        using var p = c.CreateCommand();
        p.CommandText = "PRAGMA query_only=ON";
        p.ExecuteNonQuery();
        return c;
    }
    /// <summary>
    /// The caller disposes the command. Binding tx keeps every read inside one consistent snapshot.
    /// </summary>
    internal static SqliteCommand Command(SqliteConnection db, SqliteTransaction tx, string sql)
    {
        var c = db.CreateCommand();
        c.Transaction = tx;
        c.CommandText = sql;
        return c;
    }
    /// <summary>
    /// The lot source must be the batch source, a colon, and a canonical non-negative int. "b:7"
    /// matches "b", while "b:07", "b:+7", "b: 7" and values above int.MaxValue do not.
    /// </summary>
    internal static bool IsLotForBatch(string lotSource, string batchSource)
    {
        if (!lotSource.StartsWith(batchSource + ":", StringComparison.Ordinal))
            return false;
        var suffix = lotSource[(batchSource.Length + 1)..];
        return int.TryParse(suffix, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var canonical)
               && canonical >= 0
               && suffix == canonical.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
    // Integer max-flow using breadth-first augmenting paths; arithmetic is
    // checked and the search is iterative rather than recursive.
    private sealed class EscrowAuthorizationFlow
    {
        /// <summary>
        /// Adjacency lists where each forward edge is paired with a zero-capacity reverse residual
        /// edge.
        /// </summary>
        private readonly List<Edge>[] _graph;
        private sealed class Edge
        {
            internal int Target;
            internal int Reverse;
            internal long Capacity;
            public Edge(int target, int reverse, long capacity)
            {
                Target = target; Reverse = reverse; Capacity = capacity;
            }
        }
        public EscrowAuthorizationFlow(int nodes) => _graph = Enumerable.Range(0, nodes).Select(_ => new List<Edge>()).ToArray();
        internal void Add(int from, int to, long capacity)
        {
            if (capacity <= 0) return;
            // Each edge stores the index of its partner in the other list, so the two edges of a
            // pair can find each other in constant time. Non-positive capacities add no edges.
            _graph[from].Add(new Edge(to, _graph[to].Count, capacity));
            _graph[to].Add(new Edge(from, _graph[from].Count - 1, 0));
        }
        internal long MaxFlow(int source, int sink)
        {
            long flow = 0;
            // For each node, records the predecessor node and the index of the edge used to reach
            // it in the current search.
            var parent = new (int Node, int Edge)[_graph.Length];
            while (true)
            {
                Array.Fill(parent, (-1, -1));
                var queue = new Queue<int>();
                queue.Enqueue(source);
                parent[source] = (source, -1);
                // The search stops as soon as the sink is labelled, which yields a shortest
                // augmenting path.
                while (queue.Count != 0 && parent[sink].Node < 0)
                {
                    var node = queue.Dequeue();
                    for (var i = 0; i < _graph[node].Count; i++)
                    {
                        var edge = _graph[node][i];
                        if (edge.Capacity <= 0 || parent[edge.Target].Node >= 0) continue;
                        parent[edge.Target] = (node, i);
                        queue.Enqueue(edge.Target);
                    }
                }
                // Returns the total flow once no residual path reaches the sink.
                if (parent[sink].Node < 0) return flow;
                // The bottleneck is the smallest residual capacity on the path. With capacities 5,
                // 3 and 7, used is 3, the forward edges fall to 2, 0 and 4, and each reverse edge
                // gains 3.
                long used = long.MaxValue;
                for (int n = sink; n != source; n = parent[n].Node)
                    used = Math.Min(used, _graph[parent[n].Node][parent[n].Edge].Capacity);
                for (int n = sink; n != source; n = parent[n].Node)
                {
                    var (node, edgeIndex) = parent[n];
                    var edge = _graph[node][edgeIndex];
                    edge.Capacity -= used;
                    // Checked arithmetic throws OverflowException instead of wrapping when reverse
                    // capacity or total flow exceeds long.MaxValue.
                    _graph[n][edge.Reverse].Capacity = checked(_graph[n][edge.Reverse].Capacity + used);
                }
                flow = checked(flow + used);
            }
        }
    }
}
