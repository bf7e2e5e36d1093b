namespace LansaNix.Server.Game;

using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;

/// <summary>The settlement of one acquisition — a kill, a quest item or gain, a task grant or card: its derived identity,
/// the hooks the delivery runs around the durable grant, and the client's presentation, which fires after the commit.</summary>
public sealed class RewardSettlement
{
    // OperationId is derived from SourceKey alone, so recovery can recompute it from the durable record.
    public RewardSettlement(string sourceKey, string commandKind, bool autoDecompose = false)
    {
        SourceKey = sourceKey;
        CommandKind = commandKind;
        // Hex of a SHA-256 over the UTF-8 source key: equal keys always give the same id, and a
        // different key a different id in practice.
        OperationId = "reward-" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(sourceKey)));
        // Stamped once at construction, so later retries of the same settlement keep its original
        // effective time.
        EffectiveUtcMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        AutoDecompose = autoDecompose;
    }

    public string SourceKey { get; }
    public string CommandKind { get; }
    public string OperationId { get; }
    public long EffectiveUtcMs { get; }
    public bool AutoDecompose { get; }
    /// <summary>Set only once the Receipt is durable.</summary>
    public bool Committed { get; internal set; }
    /// <summary>The durable commit threw, so whether it landed is unknown — Presentation must not fire even if a racing
    /// command later makes Committed true.</summary>
    internal bool OutcomeUnknown { get; set; }

    /// <summary>When the presentation must follow a later command, the producer defers it here instead of firing.</summary>
    internal bool DeferPresentation { get; set; }

    /// <summary>
    /// Run by PresentAsync only; it is left unset when DeferPresentation hands the notice to a
    /// later command.
    /// </summary>
    internal System.Func<Task>? Presentation { get; set; }
    internal List<(int Item, int Count)> AdditionalGoods { get; } = new();
    internal System.Action? BeforeAdditionalGoods { get; set; }
    /// <summary>Rows the effect adds to the transaction the source already opened.</summary>
    internal System.Action<RoleItemPlanBuilder>? Enlist { get; set; }
    /// <summary>Enrolled after the cards land.</summary>
    internal System.Action<RoleItemPlanBuilder>? EnlistAfterCards { get; set; }
    /// <summary>
    /// Each Staged flag pairs with its Reset action, which lets the producer undo its staging when
    /// the settlement is retried.
    /// </summary>
    internal bool TaskObligationsStaged { get; set; }
    internal long[]? TaskParticipantIds { get; set; }
    internal System.Action? ResetTaskStage { get; set; }
    internal bool AfkRecordStaged { get; set; }
    internal System.Action? ResetAfkStage { get; set; }
    internal bool HuntStaged { get; set; }
    internal System.Action? ResetHuntStage { get; set; }
    internal int LibraryMonster { get; set; }
    internal System.Action? Applied { get; set; }

    /// <summary>
    /// Clears the hook before awaiting it, so a second call or a reentrant one never shows the
    /// presentation twice.
    /// </summary>
    internal async Task PresentAsync()
    {
        var presentation = Presentation;
        Presentation = null;
        if (presentation is not null) await presentation();
    }
}
