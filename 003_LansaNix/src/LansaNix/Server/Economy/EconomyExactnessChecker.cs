/*
 * Reconciles one committed economy window between an opening and a closing snapshot and returns a
 * Pass, NotMeasured or Fail verdict with per-asset and per-location residuals. Check gathers
 * issues from both snapshots, validates cut identity and the ledger window, then sums ledger legs
 * per asset and per location and compares them with the snapshot balance changes. Helper passes
 * check ledger structure, the item fingerprint chain, running balances after each commit sequence,
 * and the reward EXP progression chain, all appending to one shared issue list. Any Corruption
 * issue gives Fail; any other issue or uncovered mutation family gives NotMeasured.
 */
using System.Globalization;
using System.Numerics;

namespace LansaNix.Server.Economy;

/// <summary>
/// Verifies balance(final)-balance(initial)=checked credits-checked debits
/// over one committed cut.
/// </summary>
public static class EconomyExactnessChecker
{
    /// <summary>
    /// Value-equal pair of asset and location used as the dictionary key for per-location balances,
    /// so two holdings or legs with equal asset and location land in the same bucket.
    /// </summary>
    private readonly record struct BalanceKey(EconomyAsset Asset, EconomyLocation Location);

    /// <summary>
    /// Checks a closed committed cut. Ledger corruption (wrong chain,
    /// missing immutable reason/order, malformed delta) produces Corrupt;
    /// an unknown/uncatalogued action or missing coverage produces Unknown.
    /// </summary>
    public static EconomyCheckResult Check(
        EconomySnapshot opening,
        EconomySnapshot closing,
        EconomyLedgerWindow? ledger)
    {
        // Snapshot issues go in first, so a problem found while building either snapshot already
        // blocks Pass before any ledger check runs.
        var issues = opening.Issues.Concat(closing.Issues).ToList();
        // Local helpers record Coverage issues, which downgrade the verdict to NotMeasured, and
        // Corruption issues, which force Fail.
        void Unknown(string key, string detail) =>
            issues.Add(new EconomyIssue(EconomyIssueKind.Coverage, key, detail));
        void Fail(string key, string detail) =>
            issues.Add(new EconomyIssue(EconomyIssueKind.Corruption, key, detail));

        // Snapshot coverage limits are exact unknowns even when no economic
        // mutation can be proved to touch that entry. A partial exactness
        // denominator deliberately does not keep its asset Pass.
        var uncoveredAssets = opening.UncoveredMutationFamilies
            .Concat(closing.UncoveredMutationFamilies)
            .Concat(ledger?.UncoveredMutationFamilies ?? [])
            .Distinct(StringComparer.Ordinal)
            .Order(StringComparer.Ordinal)
            .ToArray();
        // Building the balance maps also appends holding-level issues such as non-positive
        // quantities or duplicate keys.
        var openBalances = Balances(opening, "opening", issues);
        var closeBalances = Balances(closing, "closing", issues);
        var residuals = new List<EconomyResidual>();
        var locationResiduals = new List<EconomyLocationResidual>();

        // The realm check tests only the opening realm for blank, because any mismatch with the
        // closing realm is already caught by the inequality.
        if (opening.Cut.RealmId != closing.Cut.RealmId ||
            string.IsNullOrWhiteSpace(opening.Cut.RealmId))
            Unknown("cut/realm", "Cuts must name the same nonempty realm");
        if (opening.Cut.SchemaVersion != closing.Cut.SchemaVersion ||
            string.IsNullOrEmpty(opening.Cut.SchemaVersion) ||
            opening.Cut.CatalogVersion != closing.Cut.CatalogVersion ||
            string.IsNullOrEmpty(opening.Cut.CatalogVersion) ||
            opening.Cut.CoverageVersion != closing.Cut.CoverageVersion ||
            string.IsNullOrEmpty(opening.Cut.CoverageVersion))
            Unknown("cut/version", "Schema, catalogue and coverage versions must match");
        // A missing commit sequence on either side makes the window unmeasurable. Equal sequences
        // pass, which describes an empty window; a closing sequence below the opening one is
        // corruption.
        if (opening.Cut.CommitSequence == null ||
            closing.Cut.CommitSequence == null)
            Unknown("cut/watermark", "Legacy baseline has no committed economy sequence; wall-clock time is not a cut");
        else if (opening.Cut.CommitSequence.Value < 0 ||
                 closing.Cut.CommitSequence.Value < opening.Cut.CommitSequence.Value)
            Fail("cut/order", "Invalid committed-cut order");

        // Without a ledger nothing is reconciled, so residual lists stay empty and the Coverage
        // issue keeps the verdict at NotMeasured at best.
        if (ledger == null)
        {
            Unknown("ledger", "No committed ledger window; existing holdings are a baseline, not new sources");
        }
        else
        {
            issues.AddRange(ledger.Issues);
            // The ledger must declare complete history, use exactly the reason catalogue version
            // string compared here, and cover exactly the range (opening sequence, closing
            // sequence] for the same realm and versions.
            if (!ledger.CompleteHistory)
                Unknown("ledger/continuity", "Archive/range or prior source-key continuity is not established");
            if (ledger.ReasonVersion != "economy-reasons-v16")
                Unknown("ledger/reasons", "Unknown reason catalogue version");
            if (ledger.RealmId != opening.Cut.RealmId ||
                ledger.FromExclusive != opening.Cut.CommitSequence ||
                ledger.ThroughInclusive != closing.Cut.CommitSequence ||
                ledger.CatalogVersion != opening.Cut.CatalogVersion ||
                ledger.CoverageVersion != opening.Cut.CoverageVersion)
                Unknown("ledger/cut", "Ledger identity or actual committed range differs from the snapshots");
            // Structural ledger problems are recorded here, but the sums below still run, so
            // residuals are reported even when the verdict will be Fail.
            ValidateLedger(ledger, issues);

            // Legs are summed per location in leg, and the Source and Sink legs also per asset.
            // Sink deltas are stored negated, so sinkByAsset holds positive amounts. Negating
            // after the BigInteger cast keeps the negation in arbitrary precision.
            var leg = new Dictionary<BalanceKey, BigInteger>();
            var sourceByAsset = new Dictionary<EconomyAsset, BigInteger>();
            var sinkByAsset = new Dictionary<EconomyAsset, BigInteger>();
            foreach (var x in ledger.Legs)
            {
                Add(leg, new BalanceKey(x.Asset, x.Location), x.Delta);
                if (x.Kind == EconomyLegKind.Source)
                    Add(sourceByAsset, x.Asset, x.Delta);
                if (x.Kind == EconomyLegKind.Sink)
                    Add(sinkByAsset, x.Asset, -(BigInteger)x.Delta);
            }

            var startTotals = Totals(openBalances);
            var endTotals = Totals(closeBalances);
            var legTotals = Totals(leg);
            // Assets are taken from the union of opening, closing and ledger keys, so an asset
            // present on only one side still gets a residual row.
            foreach (var asset in startTotals.Keys
                .Concat(endTotals.Keys)
                .Concat(legTotals.Keys)
                .Distinct())
            {
                var a = startTotals.GetValueOrDefault(asset);
                var b = endTotals.GetValueOrDefault(asset);
                var s = sourceByAsset.GetValueOrDefault(asset);
                var k = sinkByAsset.GetValueOrDefault(asset);
                var x = legTotals.GetValueOrDefault(asset);
                // Change in holdings minus sources plus sinks must be zero. For example, opening
                // 100, a source of 30, a sink of 20 and closing 110 give 110 - 100 - 30 + 20 = 0.
                // Transfers drop out because each valid edge nets to zero, and metadata legs carry
                // zero delta.
                var residual = b - a - s + k;
                // The second residual compares against the sum of every leg for the asset,
                // including transfers. It can be nonzero even when the source/sink residual is
                // zero, for instance when transfer legs do not cancel.
                var residualAgainstLegs = b - a - x;
                residuals.Add(new EconomyResidual(
                    asset, Text(a), Text(b), Text(s), Text(k), Text(x),
                    Text(residual), Text(residualAgainstLegs)));
                if (residual != 0 || residualAgainstLegs != 0)
                    Fail($"asset/{asset}", $"Source/sink residual {residual}; real-owner leg residual {residualAgainstLegs}");
            }

            // Per-location reconciliation over every location seen anywhere: closing minus opening
            // minus the ledger legs for that location must be zero. A location missing on one side
            // counts as zero there.
            foreach (var key in openBalances.Keys
                .Concat(closeBalances.Keys)
                .Concat(leg.Keys)
                .Distinct())
            {
                var before = closeBalances.GetValueOrDefault(key) -
                             openBalances.GetValueOrDefault(key) -
                             leg.GetValueOrDefault(key);
                locationResiduals.Add(new EconomyLocationResidual(
                    key.Asset, key.Location, Text(before)));
                if (before != 0)
                    Fail($"location/{key}", $"Unexplained owner/location delta {before}");
            }

            // These later passes depend on openBalances and on the ledger having been accepted as
            // the committed range.
            ValidateFingerprints(opening, closing, ledger, issues);
            ValidateCommittedBalances(openBalances, ledger, issues);
            ValidateRewardProgress(opening, closing, ledger, issues);
        }

        // Verdict precedence: any Corruption issue means Fail; otherwise any issue or uncovered
        // family means NotMeasured; Pass needs both empty. Duplicate issues are removed only after
        // the verdict is chosen.
        var verdict = issues.Any(x => x.Kind == EconomyIssueKind.Corruption)
            ? EconomyVerdict.Fail
            : (issues.Count > 0 || uncoveredAssets.Length > 0)
                ? EconomyVerdict.NotMeasured
                : EconomyVerdict.Pass;
        return new EconomyCheckResult(
            verdict, residuals, locationResiduals,
            [.. issues.Distinct()], uncoveredAssets);
    }

    /// <summary>
    /// Only roles that appear on reward receipts are checked, but every receipt for such a role is
    /// walked in commit order to follow its progress revision chain.
    /// </summary>
    private static void ValidateRewardProgress(EconomySnapshot opening, EconomySnapshot closing,
        EconomyLedgerWindow ledger, List<EconomyIssue> issues)
    {
        // Receipts are ordered by commit sequence, then commit order, so revisions and EXP chain
        // in committed order for each role.
        var receipts = ledger.Receipts
            .OrderBy(x => x.CommitSequence)
            .ThenBy(x => x.CommitOrder)
            .ToArray();
        foreach (var role in receipts
            .Where(x => EconomyMutation.IsRewardCommand(x.CommandKind))
            .Select(x => x.ActorRoleId)
            .Distinct())
        {
            EconomyProgress? current;
            // A role id of zero or below, or a role with no opening progress, cannot anchor a
            // chain, so the role is skipped with a Coverage issue.
            if (role <= 0 || !opening.Progress.TryGetValue(role, out current))
            {
                issues.Add(new EconomyIssue(EconomyIssueKind.Coverage,
                    "progress/" + role,
                    "Opening cut lacks reward role progression."));
                continue;
            }

            var hasRevision = opening.ProgressRevisions.TryGetValue(role, out var revision);
            var hasClosingRevision = closing.ProgressRevisions.TryGetValue(role, out var closingRevision);
            // Revision tracking runs only when both cuts carry this role's revision. If neither
            // cut has any revisions at all, the gap is silently tolerated; otherwise it is a
            // Coverage issue.
            if (!hasRevision || !hasClosingRevision)
            {
                if (opening.ProgressRevisions.Count != 0 || closing.ProgressRevisions.Count != 0)
                    issues.Add(new EconomyIssue(EconomyIssueKind.Coverage,
                        "progress/" + role,
                        "A cut lacks the role progress revision."));
            }

            // expected holds the progress the next reward receipt must start from. Setting it to
            // null stops later before-state comparisons for this role but still lets the
            // after-state chain continue.
            EconomyProgress? expected = current;
            foreach (var receipt in receipts.Where(x => x.ActorRoleId == role))
            {
                var key = "progress/" + receipt.OperationId;
                EconomyRewardEvidence? evidence;
                if (hasRevision && hasClosingRevision)
                {
                    if (receipt.BeforeProgressRevision is { } before &&
                        receipt.AfterProgressRevision is { } after)
                    {
                        // Revisions must not go back: a receipt starting below the current
                        // revision, or ending below its own start, is corruption. For example,
                        // with current revision 5, a receipt moving 5 to 6 is accepted and the
                        // revision becomes 6, while a receipt starting at 7 reveals an uncovered
                        // write and only downgrades coverage.
                        if (before < revision || after < before)
                            issues.Add(new EconomyIssue(EconomyIssueKind.Corruption, key,
                                "Role progress revision moved backwards."));
                        else if (before > revision)
                        {
                            issues.Add(new EconomyIssue(EconomyIssueKind.Coverage, key,
                                "Uncovered progress write occurred before this economy receipt."));
                            expected = null;
                        }
                        revision = after;
                        // A non-reward receipt that raises the revision changed progress with no
                        // EXP evidence, so the expected chain is dropped.
                        if (!EconomyMutation.IsRewardCommand(receipt.CommandKind) && after > before)
                        {
                            issues.Add(new EconomyIssue(EconomyIssueKind.Coverage, key,
                                "This economy receipt writes progress without resolved EXP evidence."));
                            expected = null;
                        }
                    }
                    else if (receipt.CommandKind != "dungeon-obligation-earn")
                    {
                        issues.Add(new EconomyIssue(EconomyIssueKind.Coverage, key,
                            "Receipt lacks role progress revision evidence."));
                        expected = null;
                    }
                }

                // Only reward receipts carry EXP evidence; other receipts were needed above just
                // for the revision walk.
                if (!EconomyMutation.IsRewardCommand(receipt.CommandKind))
                    continue;
                evidence = receipt.RewardEvidence;
                if (evidence is null)
                {
                    issues.Add(new EconomyIssue(EconomyIssueKind.Corruption, key,
                        "Reward receipt lacks resolved EXP evidence."));
                    continue;
                }
                // The evidence must be internally consistent before its before-state is compared
                // with the chain; an inconsistent receipt is skipped without advancing expected.
                try { ValidateExpTransition(evidence); }
                catch (ArgumentException exception)
                {
                    issues.Add(new EconomyIssue(EconomyIssueKind.Corruption, key,
                        exception.Message));
                    continue;
                }

                // The before-state must equal the previous after-state, or the opening progress
                // for the first reward. The after-state then becomes the next expectation, even
                // when a mismatch was just reported.
                if (expected is not null &&
                    expected != new EconomyProgress(
                        evidence.BeforeBaseLevel, evidence.BeforeBaseExp,
                        evidence.BeforeJobLevel, evidence.BeforeJobExp))
                    issues.Add(new EconomyIssue(EconomyIssueKind.Corruption, key,
                        "Reward EXP before-state breaks the committed progression chain."));
                expected = new EconomyProgress(
                    evidence.AfterBaseLevel, evidence.AfterBaseExp,
                    evidence.AfterJobLevel, evidence.AfterJobExp);
            }

            // A closing revision ahead of the receipt chain is treated as corruption, and one
            // behind it as a coverage gap. Either way the closing progress is not compared.
            if (hasRevision && hasClosingRevision && closingRevision != revision)
            {
                issues.Add(new EconomyIssue(
                    closingRevision > revision ? EconomyIssueKind.Corruption : EconomyIssueKind.Coverage,
                    "progress/" + role,
                    "Progress revision differs from the committed economy receipt chain."));
                expected = null;
            }
            // When the chain survived, the closing cut's progress for the role must equal the
            // after-state of the last reward receipt, or the opening progress if none changed it.
            if (!closing.Progress.TryGetValue(role, out var endingProgress))
                issues.Add(new EconomyIssue(EconomyIssueKind.Coverage,
                    "progress/" + role,
                    "Closing cut lacks role progression."));
            else if (expected is not null && endingProgress != expected)
                issues.Add(new EconomyIssue(EconomyIssueKind.Corruption,
                    "progress/" + role,
                    "Closing progression differs from committed reward receipts."));
        }
    }

    /// <summary>
    /// Throws ArgumentException when the resolved EXP cannot produce the recorded after-state. Each
    /// base or job level gained needs one cost entry. The after EXP must equal before EXP plus
    /// resolved EXP minus the sum of costs minus the cap discard. For example, base EXP 80 with 50
    /// resolved, one level cost of 100 and no discard must end at 30 with one level gained. Base
    /// costs must be positive, while job costs may be zero.
    /// </summary>
    private static void ValidateExpTransition(EconomyRewardEvidence evidence)
    {
        var baseCosts = evidence.BaseLevelCosts ?? [];
        var jobCosts = evidence.JobLevelCosts ?? [];
        if (evidence.BeforeBaseLevel <= 0 || evidence.BeforeJobLevel <= 0 ||
            evidence.AfterBaseLevel < evidence.BeforeBaseLevel ||
            evidence.AfterJobLevel < evidence.BeforeJobLevel ||
            evidence.BeforeBaseExp < 0 || evidence.BeforeJobExp < 0 ||
            evidence.AfterBaseExp < 0 || evidence.AfterJobExp < 0 ||
            evidence.ResolvedBaseExp < 0 || evidence.ResolvedJobExp < 0 ||
            evidence.BaseCapDiscard < 0 || evidence.JobCapDiscard < 0 ||
            baseCosts.Count != evidence.AfterBaseLevel - evidence.BeforeBaseLevel ||
            jobCosts.Count != evidence.AfterJobLevel - evidence.BeforeJobLevel ||
            baseCosts.Any(x => x <= 0) || jobCosts.Any(x => x < 0) ||
            (BigInteger)evidence.BeforeBaseExp + evidence.ResolvedBaseExp -
                baseCosts.Aggregate(BigInteger.Zero, (v, x) => v + x) -
                evidence.BaseCapDiscard != evidence.AfterBaseExp ||
            (BigInteger)evidence.BeforeJobExp + evidence.ResolvedJobExp -
                jobCosts.Aggregate(BigInteger.Zero, (v, x) => v + x) -
                evidence.JobCapDiscard != evidence.AfterJobExp)
            throw new ArgumentException("Resolved EXP cannot explain the level transitions and remainders.");
    }

    /// <summary>
    /// Sums snapshot holdings per asset and location into BigInteger balances. A duplicate key is
    /// reported as corruption but still added, so the totals reflect every holding.
    /// </summary>
    private static Dictionary<BalanceKey, BigInteger> Balances(
        EconomySnapshot snapshot, string phase, List<EconomyIssue> issues)
    {
        var result = new Dictionary<BalanceKey, BigInteger>();
        foreach (var h in snapshot.Holdings)
        {
            ValidateIdentity(h.Asset, h.Location, phase, issues);
            if (h.Quantity <= 0)
                issues.Add(new EconomyIssue(EconomyIssueKind.Corruption, phase,
                    "A materialized holding must have positive quantity"));
            if (h.Asset.Kind == EconomyAssetKind.Item &&
                string.IsNullOrEmpty(h.Fingerprint))
                issues.Add(new EconomyIssue(EconomyIssueKind.Coverage, phase,
                    "Item holding lacks binding/attribute fingerprint evidence"));
            if (result.ContainsKey(new BalanceKey(h.Asset, h.Location)))
                issues.Add(new EconomyIssue(EconomyIssueKind.Corruption, phase,
                    "Duplicate denomination/location holding; distinct assets need distinct audit locations"));
            Add(result, new BalanceKey(h.Asset, h.Location), h.Quantity);
        }
        // Quantities are summed in BigInteger first, so a location whose total exceeds
        // long.MaxValue is reported rather than wrapped.
        foreach (var x in result.Where(x => x.Value > long.MaxValue))
            issues.Add(new EconomyIssue(EconomyIssueKind.Corruption, phase,
                $"Location quantity overflow: {x.Key}"));
        return result;
    }

    /// <summary>
    /// Structural ledger validation; it appends Corruption issues only and returns nothing.
    /// </summary>
    private static void ValidateLedger(
        EconomyLedgerWindow ledger, List<EconomyIssue> issues)
    {
        void Fail(string key, string detail) =>
            issues.Add(new EconomyIssue(EconomyIssueKind.Corruption, key, detail));
        // Prior source claims seed the source map first, so a receipt reusing a source key claimed
        // earlier, or by an earlier receipt in this window, is flagged.
        var receipts = new Dictionary<string, EconomyReceipt>(StringComparer.Ordinal);
        var sources = new Dictionary<string, string>(StringComparer.Ordinal);
        foreach (var claim in ledger.PriorSourceClaims)
        {
            if (string.IsNullOrWhiteSpace(claim.SourceKey) ||
                string.IsNullOrWhiteSpace(claim.OperationId) ||
                !sources.TryAdd(claim.SourceKey, claim.OperationId))
                Fail("source/history", "Invalid or duplicated retained source claim");
        }

        foreach (var r in ledger.Receipts)
        {
            var key = "receipt/" + r.OperationId;
            // A duplicate operation id keeps the first receipt in the map; later legs are matched
            // against that first receipt.
            if (string.IsNullOrWhiteSpace(r.OperationId) ||
                !receipts.TryAdd(r.OperationId, r))
                Fail(key, "Invalid or duplicate operation receipt");
            if (!r.Committed || r.LegCount < 0 || r.CommitOrder < 0 ||
                r.CommitSequence <= ledger.FromExclusive ||
                r.CommitSequence > ledger.ThroughInclusive)
                Fail(key, "Receipt is uncommitted or outside the requested range, or has invalid leg count");
            foreach (var source in r.SourceKeys ?? [])
            {
                if (string.IsNullOrWhiteSpace(source) ||
                    !sources.TryAdd(source, r.OperationId))
                    Fail(key, "Invalid or already committed natural source: " + source);
            }
        }
        // Two receipts sharing both commit sequence and commit order leave no defined order for
        // the chain checks.
        foreach (var group in ledger.Receipts
            .GroupBy(x => (x.CommitSequence, x.CommitOrder))
            .Where(x => x.Count() > 1))
            Fail($"receipt/order/{group.Key}", "Ambiguous operation order within one committed group");

        // Leg numbers must be unique within an operation, not across the whole ledger.
        var legNumbers = new HashSet<(string, int)>();
        foreach (var x in ledger.Legs)
        {
            var key = $"leg/{x.OperationId}/{x.LegNumber}";
            ValidateIdentity(x.Asset, x.Location, key, issues);
            if (x.LegNumber < 0 || !legNumbers.Add((x.OperationId, x.LegNumber)))
                Fail(key, "Invalid or duplicate leg number");
            // When the receipt is missing, receipt stays null, and the source-key check below then
            // fails for Source legs too.
            if (!receipts.TryGetValue(x.OperationId, out var receipt) ||
                receipt.CommitSequence != x.CommitSequence)
                Fail(key, "Missing receipt or different committed sequence");
            if (x.CommitSequence <= ledger.FromExclusive ||
                x.CommitSequence > ledger.ThroughInclusive)
                Fail(key, "Leg is outside (opening, closing]");
            if (!EconomyReasonCatalog.Allows(x.Reason, x.Kind))
                Fail(key, "Unknown/illegal reason and leg kind");
            // Sign rules by kind: sources are positive, sinks negative, transfers nonzero,
            // metadata exactly zero.
            if (x.Kind == EconomyLegKind.Source && x.Delta <= 0 ||
                x.Kind == EconomyLegKind.Sink && x.Delta >= 0 ||
                x.Kind == EconomyLegKind.Transfer && x.Delta == 0 ||
                x.Kind == EconomyLegKind.Metadata && x.Delta != 0)
                Fail(key, "Illegal delta sign");
            // A Source leg must name a source key that its own receipt claims, so every created
            // amount traces to a claimed source.
            if (x.Kind == EconomyLegKind.Source &&
                (string.IsNullOrWhiteSpace(x.SourceKey) ||
                 receipt?.SourceKeys?.Contains(x.SourceKey, StringComparer.Ordinal) != true))
                Fail(key, "Source leg has no matching receipt natural-source claim");
            if (x.Kind == EconomyLegKind.Transfer &&
                (x.EdgeNumber < 0 || x.Counterparty is null || x.Counterparty == x.Location))
                Fail(key, "Transfer has no distinct real-owner counterpart");
            if (x.Kind != EconomyLegKind.Transfer && x.Counterparty is not null)
                Fail(key, "External/metadata leg has a real-owner transfer counterpart");
            if (x.Kind == EconomyLegKind.Metadata &&
                (string.IsNullOrEmpty(x.BeforeFingerprint) ||
                 string.IsNullOrEmpty(x.AfterFingerprint)))
                Fail(key, "Metadata change lacks before/after evidence");
        }
        // Each receipt's declared leg count must equal the legs actually present for its operation
        // id.
        foreach (var receipt in ledger.Receipts)
        {
            if (ledger.Legs.Count(x => x.OperationId == receipt.OperationId) !=
                receipt.LegCount)
                Fail("receipt/" + receipt.OperationId, "Receipt leg count mismatch");
        }
        // Transfer legs are grouped by operation and edge number. Each group must be exactly two
        // legs of one asset with deltas summing to zero, each naming the other's location as
        // counterparty. For example, -50 at A with counterparty B paired with +50 at B with
        // counterparty A.
        foreach (var edge in ledger.Legs
            .Where(x => x.Kind == EconomyLegKind.Transfer)
            .GroupBy(x => (x.OperationId, x.EdgeNumber)))
        {
            var pair = edge.ToArray();
            if (pair.Length != 2 ||
                pair[0].Asset != pair[1].Asset ||
                (BigInteger)pair[0].Delta + pair[1].Delta != 0 ||
                pair[0].Counterparty != pair[1].Location ||
                pair[1].Counterparty != pair[0].Location)
                Fail($"transfer/{edge.Key}", "Transfer edge must contain two opposite, reciprocal legs of the same denomination");
        }
    }

    /// <summary>
    /// Shared identity check for holdings and legs: defined enum values, positive asset id,
    /// non-blank owner and key, non-null epoch and instance, and the length limits shown.
    /// </summary>
    private static void ValidateIdentity(
        EconomyAsset asset, EconomyLocation location,
        string key, List<EconomyIssue> issues)
    {
        if (!Enum.IsDefined(asset.Kind) || asset.Id <= 0 || asset.Epoch is null ||
            !Enum.IsDefined(location.Owner.Kind) ||
            !Enum.IsDefined(location.Compartment) ||
            string.IsNullOrWhiteSpace(location.Owner.Id) ||
            string.IsNullOrWhiteSpace(location.Key) ||
            location.Instance is null ||
            location.Owner.Id.Length > 512 || location.Key.Length > 2048 ||
            location.Instance.Length > 512 || asset.Epoch.Length > 512)
            issues.Add(new EconomyIssue(EconomyIssueKind.Corruption, key,
                "Invalid denomination, owner or location identity"));
    }

    /// <summary>
    /// Replays before and after fingerprints per location in committed order, starting from the
    /// opening holdings, and requires the result to match the closing holdings. Only the first
    /// fingerprint per key is kept when a snapshot has several.
    /// </summary>
    private static void ValidateFingerprints(
        EconomySnapshot opening, EconomySnapshot closing,
        EconomyLedgerWindow ledger, List<EconomyIssue> issues)
    {
        var start = opening.Holdings
            .Where(h => !string.IsNullOrEmpty(h.Fingerprint))
            .GroupBy(h => new BalanceKey(h.Asset, h.Location))
            .ToDictionary(g => g.Key, g => g.First().Fingerprint!);
        var end = closing.Holdings
            .Where(h => !string.IsNullOrEmpty(h.Fingerprint))
            .GroupBy(h => new BalanceKey(h.Asset, h.Location))
            .ToDictionary(g => g.Key, g => g.First().Fingerprint!);
        var chain = new Dictionary<BalanceKey, string?>(start);
        // Receipt commit order is looked up per operation id; a leg whose receipt is missing sorts
        // with order zero.
        var order = ledger.Receipts.GroupBy(x => x.OperationId)
            .ToDictionary(x => x.Key, x => x.First().CommitOrder);
        foreach (var x in ledger.Legs.OrderBy(x => x.CommitSequence)
            .ThenBy(x => order.GetValueOrDefault(x.OperationId))
            .ThenBy(x => x.LegNumber))
        {
            var key = new BalanceKey(x.Asset, x.Location);
            // Item debits need a before fingerprint and item credits an after fingerprint; a
            // missing one is a coverage gap, not corruption.
            if (x.Asset.Kind == EconomyAssetKind.Item &&
                ((x.Delta < 0 && string.IsNullOrEmpty(x.BeforeFingerprint)) ||
                 (x.Delta > 0 && string.IsNullOrEmpty(x.AfterFingerprint))))
                issues.Add(new EconomyIssue(EconomyIssueKind.Coverage,
                    $"fingerprint/{x.OperationId}/{x.LegNumber}",
                    "Item debit/credit lacks fingerprint evidence"));
            // Chaining applies only to locations that carry fingerprints somewhere. Each such leg
            // must start from the current chain value, and its after fingerprint, possibly null,
            // becomes the new value.
            if (x.BeforeFingerprint != null || x.AfterFingerprint != null ||
                start.ContainsKey(key) || end.ContainsKey(key))
            {
                if (x.BeforeFingerprint != chain.GetValueOrDefault(key))
                    issues.Add(new EconomyIssue(EconomyIssueKind.Corruption,
                        $"fingerprint/{x.OperationId}/{x.LegNumber}",
                        "Before fingerprint does not match the committed state chain"));
                chain[key] = x.AfterFingerprint;
            }
        }
        // Every tracked or closing key must end with the same fingerprint, with absent treated as
        // null on both sides.
        foreach (var key in chain.Keys.Concat(end.Keys).Distinct())
        {
            if (chain.GetValueOrDefault(key) != end.GetValueOrDefault(key))
                issues.Add(new EconomyIssue(EconomyIssueKind.Corruption,
                    $"fingerprint/{key}", "Closing instance fingerprint differs from ledger evidence"));
        }
    }

    /// <summary>
    /// Replays legs onto the opening balances one commit sequence at a time.
    /// </summary>
    private static void ValidateCommittedBalances(
        Dictionary<BalanceKey, BigInteger> before, EconomyLedgerWindow ledger,
        List<EconomyIssue> issues)
    {
        var balance = new Dictionary<BalanceKey, BigInteger>(before);
        // Check only after a committed group; multi-leg transfer edges may
        // temporarily pass through negative intermediate cash.
        foreach (var commit in ledger.Legs.GroupBy(x => x.CommitSequence).OrderBy(x => x.Key))
        {
            foreach (var x in commit)
                Add(balance, new BalanceKey(x.Asset, x.Location), x.Delta);
            // Only locations touched in that sequence are checked, and only after all its legs
            // apply. For example, a location holding 30 that receives +40 and pays -50 in one
            // sequence ends at 20 and passes, whatever order the legs are in.
            foreach (var key in commit.Select(x =>
                new BalanceKey(x.Asset, x.Location)).Distinct())
                if (balance[key] < 0 || balance[key] > long.MaxValue)
                    issues.Add(new EconomyIssue(EconomyIssueKind.Corruption,
                        $"balance/{commit.Key}/{key}", "Committed balance underflow/overflow"));
        }
    }

    /// <summary>
    /// Collapses per-location balances into per-asset totals.
    /// </summary>
    private static Dictionary<EconomyAsset, BigInteger> Totals(
        Dictionary<BalanceKey, BigInteger> values)
    {
        var result = new Dictionary<EconomyAsset, BigInteger>();
        foreach (var (key, value) in values)
            Add(result, key.Asset, value);
        return result;
    }

    /// <summary>
    /// A missing key counts as zero, so the first value added creates the entry.
    /// </summary>
    private static void Add<T>(Dictionary<T, BigInteger> target, T key, BigInteger value)
        => target[key] = target.GetValueOrDefault(key) + value;
    /// <summary>
    /// Invariant culture keeps residual strings independent of the server locale.
    /// </summary>
    private static string Text(BigInteger value)
        => value.ToString(CultureInfo.InvariantCulture);
}
