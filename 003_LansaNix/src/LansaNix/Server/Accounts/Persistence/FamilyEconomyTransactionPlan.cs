/*
 * Turns a child RoleItemPlan, which writes one role's item delta and a permitted set of role
 * state, into a recorded economy operation. Execute confirms the actor account owns the role and
 * snapshots the role's holdings before and after the child runs in the same transaction. BuildLegs
 * matches those holdings against the mutation's declared costs and goods to derive ledger legs,
 * and Execute then writes a receipt, a source claim and one economy_entry row per leg. TryReplay
 * finds an existing receipt for the operation id, requires it to match the mutation field by
 * field, and re-checks its child receipts, realm, source claim and leg rows instead of running the
 * child again. Both paths call ValidateShape first, and most DbPlan members forward to the child,
 * so the plan's declared footprint is the child's.
 */
namespace LansaNix.Server.Accounts.Persistence;

internal sealed class FamilyEconomyTransactionPlan : LansaNix.Server.Accounts.Persistence.DbPlan
{
  /// <summary>
  /// The wrapped plan that does the actual writes. ValidateShape requires its Parts to begin with
  /// an ItemDeltaWritePlan followed only by progress and permitted blob writes.
  /// </summary>
  RoleItemPlan child;
  /// <summary>
  /// Supplies the operation id, actor, command kind, source key, intent, outcome, and the declared
  /// Costs and Goods that BuildLegs reconciles against real holdings.
  /// </summary>
  LansaNix.Server.Economy.EconomyMutation mutation;
  /// <summary>
  /// Holds 1 when the constructor arms the acknowledgement fault and 0 otherwise. AfterCommit swaps
  /// it to 0 atomically, so the fault fires at most once per instance.
  /// </summary>
  int pendingAcknowledgementFault;
  /// <summary>
  /// Set to true only when TryReplay matches a stored receipt. It is never reset, so IsReplay stays
  /// true for the life of the instance after that.
  /// </summary>
  bool isReplay;

  /// <summary>
  /// Returns the role blob columns that a command kind may write or guard. Kinds that
  /// CharacterFamilyEconomy recognises are delegated to it. Any other kind is looked up by its
  /// family word. Each call builds a new ordinal set, and every family's set includes library,
  /// tasks, task_runtime and task_followup. A kind whose family word is not one of the listed cases
  /// throws InvalidOperationException.
  /// </summary>
  internal static System.Collections.Generic.IReadOnlySet<string> AllowedBlobsForKind(string kind)
  {
    if (LansaNix.Server.Economy.CharacterFamilyEconomy.IsKind(kind))
      return LansaNix.Server.Economy.CharacterFamilyEconomy.AllowedBlobs(kind);
    // The family is the text after the first six characters, cut at the first hyphen. For example,
    // "cd13b/totem-upgrade" becomes "totem-upgrade" and then "totem". A kind shorter than six
    // characters makes Substring throw ArgumentOutOfRangeException.
    string family = kind.Substring(6).Split('-')[0];
    System.Collections.Generic.HashSet<string> allowed;
    switch (family)
    {
      case "pet":
        allowed = new System.Collections.Generic.HashSet<string>((System.Collections.Generic.IEnumerable<string>) new string[8]
        {
          "pets",
          "pet_books",
          "lottery",
          "bag_state",
          "library",
          "tasks",
          "task_runtime",
          "task_followup"
        }, (System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.Ordinal);
        break;
      case "mount":
        allowed = new System.Collections.Generic.HashSet<string>((System.Collections.Generic.IEnumerable<string>) new string[8]
        {
          "mounts",
          "wardrobe",
          "career_special",
          "bag_state",
          "library",
          "tasks",
          "task_runtime",
          "task_followup"
        }, (System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.Ordinal);
        break;
      case "wardrobe":
        allowed = new System.Collections.Generic.HashSet<string>((System.Collections.Generic.IEnumerable<string>) new string[6]
        {
          "wardrobe",
          "bag_state",
          "library",
          "tasks",
          "task_runtime",
          "task_followup"
        }, (System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.Ordinal);
        break;
      case "totem":
        allowed = new System.Collections.Generic.HashSet<string>((System.Collections.Generic.IEnumerable<string>) new string[6]
        {
          "totems",
          "totem_refine_epoch",
          "library",
          "tasks",
          "task_runtime",
          "task_followup"
        }, (System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.Ordinal);
        break;
      case "emblem":
        allowed = new System.Collections.Generic.HashSet<string>((System.Collections.Generic.IEnumerable<string>) new string[5]
        {
          "emblems",
          "library",
          "tasks",
          "task_runtime",
          "task_followup"
        }, (System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.Ordinal);
        break;
      // The genre set is the nine names that ValidateShape lists in genreBlobs, plus the four
      // names shared by every family.
      case "genre":
        allowed = new System.Collections.Generic.HashSet<string>((System.Collections.Generic.IEnumerable<string>) new string[13]
        {
          "genre",
          "stat_plans",
          "skill_plans",
          "equip_plans",
          "card_plans",
          "totems",
          "emblems",
          "pets",
          "season_talent",
          "library",
          "tasks",
          "task_runtime",
          "task_followup"
        }, (System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.Ordinal);
        break;
      case "valhalla":
        allowed = new System.Collections.Generic.HashSet<string>((System.Collections.Generic.IEnumerable<string>) new string[5]
        {
          "heroic_spirit",
          "library",
          "tasks",
          "task_runtime",
          "task_followup"
        }, (System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.Ordinal);
        break;
      case "paragon":
        allowed = new System.Collections.Generic.HashSet<string>((System.Collections.Generic.IEnumerable<string>) new string[5]
        {
          "paragon",
          "library",
          "tasks",
          "task_runtime",
          "task_followup"
        }, (System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.Ordinal);
        break;
      default:
        throw new System.InvalidOperationException("Unknown converted C/D command kind.");
    }
    return (System.Collections.Generic.IReadOnlySet<string>) allowed;
  }

  /// <summary>
  /// Passing failAcknowledgementForTest as true arms a single IOException from AfterCommit.
  /// Otherwise construction only stores the two collaborators.
  /// </summary>
  public FamilyEconomyTransactionPlan(
    RoleItemPlan child,
    LansaNix.Server.Economy.EconomyMutation mutation,
    bool failAcknowledgementForTest = false)
  {
    this.child = child;
    this.mutation = mutation;
    this.pendingAcknowledgementFault = failAcknowledgementForTest ? 1 : 0;
  }

  internal override bool IsReplay => this.isReplay;

  /// <summary>
  /// Exchange reads the flag and clears it in one step. The first call after arming sees 1 and
  /// throws, and every later call sees 0 and returns.
  /// </summary>
  internal override void AfterCommit()
  {
    if (System.Threading.Interlocked.Exchange(ref this.pendingAcknowledgementFault, 0) == 0)
      return;
    throw new System.IO.IOException("Test-only lost economy commit acknowledgement.");
  }

  internal override int Bytes
  {
    get
    {
      // Gives a size estimate: twice the child's bytes, plus a fixed 4096, plus the intent payload
      // and outcome lengths, plus 256 for each cost or goods entry. For example, a child of 1000,
      // a payload of 200, an outcome of 50 and three quantities give 2000+4096+200+50+768 = 7114.
      // The checked context throws OverflowException rather than wrapping.
      return checked (this.child.Bytes * 2 + 4096 + this.mutation.IntentPayload.Length + this.mutation.Outcome.Length + (this.mutation.Costs.Count + this.mutation.Goods.Count) * 256);
    }
  }

  /// <summary>
  /// Names the plan after its command kind, for example "economy/cd13b/genre-apply".
  /// </summary>
  internal override string Label => "economy/" + this.mutation.CommandKind;

  /// <summary>
  /// This member and those that follow through ResolveRoleWrites forward to the child. As a result,
  /// the role keys, pins and entity writes that ValidateShape inspects through this object are
  /// exactly the child's.
  /// </summary>
  internal override System.Collections.Generic.IReadOnlyList<RoleRevisionKey> RoleWrites
  {
    get => this.child.RoleWrites;
  }

  internal override System.Collections.Generic.IReadOnlyList<long> RolePins => this.child.RolePins;

  internal override System.Collections.Generic.IReadOnlyList<OwnerRevisionKey> EntityWrites
  {
    get => this.child.EntityWrites;
  }

  internal override System.Collections.Generic.IReadOnlyList<OwnerRevisionKey> EntityDeltaWrites
  {
    get => this.child.EntityDeltaWrites;
  }

  internal override System.Collections.Generic.IReadOnlyList<RoleRevisionKey> MutatedRoleWrites(
    object result)
  {
    return this.child.MutatedRoleWrites(result);
  }

  internal override System.Collections.Generic.IReadOnlyList<OwnerRevisionKey> MutatedEntityWrites(
    object result)
  {
    return this.child.MutatedEntityWrites(result);
  }

  internal override System.Collections.Generic.IReadOnlyList<OwnerRevisionKey> MutatedEntityDeltaWrites(
    object result)
  {
    return this.child.MutatedEntityDeltaWrites(result);
  }

  internal override void ResolveRoleWrites(AccountStore accounts)
  {
    this.child.ResolveRoleWrites(accounts);
  }

  /// <summary>
  /// Returns false with a null result when no receipt exists for the operation id and the source
  /// key is unclaimed, meaning nothing has been done yet. Returns true with the stored child
  /// receipts when a matching receipt exists. Throws a conflict when the receipt or source belongs
  /// to something else.
  /// </summary>
  internal override bool TryReplay(
    Microsoft.Data.Sqlite.SqliteConnection db,
    Microsoft.Data.Sqlite.SqliteTransaction tx,
    out object result)
  {
    // Shape is checked before any database read, so a malformed plan fails the same way whether or
    // not a receipt already exists.
    this.ValidateShape();
    using (Microsoft.Data.Sqlite.SqliteCommand receiptCommand = LansaNix.Server.Accounts.Persistence.DbSql.Command(db, tx, "SELECT realm_id,actor_account,actor_role,command_kind,request_fingerprint,intent_hash,\r\n       intent_payload,source_key,outcome,child_receipts,leg_count\r\nFROM operation_receipt WHERE operation_id=$op"))
    {
      receiptCommand.Parameters.AddWithValue("$op", (object) this.mutation.OperationId);
      using (Microsoft.Data.Sqlite.SqliteDataReader sqliteDataReader = receiptCommand.ExecuteReader())
      {
        // With no receipt, the source key is checked on its own. If another operation already
        // claimed this source, the request is a conflict rather than a first execution.
        if (!sqliteDataReader.Read())
        {
          // The reader is closed before another command runs on the same connection and
          // transaction.
          sqliteDataReader.Close();
          using (Microsoft.Data.Sqlite.SqliteCommand sourceCommand = LansaNix.Server.Accounts.Persistence.DbSql.Command(db, tx, "SELECT operation_id FROM operation_source WHERE source_key=$key"))
          {
            sourceCommand.Parameters.AddWithValue("$key", (object) this.mutation.SourceKey);
            // ExecuteScalar yields null when no row matches, and the as-cast leaves that null,
            // which means the source is free.
            string committedOperation = ((System.Data.Common.DbCommand) sourceCommand).ExecuteScalar() as string;
            if (committedOperation != null)
              throw new LansaNix.Server.Economy.EconomyOperationConflictException("Natural source already committed by operation " + committedOperation);
            result = (object) null;
            return false;
          }
        }
        else
        {
          // Every stored identity field must equal the mutation's: account, role, command kind,
          // request fingerprint, intent (compared by ReceiptBlobs.SameIntent with LegacyIntent
          // passed as a fallback producer), source key and outcome. The realm in column 0 is not
          // compared here. ValidateSource checks it after the reader is closed.
          if (sqliteDataReader.GetString(1) != this.mutation.ActorAccount || sqliteDataReader.GetInt64(2) != this.mutation.ActorRoleId || sqliteDataReader.GetString(3) != this.mutation.CommandKind || sqliteDataReader.GetString(4) != this.mutation.RequestFingerprint || !LansaNix.Server.Accounts.Persistence.ReceiptBlobs.SameIntent(sqliteDataReader.GetString(5), (byte[]) sqliteDataReader.GetValue(6), this.mutation.IntentHash, this.mutation.IntentPayload, new System.Func<(string, byte[])>(this.mutation.LegacyIntent)) || sqliteDataReader.GetString(7) != this.mutation.SourceKey || !LansaNix.Server.Accounts.Persistence.ReceiptBlobs.SameOutcome((byte[]) sqliteDataReader.GetValue(8), (byte[]) sqliteDataReader.GetValue(6), this.mutation.Outcome))
            throw new LansaNix.Server.Economy.EconomyOperationConflictException("Committed operation ID belongs to another actor or intent.");
          string realm = sqliteDataReader.GetString(0);
          // The stored receipts go through the same ValidateResults check that Execute applies to
          // fresh child output, so a replay returns only a well-formed array.
          object[] receipts = LansaNix.Server.Accounts.Persistence.EconomyTransactionPlan.DecodeChildReceipts((byte[]) sqliteDataReader.GetValue(9));
          this.ValidateResults(receipts);
          int legCount = sqliteDataReader.GetInt32(10);
          // The stored leg count must be non-negative before ValidateLegCount compares it with the
          // economy_entry rows.
          if (legCount < 0)
            throw new System.IO.InvalidDataException("Negative family ledger leg count.");
          // Closed here because ValidateSource and ValidateLegCount each issue their own commands
          // on this connection.
          sqliteDataReader.Close();
          this.ValidateSource(db, tx, realm);
          LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.ValidateLegCount(db, tx, this.mutation.OperationId, legCount);
          result = (object) receipts;
          // Set only after every check has passed. A throwing replay leaves IsReplay false.
          this.isReplay = true;
          return true;
        }
      }
    }
  }

  /// <summary>
  /// Runs the child and records the economy operation within the caller's transaction. The order
  /// matters: the ownership check, the holdings snapshot, the child writes, a second snapshot, leg
  /// derivation, the sequence bump, and then the receipt, source and leg inserts. Any throw before
  /// the inserts leaves no receipt for this operation in the transaction.
  /// </summary>
  internal override object Execute(
    Microsoft.Data.Sqlite.SqliteConnection db,
    Microsoft.Data.Sqlite.SqliteTransaction tx)
  {
    this.ValidateShape();
    using (Microsoft.Data.Sqlite.SqliteCommand sqliteCommand = LansaNix.Server.Accounts.Persistence.DbSql.Command(db, tx, "SELECT account FROM role WHERE id=$role"))
    {
      sqliteCommand.Parameters.AddWithValue("$role", (object) this.mutation.ActorRoleId);
      // A missing role row and a role owned by another account both fail. The pattern match is
      // false for a null scalar, so the conflict is thrown in either case.
      if (!(((System.Data.Common.DbCommand) sqliteCommand).ExecuteScalar() is string account) || account != this.mutation.ActorAccount)
        throw new LansaNix.Server.Economy.EconomyOperationConflictException("Authenticated account does not own the family role.");
    }
    string realm;
    using (Microsoft.Data.Sqlite.SqliteCommand sqliteCommand = LansaNix.Server.Accounts.Persistence.DbSql.Command(db, tx, "SELECT realm_id FROM economy_meta WHERE singleton=1"))
      realm = ((System.Data.Common.DbCommand) sqliteCommand).ExecuteScalar() as string ?? throw new System.IO.InvalidDataException("Missing economy realm.");
    // Snapshotted before the child writes and again after, in the same transaction. The difference
    // between the two snapshots is what BuildLegs turns into legs.
    System.Collections.Generic.Dictionary<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding> holdingsBefore = LansaNix.Server.Accounts.Persistence.EconomyRoleAssetRead.Read(db, tx, this.mutation.ActorRoleId);
    // The child's result must be the per-part receipt array that ValidateResults checks. Any other
    // type makes the cast throw.
    object[] receipts = (object[]) this.child.Execute(db, tx);
    this.ValidateResults(receipts);
    System.Collections.Generic.Dictionary<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding> holdingsAfter = LansaNix.Server.Accounts.Persistence.EconomyRoleAssetRead.Read(db, tx, this.mutation.ActorRoleId);
    // Leg derivation runs before the sequence is bumped, so a cost or goods mismatch throws
    // without consuming a sequence number.
    System.Collections.Generic.List<LansaNix.Server.Economy.EconomyLeg> legs = this.BuildLegs(holdingsBefore, holdingsAfter);
    long commitSequence;
    // RETURNING gives back the incremented value from the same statement. When no singleton row
    // exists, the scalar is null and the InvalidOperationException path is taken.
    using (Microsoft.Data.Sqlite.SqliteCommand sqliteCommand = LansaNix.Server.Accounts.Persistence.DbSql.Command(db, tx, "UPDATE economy_meta SET next_sequence=next_sequence+1 WHERE singleton=1 RETURNING next_sequence"))
    {
      long? nextSequence = (long?) ((System.Data.Common.DbCommand) sqliteCommand).ExecuteScalar();
      if (!nextSequence.HasValue)
        throw new System.IO.InvalidDataException("Missing economy watermark.");
      commitSequence = nextSequence.GetValueOrDefault();
    }
    long recorded = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    // The null-conditional yields null when ExpectedRevisions itself is null, which leads to the
    // missing-vector exception.
    LansaNix.Server.Accounts.Persistence.RoleRevisionVector roleRevisionVector = this.ExpectedRevisions?[this.mutation.ActorRoleId];
    if (roleRevisionVector is null)
      throw new System.InvalidOperationException("Missing role vector.");
    // Builds the revision map for the receipt. It takes each distinct part name among the child's
    // role writes, sorted ordinally, and maps it to the vector's current revision of that part.
    System.Collections.Generic.Dictionary<string, long> beforeRevisions = System.Linq.Enumerable.ToDictionary<string, string, long>(System.Linq.Enumerable.Order<string>(System.Linq.Enumerable.Distinct<string>(System.Linq.Enumerable.Select<LansaNix.Server.Accounts.Persistence.RoleRevisionKey, string>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.RoleRevisionKey>) this.RoleWrites, (System.Func<LansaNix.Server.Accounts.Persistence.RoleRevisionKey, string>) (x => x.Part))), (System.Collections.Generic.IComparer<string>) System.StringComparer.Ordinal), (System.Func<string, string>) (part => part), new System.Func<string, long>(roleRevisionVector.Revision), (System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.Ordinal);
    // Each after-revision is its before-revision plus one, checked for overflow. For example,
    // {inventory: 7, pets: 12} becomes {inventory: 8, pets: 13}.
    System.Collections.Generic.Dictionary<string, long> afterRevisions = System.Linq.Enumerable.ToDictionary<System.Collections.Generic.KeyValuePair<string, long>, string, long>((System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, long>>) beforeRevisions, (System.Func<System.Collections.Generic.KeyValuePair<string, long>, string>) (x => x.Key), (System.Func<System.Collections.Generic.KeyValuePair<string, long>, long>) (x => checked (x.Value + 1L)), (System.Collections.Generic.IEqualityComparer<string>) System.StringComparer.Ordinal);
    // leg_count stores legs.Count, which TryReplay later re-checks against the economy_entry rows
    // written below.
    using (Microsoft.Data.Sqlite.SqliteCommand sqliteCommand = LansaNix.Server.Accounts.Persistence.DbSql.Command(db, tx, "INSERT INTO operation_receipt(operation_id,realm_id,commit_seq,actor_account,actor_role,command_kind,\r\n    request_fingerprint,intent_hash,intent_payload,source_key,recorded_utc_ms,effective_utc_ms,outcome,\r\n    child_receipts,before_revisions,after_revisions,leg_count)\r\nVALUES($op,$realm,$seq,$account,$role,$kind,$fingerprint,$hash,$payload,$source,$recorded,$effective,\r\n    $outcome,$children,$before,$after,$count)"))
    {
      sqliteCommand.Parameters.AddWithValue("$op", (object) this.mutation.OperationId);
      sqliteCommand.Parameters.AddWithValue("$realm", (object) realm);
      sqliteCommand.Parameters.AddWithValue("$seq", (object) commitSequence);
      sqliteCommand.Parameters.AddWithValue("$account", (object) this.mutation.ActorAccount);
      sqliteCommand.Parameters.AddWithValue("$role", (object) this.mutation.ActorRoleId);
      sqliteCommand.Parameters.AddWithValue("$kind", (object) this.mutation.CommandKind);
      sqliteCommand.Parameters.AddWithValue("$fingerprint", (object) this.mutation.RequestFingerprint);
      sqliteCommand.Parameters.AddWithValue("$hash", (object) this.mutation.IntentHash);
      sqliteCommand.Parameters.AddWithValue("$payload", (object) this.mutation.IntentPayload);
      sqliteCommand.Parameters.AddWithValue("$source", (object) this.mutation.SourceKey);
      sqliteCommand.Parameters.AddWithValue("$recorded", (object) recorded);
      sqliteCommand.Parameters.AddWithValue("$effective", (object) this.mutation.EffectiveUtcMs);
      sqliteCommand.Parameters.AddWithValue("$outcome", (object) this.mutation.Outcome);
      sqliteCommand.Parameters.AddWithValue("$children", (object) LansaNix.Server.Accounts.Persistence.EconomyTransactionPlan.EncodeChildReceipts(receipts));
      // Both JSON snapshots carry the same role id, epoch and deleted flag. Only the Revisions map
      // differs between them.
      sqliteCommand.Parameters.AddWithValue("$before", (object) System.Text.Json.JsonSerializer.Serialize(new { roleRevisionVector.RoleId, roleRevisionVector.Epoch, roleRevisionVector.Deleted, Revisions = beforeRevisions }));
      sqliteCommand.Parameters.AddWithValue("$after", (object) System.Text.Json.JsonSerializer.Serialize(new { roleRevisionVector.RoleId, roleRevisionVector.Epoch, roleRevisionVector.Deleted, Revisions = afterRevisions }));
      sqliteCommand.Parameters.AddWithValue("$count", (object) legs.Count);
      ((System.Data.Common.DbCommand) sqliteCommand).ExecuteNonQuery();
    }
    // Claims the source key for this operation. TryReplay's no-receipt path and ValidateSource
    // both look up this row.
    using (Microsoft.Data.Sqlite.SqliteCommand sqliteCommand = LansaNix.Server.Accounts.Persistence.DbSql.Command(db, tx, "INSERT INTO operation_source(realm_id,source_key,operation_id) VALUES($realm,$key,$op)"))
    {
      sqliteCommand.Parameters.AddWithValue("$realm", (object) realm);
      sqliteCommand.Parameters.AddWithValue("$key", (object) this.mutation.SourceKey);
      sqliteCommand.Parameters.AddWithValue("$op", (object) this.mutation.OperationId);
      ((System.Data.Common.DbCommand) sqliteCommand).ExecuteNonQuery();
    }
    // Writes one row per leg, all sharing the commit sequence, recorded time and source key. Leg
    // numbers come from AddLeg in append order.
    foreach (LansaNix.Server.Economy.EconomyLeg economyLeg in legs)
    {
      using (Microsoft.Data.Sqlite.SqliteCommand sqliteCommand = LansaNix.Server.Accounts.Persistence.DbSql.Command(db, tx, "INSERT INTO economy_entry(commit_seq,operation_id,leg_no,recorded_utc_ms,effective_utc_ms,\r\n    owner_kind,owner_id,compartment_kind,compartment_key,instance_key,asset_kind,asset_id,asset_epoch,\r\n    delta,reason_code,leg_kind,edge_no,before_fingerprint,after_fingerprint,source_key)\r\nVALUES($seq,$op,$no,$recorded,$effective,$ownerKind,$owner,$compartment,$key,$instance,$assetKind,\r\n    $asset,$epoch,$delta,$reason,$legKind,$edge,$before,$after,$source)"))
      {
        sqliteCommand.Parameters.AddWithValue("$seq", (object) commitSequence);
        sqliteCommand.Parameters.AddWithValue("$op", (object) this.mutation.OperationId);
        sqliteCommand.Parameters.AddWithValue("$no", (object) economyLeg.LegNumber);
        sqliteCommand.Parameters.AddWithValue("$recorded", (object) recorded);
        sqliteCommand.Parameters.AddWithValue("$effective", (object) this.mutation.EffectiveUtcMs);
        sqliteCommand.Parameters.AddWithValue("$ownerKind", (object) (int) economyLeg.Location.Owner.Kind);
        sqliteCommand.Parameters.AddWithValue("$owner", (object) economyLeg.Location.Owner.Id);
        sqliteCommand.Parameters.AddWithValue("$compartment", (object) (int) economyLeg.Location.Compartment);
        sqliteCommand.Parameters.AddWithValue("$key", (object) economyLeg.Location.Key);
        sqliteCommand.Parameters.AddWithValue("$instance", (object) economyLeg.Location.Instance);
        sqliteCommand.Parameters.AddWithValue("$assetKind", (object) (int) economyLeg.Asset.Kind);
        sqliteCommand.Parameters.AddWithValue("$asset", (object) economyLeg.Asset.Id);
        sqliteCommand.Parameters.AddWithValue("$epoch", (object) economyLeg.Asset.Epoch);
        sqliteCommand.Parameters.AddWithValue("$delta", (object) economyLeg.Delta);
        sqliteCommand.Parameters.AddWithValue("$reason", (object) (int) economyLeg.Reason);
        sqliteCommand.Parameters.AddWithValue("$legKind", (object) (int) economyLeg.Kind);
        sqliteCommand.Parameters.AddWithValue("$edge", (object) economyLeg.EdgeNumber);
        // Null fingerprints are stored as SQL NULL. AddLeg nulls both fingerprints for every
        // non-item asset.
        string beforeFingerprint = economyLeg.BeforeFingerprint;
        object beforeValue;
        if (beforeFingerprint == null)
          beforeValue = (object) System.DBNull.Value;
        else
          beforeValue = (object) beforeFingerprint;
        sqliteCommand.Parameters.AddWithValue("$before", beforeValue);
        string afterFingerprint = economyLeg.AfterFingerprint;
        object afterValue;
        if (afterFingerprint == null)
          afterValue = (object) System.DBNull.Value;
        else
          afterValue = (object) afterFingerprint;
        sqliteCommand.Parameters.AddWithValue("$after", afterValue);
        sqliteCommand.Parameters.AddWithValue("$source", (object) this.mutation.SourceKey);
        ((System.Data.Common.DbCommand) sqliteCommand).ExecuteNonQuery();
      }
    }
    // Returns the same array that is encoded into child_receipts, so a later replay decodes an
    // equal result.
    return (object) receipts;
  }

  /// <summary>
  /// Enforces the only plan layout this wrapper accepts, throwing InvalidOperationException for
  /// anything else. Both TryReplay and Execute call it before touching the database.
  /// </summary>
  private void ValidateShape()
  {
    if (!this.mutation.IsFamily)
      throw new System.InvalidOperationException("Unknown converted C/D command kind.");
    // The command kind's permitted blobs drive every column and part-name check below. An unknown
    // kind throws from AllowedBlobsForKind before any of those checks run.
    System.Collections.Generic.IReadOnlySet<string> blobsForKind = LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.AllowedBlobsForKind(this.mutation.CommandKind);
    // The nine blobs that a genre-apply plan must write exactly once each.
    string[] genreBlobs = new string[9]
    {
      "genre",
      "stat_plans",
      "skill_plans",
      "equip_plans",
      "card_plans",
      "totems",
      "emblems",
      "pets",
      "season_talent"
    };
    int partCount;
    if (this.mutation.IsFamily)
      partCount = this.child.Parts.Count;
    else
      partCount = 0;
    // The plan is rejected unless all of the following hold. It has 1 to 32 parts. The first part
    // is an ItemDeltaWritePlan. Every later part is a progress write or a permitted blob write.
    // Every guard is a permitted blob guard. It has a single role pin, on the actor. Every role
    // write is on the actor and names inventory, progress or a permitted blob, and inventory is
    // among them. There is one distinct role write key per part. There are no entity writes.
    // Because the count test comes first, an empty part list fails without indexing Parts[0].
    if (partCount < 1 || partCount > 32 || !(this.child.Parts[0] is ItemDeltaWritePlan)
      || System.Linq.Enumerable.Any<LansaNix.Server.Accounts.Persistence.DbPlan>(System.Linq.Enumerable.Skip<LansaNix.Server.Accounts.Persistence.DbPlan>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.DbPlan>) this.child.Parts, 1), (System.Func<LansaNix.Server.Accounts.Persistence.DbPlan, bool>) (part => part switch
      {
        RoleProgressWritePlan _ => false,
        RoleBlobWritePlan roleBlobWritePlan => !blobsForKind.Contains(roleBlobWritePlan.Column),
        _ => true
      }))
      || System.Linq.Enumerable.Any<LansaNix.Server.Accounts.Persistence.DbPlan>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.DbPlan>) this.child.Guards, (System.Func<LansaNix.Server.Accounts.Persistence.DbPlan, bool>) (guard => !(guard is RoleBlobGuardPlan roleBlobGuardPlan) || !blobsForKind.Contains(roleBlobGuardPlan.Column)))
      || this.RolePins.Count != 1
      || this.RolePins[0] != this.mutation.ActorRoleId
      || System.Linq.Enumerable.Any<LansaNix.Server.Accounts.Persistence.RoleRevisionKey>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.RoleRevisionKey>) this.RoleWrites, (System.Func<LansaNix.Server.Accounts.Persistence.RoleRevisionKey, bool>) (key => key.RoleId != this.mutation.ActorRoleId || key.Part != "inventory" && key.Part != "progress" && !blobsForKind.Contains(key.Part)))
      || !System.Linq.Enumerable.Contains<LansaNix.Server.Accounts.Persistence.RoleRevisionKey>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.RoleRevisionKey>) this.RoleWrites, LansaNix.Server.Accounts.Persistence.RevisionStore.Role(this.mutation.ActorRoleId, "inventory"))
      || System.Linq.Enumerable.Count<LansaNix.Server.Accounts.Persistence.RoleRevisionKey>(System.Linq.Enumerable.Distinct<LansaNix.Server.Accounts.Persistence.RoleRevisionKey>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.RoleRevisionKey>) this.RoleWrites)) != this.child.Parts.Count
      || (this.mutation.CommandKind == "cd13b/genre-apply" && (this.child.Parts.Count != 11 || !System.Linq.Enumerable.Any<LansaNix.Server.Accounts.Persistence.DbPlan>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.DbPlan>) this.child.Parts, (System.Func<LansaNix.Server.Accounts.Persistence.DbPlan, bool>) (part => part is RoleProgressWritePlan)) || System.Linq.Enumerable.Any<string>((System.Collections.Generic.IEnumerable<string>) genreBlobs, (System.Func<string, bool>) (name => System.Linq.Enumerable.Count<LansaNix.Server.Accounts.Persistence.DbPlan>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.DbPlan>) this.child.Parts, (System.Func<LansaNix.Server.Accounts.Persistence.DbPlan, bool>) (part => part is RoleBlobWritePlan roleBlobWritePlan && roleBlobWritePlan.Column == name)) != 1))))
      || this.EntityWrites.Count != 0
      || this.EntityDeltaWrites.Count != 0)
      throw new System.InvalidOperationException("Family economy requires actor ItemDelta then allowlisted role state.");
  }

  /// <summary>
  /// Accepts a receipt array only if it has one entry per child part. Entry 0 must be a long array
  /// of exactly the item delta's ExpectedReceiptCount ids, all positive and all distinct. Every
  /// other entry must be the int 1. For example, with three parts and two expected receipts,
  /// {[41,42],1,1} passes, while {[41,41],1,1} and {[41,42],1,2} throw.
  /// </summary>
  internal void ValidateResults(object[] values)
  {
    if (values.Length == this.child.Parts.Count && values[0] is long[] receiptIds && receiptIds.Length == ((ItemDeltaWritePlan) this.child.Parts[0]).ExpectedReceiptCount && !System.Linq.Enumerable.Any<long>((System.Collections.Generic.IEnumerable<long>) receiptIds, (System.Func<long, bool>) (id => id <= 0L)) && System.Linq.Enumerable.Count<long>(System.Linq.Enumerable.Distinct<long>((System.Collections.Generic.IEnumerable<long>) receiptIds)) == receiptIds.Length && !System.Linq.Enumerable.Any<object>(System.Linq.Enumerable.Skip<object>((System.Collections.Generic.IEnumerable<object>) values, 1), (System.Func<object, bool>) (value => !(value is int count) || count != 1)))
      return;
    throw new System.IO.InvalidDataException("Family typed child receipts are invalid.");
  }

  /// <summary>
  /// Confirms the receipt belongs to the current economy realm and that the exact realm, source and
  /// operation triple is still recorded in operation_source.
  /// </summary>
  void ValidateSource(Microsoft.Data.Sqlite.SqliteConnection db, Microsoft.Data.Sqlite.SqliteTransaction tx, string realm)
  {
    using (Microsoft.Data.Sqlite.SqliteCommand sqliteCommand = LansaNix.Server.Accounts.Persistence.DbSql.Command(db, tx, "SELECT realm_id FROM economy_meta WHERE singleton=1"))
    {
      string currentRealm = ((System.Data.Common.DbCommand) sqliteCommand).ExecuteScalar() as string;
      // A missing realm row counts the same as a different realm.
      if (currentRealm == null || currentRealm != realm)
        throw new System.IO.InvalidDataException("Foreign economy realm receipt.");
    }
    using (Microsoft.Data.Sqlite.SqliteCommand sqliteCommand = LansaNix.Server.Accounts.Persistence.DbSql.Command(db, tx, "SELECT 1 FROM operation_source WHERE realm_id=$realm AND source_key=$key AND operation_id=$op"))
    {
      sqliteCommand.Parameters.AddWithValue("$realm", (object) realm);
      sqliteCommand.Parameters.AddWithValue("$key", (object) this.mutation.SourceKey);
      sqliteCommand.Parameters.AddWithValue("$op", (object) this.mutation.OperationId);
      if (((System.Data.Common.DbCommand) sqliteCommand).ExecuteScalar() == null)
        throw new System.IO.InvalidDataException("Family receipt lost natural source claim.");
    }
  }

  /// <summary>
  /// Checks that the ledger holds exactly the claimed number of legs for the operation. When the
  /// claim is above zero, the leg numbers must run from 0 to claimed-1. For example, a claim of 3
  /// needs three rows with a minimum leg_no of 0 and a maximum of 2.
  /// </summary>
  internal static void ValidateLegCount(
    Microsoft.Data.Sqlite.SqliteConnection db,
    Microsoft.Data.Sqlite.SqliteTransaction tx,
    string operation,
    int claimed)
  {
    using (Microsoft.Data.Sqlite.SqliteCommand sqliteCommand = LansaNix.Server.Accounts.Persistence.DbSql.Command(db, tx, "SELECT COUNT(*),MIN(leg_no),MAX(leg_no) FROM economy_entry WHERE operation_id=$op"))
    {
      sqliteCommand.Parameters.AddWithValue("$op", (object) operation);
      using (Microsoft.Data.Sqlite.SqliteDataReader sqliteDataReader = sqliteCommand.ExecuteReader())
      {
        // When claimed is 0, the MIN and MAX columns are NULL and are never read, because the
        // claimed<=0 test short-circuits first.
        if (sqliteDataReader.Read() && sqliteDataReader.GetInt64(0) == (long) claimed && (claimed <= 0 || sqliteDataReader.GetInt64(1) == 0L && sqliteDataReader.GetInt64(2) == (long) (claimed - 1)))
          return;
        throw new System.IO.InvalidDataException("Family receipt has missing or nonconsecutive ledger legs.");
      }
    }
  }

  /// <summary>
  /// Derives ledger legs from the two holdings snapshots. Changes that the declared costs and goods
  /// explain become Sink and Source legs. Quantities that stay at or move between locations become
  /// Metadata or paired Transfer legs. Any quantity left unexplained throws.
  /// </summary>
  System.Collections.Generic.List<LansaNix.Server.Economy.EconomyLeg> BuildLegs(
    System.Collections.Generic.Dictionary<(LansaNix.Server.Economy.EconomyAsset Asset, LansaNix.Server.Economy.EconomyLocation Location), LansaNix.Server.Economy.EconomyHolding> before,
    System.Collections.Generic.Dictionary<(LansaNix.Server.Economy.EconomyAsset Asset, LansaNix.Server.Economy.EconomyLocation Location), LansaNix.Server.Economy.EconomyHolding> after)
  {
    // Duplicate entries for one asset are summed, so later steps see a single cost and a single
    // goods amount per asset.
    System.Collections.Generic.Dictionary<LansaNix.Server.Economy.EconomyAsset, long> costs = LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.SumQuantities((System.Collections.Generic.IReadOnlyList<LansaNix.Server.Economy.EconomyQuantity>) this.mutation.Costs);
    System.Collections.Generic.Dictionary<LansaNix.Server.Economy.EconomyAsset, long> goods = LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.SumQuantities((System.Collections.Generic.IReadOnlyList<LansaNix.Server.Economy.EconomyQuantity>) this.mutation.Goods);
    System.Collections.Generic.List<LansaNix.Server.Economy.EconomyLeg> legs = new System.Collections.Generic.List<LansaNix.Server.Economy.EconomyLeg>();
    int edgeCount = 0;
    // Splits the family word out of the kind, as AllowedBlobsForKind does.
    string[] kindParts = this.mutation.CommandKind.Substring(6).Split('-');
    (LansaNix.Server.Economy.EconomyReason, LansaNix.Server.Economy.EconomyReason) reasons;
    // Item1 is the reason used on Sink legs and Item2 the reason used on Source legs. pet-rebirth
    // and totem-upgrade use a refund reason for their Source legs.
    if (!LansaNix.Server.Economy.CharacterFamilyEconomy.IsKind(this.mutation.CommandKind))
    {
      switch (kindParts[0])
      {
        case "pet":
          reasons = (LansaNix.Server.Economy.EconomyReason.PetCost, this.mutation.CommandKind == "cd13b/pet-rebirth" ? LansaNix.Server.Economy.EconomyReason.PetRefund : LansaNix.Server.Economy.EconomyReason.PetGoods);
          break;
        case "mount":
          reasons = (LansaNix.Server.Economy.EconomyReason.MountCost, LansaNix.Server.Economy.EconomyReason.MountGoods);
          break;
        case "wardrobe":
          reasons = (LansaNix.Server.Economy.EconomyReason.WardrobeCost, LansaNix.Server.Economy.EconomyReason.WardrobeGoods);
          break;
        case "totem":
          reasons = (LansaNix.Server.Economy.EconomyReason.TotemCost, this.mutation.CommandKind == "cd13b/totem-upgrade" ? LansaNix.Server.Economy.EconomyReason.TotemRefund : LansaNix.Server.Economy.EconomyReason.TotemGoods);
          break;
        case "emblem":
          reasons = (LansaNix.Server.Economy.EconomyReason.EmblemCost, LansaNix.Server.Economy.EconomyReason.EmblemGoods);
          break;
        case "genre":
          reasons = (LansaNix.Server.Economy.EconomyReason.GenreCost, LansaNix.Server.Economy.EconomyReason.GenreGoods);
          break;
        case "valhalla":
          reasons = (LansaNix.Server.Economy.EconomyReason.ValhallaCost, LansaNix.Server.Economy.EconomyReason.ValhallaCost);
          break;
        case "paragon":
          reasons = (LansaNix.Server.Economy.EconomyReason.ParagonCost, LansaNix.Server.Economy.EconomyReason.ParagonGoods);
          break;
        default:
          throw new System.InvalidOperationException("Unknown C/D 13b family.");
      }
    }
    else
      reasons = LansaNix.Server.Economy.CharacterFamilyEconomy.Reasons(this.mutation.CommandKind);
    // Visits every asset that appears in either snapshot or in either semantic list, once each,
    // ordered by kind and then id. This fixed order makes leg numbering depend only on the data.
    using (System.Collections.Generic.IEnumerator<LansaNix.Server.Economy.EconomyAsset> enumerator = System.Linq.Enumerable.ThenBy<LansaNix.Server.Economy.EconomyAsset, long>(System.Linq.Enumerable.OrderBy<LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyAssetKind>(System.Linq.Enumerable.Distinct<LansaNix.Server.Economy.EconomyAsset>(System.Linq.Enumerable.Concat<LansaNix.Server.Economy.EconomyAsset>(System.Linq.Enumerable.Concat<LansaNix.Server.Economy.EconomyAsset>(System.Linq.Enumerable.Concat<LansaNix.Server.Economy.EconomyAsset>(System.Linq.Enumerable.Select(before.Keys, x => x.Asset), System.Linq.Enumerable.Select(after.Keys, x => x.Asset)), (System.Collections.Generic.IEnumerable<LansaNix.Server.Economy.EconomyAsset>) costs.Keys), (System.Collections.Generic.IEnumerable<LansaNix.Server.Economy.EconomyAsset>) goods.Keys)), (System.Func<LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyAssetKind>) (x => x.Kind)), (System.Func<LansaNix.Server.Economy.EconomyAsset, long>) (x => x.Id)).GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        LansaNix.Server.Economy.EconomyAsset asset = enumerator.Current;
        // Each before-holding of this asset becomes a mutable Remaining, sorted ordinally by
        // location key. The matching passes below consume these quantities.
        LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining[] openings = System.Linq.Enumerable.ToArray<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>(System.Linq.Enumerable.Select<LansaNix.Server.Economy.EconomyHolding, LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>((System.Collections.Generic.IEnumerable<LansaNix.Server.Economy.EconomyHolding>) System.Linq.Enumerable.OrderBy<LansaNix.Server.Economy.EconomyHolding, string>(System.Linq.Enumerable.Where<LansaNix.Server.Economy.EconomyHolding>((System.Collections.Generic.IEnumerable<LansaNix.Server.Economy.EconomyHolding>) before.Values, (System.Func<LansaNix.Server.Economy.EconomyHolding, bool>) (x => x.Asset == asset)), (System.Func<LansaNix.Server.Economy.EconomyHolding, string>) (x => x.Location.Key), (System.Collections.Generic.IComparer<string>) System.StringComparer.Ordinal), (System.Func<LansaNix.Server.Economy.EconomyHolding, LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>) (x => new LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining(x))));
        LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining[] closings = System.Linq.Enumerable.ToArray<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>(System.Linq.Enumerable.Select<LansaNix.Server.Economy.EconomyHolding, LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>((System.Collections.Generic.IEnumerable<LansaNix.Server.Economy.EconomyHolding>) System.Linq.Enumerable.OrderBy<LansaNix.Server.Economy.EconomyHolding, string>(System.Linq.Enumerable.Where<LansaNix.Server.Economy.EconomyHolding>((System.Collections.Generic.IEnumerable<LansaNix.Server.Economy.EconomyHolding>) after.Values, (System.Func<LansaNix.Server.Economy.EconomyHolding, bool>) (x => x.Asset == asset)), (System.Func<LansaNix.Server.Economy.EconomyHolding, string>) (x => x.Location.Key), (System.Collections.Generic.IComparer<string>) System.StringComparer.Ordinal), (System.Func<LansaNix.Server.Economy.EconomyHolding, LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>) (x => new LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining(x))));
        long costLeft = System.Collections.Generic.CollectionExtensions.GetValueOrDefault<LansaNix.Server.Economy.EconomyAsset, long>((System.Collections.Generic.IReadOnlyDictionary<LansaNix.Server.Economy.EconomyAsset, long>) costs, asset);
        long goodsLeft = System.Collections.Generic.CollectionExtensions.GetValueOrDefault<LansaNix.Server.Economy.EconomyAsset, long>((System.Collections.Generic.IReadOnlyDictionary<LansaNix.Server.Economy.EconomyAsset, long>) goods, asset);
        long openingTotal = System.Linq.Enumerable.Sum<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>) openings, (System.Func<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining, long>) (x => x.Quantity));
        long closingTotal = System.Linq.Enumerable.Sum<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>) closings, (System.Func<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining, long>) (x => x.Quantity));
        // Requires the net change to equal goods minus costs. For example, holdings going from 10
        // to 7 with cost 5 and goods 2 gives -3 on both sides, which passes. Holdings going from
        // 10 to 8 with the same cost and goods throws.
        if (checked (closingTotal - openingTotal != goodsLeft - costLeft))
          throw new System.InvalidOperationException($"Family semantic cost/goods disagree with committed asset {asset}.");
        // The first pass pairs quantity that stays put: same location, or for items the same
        // instance. When the opening is used up, min gives 0 and the inner loop stops.
        System.Collections.Generic.List<(LansaNix.Server.Economy.EconomyHolding Before, LansaNix.Server.Economy.EconomyHolding After, long Quantity)> pairs = new System.Collections.Generic.List<(LansaNix.Server.Economy.EconomyHolding Before, LansaNix.Server.Economy.EconomyHolding After, long Quantity)>();
        foreach (LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining opening in openings)
        {
          foreach (LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining closing in System.Linq.Enumerable.Where<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>) closings, (System.Func<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining, bool>) (x => x.Quantity > 0L && (asset.Kind != LansaNix.Server.Economy.EconomyAssetKind.Item ? x.Holding.Location == opening.Holding.Location : x.Holding.Location.Instance == opening.Holding.Location.Instance))))
          {
            long matched = System.Math.Min(opening.Quantity, closing.Quantity);
            if (matched == 0L)
              break;
            pairs.Add((opening.Holding, closing.Holding, matched));
            opening.Quantity -= matched;
            closing.Quantity -= matched;
          }
        }
        // Opening quantity left unpaired is charged against the cost first. The after-fingerprint
        // is taken from the after snapshot at that location, when there is one.
        foreach (LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining remaining in openings)
        {
          long charged = System.Math.Min(costLeft, remaining.Quantity);
          if (charged != 0L)
          {
            this.AddLeg(LansaNix.Server.Economy.EconomyLegKind.Sink, reasons.Item1, asset, remaining.Holding.Location, -charged, 0, remaining.Holding.Fingerprint, System.Collections.Generic.CollectionExtensions.GetValueOrDefault<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding>((System.Collections.Generic.IReadOnlyDictionary<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding>) after, (asset, remaining.Holding.Location))?.Fingerprint, legs);
            remaining.Quantity -= charged;
            costLeft -= charged;
          }
        }
        // Closing quantity left unpaired is credited against the goods. The before-fingerprint is
        // taken from the before snapshot at that location, when there is one.
        foreach (LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining remaining in closings)
        {
          long credited = System.Math.Min(goodsLeft, remaining.Quantity);
          if (credited != 0L)
          {
            this.AddLeg(LansaNix.Server.Economy.EconomyLegKind.Source, reasons.Item2, asset, remaining.Holding.Location, credited, 0, System.Collections.Generic.CollectionExtensions.GetValueOrDefault<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding>((System.Collections.Generic.IReadOnlyDictionary<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding>) before, (asset, remaining.Holding.Location))?.Fingerprint, remaining.Holding.Fingerprint, legs);
            remaining.Quantity -= credited;
            goodsLeft -= credited;
          }
        }
        // When cost and goods both remain after all unpaired quantity is used, they are booked
        // against quantity that stayed in place, as a sink and a matching source. For example, 5
        // units at A before and after, with cost 2 and goods 2, give a -2 sink and a +2 source at
        // A, and the pair keeps 3.
        if (costLeft > 0L && goodsLeft > 0L)
        {
          for (int index = 0; index < pairs.Count; ++index)
          {
            (LansaNix.Server.Economy.EconomyHolding Before, LansaNix.Server.Economy.EconomyHolding After, long Quantity) pair = pairs[index];
            long inPlace = System.Math.Min(System.Math.Min(costLeft, goodsLeft), pair.Quantity);
            if (inPlace != 0L)
            {
              this.AddLeg(LansaNix.Server.Economy.EconomyLegKind.Sink, reasons.Item1, asset, pair.Before.Location, -inPlace, 0, pair.Before.Fingerprint, pair.Before.Fingerprint, legs);
              this.AddLeg(LansaNix.Server.Economy.EconomyLegKind.Source, reasons.Item2, asset, pair.After.Location, inPlace, 0, pair.After.Fingerprint, pair.After.Fingerprint, legs);
              pairs[index] = (pair.Before, pair.After, pair.Quantity - inPlace);
              costLeft -= inPlace;
              goodsLeft -= inPlace;
              if (costLeft == 0L || goodsLeft == 0L)
                break;
            }
          }
        }
        // Any cost or goods still unbooked means the declared amounts exceed what the holdings can
        // explain.
        if (costLeft != 0L || goodsLeft != 0L)
          throw new System.InvalidOperationException("Semantic amount exceeds concrete holdings.");
        // The remaining opening quantity must have moved. It goes to a closing with quantity left,
        // preferring the same item instance and then the same location. If no closing is left, the
        // method throws.
        foreach (LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining opening in System.Linq.Enumerable.Where<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>) openings, (System.Func<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining, bool>) (x => x.Quantity > 0L)))
        {
          while (opening.Quantity > 0L)
          {
            LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining closing = System.Linq.Enumerable.FirstOrDefault<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>) System.Linq.Enumerable.ThenByDescending<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining, bool>(System.Linq.Enumerable.OrderByDescending<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining, bool>(System.Linq.Enumerable.Where<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>) closings, (System.Func<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining, bool>) (x => x.Quantity > 0L)), (System.Func<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining, bool>) (x => asset.Kind == LansaNix.Server.Economy.EconomyAssetKind.Item && x.Holding.Location.Instance == opening.Holding.Location.Instance)), (System.Func<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining, bool>) (x => x.Holding.Location == opening.Holding.Location)));
            if (closing == null)
              throw new System.InvalidOperationException("Unmatched family asset holding.");
            long moved = System.Math.Min(opening.Quantity, closing.Quantity);
            pairs.Add((opening.Holding, closing.Holding, moved));
            opening.Quantity -= moved;
            closing.Quantity -= moved;
          }
        }
        // Every closing unit must now be accounted for by a pair, a source or a relocation.
        if (System.Linq.Enumerable.Any<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>((System.Collections.Generic.IEnumerable<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining>) closings, (System.Func<LansaNix.Server.Accounts.Persistence.FamilyEconomyTransactionPlan.Remaining, bool>) (x => x.Quantity != 0L)))
          throw new System.InvalidOperationException("Unmatched family closing asset.");
        // Turns each non-empty pair into legs. Pairs that kept their location only record a
        // fingerprint change. Pairs that moved become a Transfer out and a Transfer in.
        using (System.Collections.Generic.List<(LansaNix.Server.Economy.EconomyHolding Before, LansaNix.Server.Economy.EconomyHolding After, long Quantity)>.Enumerator pairEnumerator = pairs.GetEnumerator())
        {
          while (pairEnumerator.MoveNext())
          {
            (LansaNix.Server.Economy.EconomyHolding Before, LansaNix.Server.Economy.EconomyHolding After, long Quantity) match = pairEnumerator.Current;
            if (match.Quantity != 0L)
            {
              if (match.Before.Location == match.After.Location)
              {
                // A zero-delta Metadata leg is added only when the fingerprint changed and nothing
                // else already records this asset's location. That means no leg for this asset at
                // the location, and no relocation into or out of it.
                if (match.Before.Fingerprint != match.After.Fingerprint && !System.Linq.Enumerable.Any<LansaNix.Server.Economy.EconomyLeg>((System.Collections.Generic.IEnumerable<LansaNix.Server.Economy.EconomyLeg>) legs, (System.Func<LansaNix.Server.Economy.EconomyLeg, bool>) (leg => leg.Asset == asset && leg.Location == match.Before.Location)) && !System.Linq.Enumerable.Any<(LansaNix.Server.Economy.EconomyHolding Before, LansaNix.Server.Economy.EconomyHolding After, long Quantity)>((System.Collections.Generic.IEnumerable<(LansaNix.Server.Economy.EconomyHolding Before, LansaNix.Server.Economy.EconomyHolding After, long Quantity)>) pairs, (System.Func<(LansaNix.Server.Economy.EconomyHolding Before, LansaNix.Server.Economy.EconomyHolding After, long Quantity), bool>) (other => other.Before.Location != other.After.Location && (other.Before.Location == match.Before.Location || other.After.Location == match.Before.Location))))
                {
                  this.AddLeg(LansaNix.Server.Economy.EconomyLegKind.Metadata, LansaNix.Server.Economy.EconomyReason.ItemMetadata, asset, match.Before.Location, 0L, 0, match.Before.Fingerprint, match.After.Fingerprint, legs);
                }
              }
              else
              {
                // Edge numbers start at 1 and link the two halves of one transfer. Every other leg
                // kind uses 0.
                int edge = ++edgeCount;
                this.AddLeg(LansaNix.Server.Economy.EconomyLegKind.Transfer, LansaNix.Server.Economy.EconomyReason.InventoryRelocation, asset, match.Before.Location, -match.Quantity, edge, match.Before.Fingerprint, System.Collections.Generic.CollectionExtensions.GetValueOrDefault<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding>((System.Collections.Generic.IReadOnlyDictionary<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding>) after, (asset, match.Before.Location))?.Fingerprint, legs);
                this.AddLeg(LansaNix.Server.Economy.EconomyLegKind.Transfer, LansaNix.Server.Economy.EconomyReason.InventoryRelocation, asset, match.After.Location, match.Quantity, edge, System.Collections.Generic.CollectionExtensions.GetValueOrDefault<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding>((System.Collections.Generic.IReadOnlyDictionary<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding>) before, (asset, match.After.Location))?.Fingerprint, match.After.Fingerprint, legs);
              }
            }
          }
        }
      }
    }
    // For item assets, the legs at each location are rewritten into one fingerprint chain in leg
    // order. The first leg's before is the before snapshot's, the last leg's after is the after
    // snapshot's, and the links in between use the before fingerprint, or the after one when the
    // before is missing. For example, three legs with snapshot values f1 and f2 become (f1,f1),
    // (f1,f1), (f1,f2).
    foreach (System.Linq.IGrouping<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), (LansaNix.Server.Economy.EconomyLeg Leg, int Index)> grouping in System.Linq.Enumerable.GroupBy<(LansaNix.Server.Economy.EconomyLeg Leg, int Index), (LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation)>(System.Linq.Enumerable.Where<(LansaNix.Server.Economy.EconomyLeg Leg, int Index)>(System.Linq.Enumerable.Select<LansaNix.Server.Economy.EconomyLeg, (LansaNix.Server.Economy.EconomyLeg Leg, int Index)>((System.Collections.Generic.IEnumerable<LansaNix.Server.Economy.EconomyLeg>) legs, (System.Func<LansaNix.Server.Economy.EconomyLeg, int, (LansaNix.Server.Economy.EconomyLeg Leg, int Index)>) ((leg, index) => (leg, index))), (System.Func<(LansaNix.Server.Economy.EconomyLeg Leg, int Index), bool>) (x => x.Leg.Asset.Kind == LansaNix.Server.Economy.EconomyAssetKind.Item)), (System.Func<(LansaNix.Server.Economy.EconomyLeg Leg, int Index), (LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation)>) (x => (x.Leg.Asset, x.Leg.Location))))
    {
      string firstBefore = System.Collections.Generic.CollectionExtensions.GetValueOrDefault<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding>((System.Collections.Generic.IReadOnlyDictionary<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding>) before, grouping.Key)?.Fingerprint;
      string lastAfter = System.Collections.Generic.CollectionExtensions.GetValueOrDefault<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding>((System.Collections.Generic.IReadOnlyDictionary<(LansaNix.Server.Economy.EconomyAsset, LansaNix.Server.Economy.EconomyLocation), LansaNix.Server.Economy.EconomyHolding>) after, grouping.Key)?.Fingerprint;
      string chained = firstBefore ?? lastAfter;
      int[] legIndexes = System.Linq.Enumerable.ToArray<int>((System.Collections.Generic.IEnumerable<int>) System.Linq.Enumerable.Order<int>(System.Linq.Enumerable.Select<(LansaNix.Server.Economy.EconomyLeg Leg, int Index), int>((System.Collections.Generic.IEnumerable<(LansaNix.Server.Economy.EconomyLeg Leg, int Index)>) grouping, (System.Func<(LansaNix.Server.Economy.EconomyLeg Leg, int Index), int>) (x => x.Index))));
      for (int index = 0; index < legIndexes.Length; ++index)
      {
        int legIndex = legIndexes[index];
        // Replaces the list entry with a copy that differs only in the two fingerprints, keeping
        // its position and leg number.
        legs[legIndex] = legs[legIndex] with
        {
          BeforeFingerprint = index == 0 ? firstBefore : chained,
          AfterFingerprint = index == legIndexes.Length - 1 ? lastAfter : chained
        };
      }
    }
    return legs;
  }

  /// <summary>
  /// Totals quantities per asset. Repeated assets are added together, so entries [A 3, A 4] give A
  /// 7. The checked addition throws OverflowException instead of wrapping, and an empty list gives
  /// an empty dictionary.
  /// </summary>
  internal static System.Collections.Generic.Dictionary<LansaNix.Server.Economy.EconomyAsset, long> SumQuantities(
    System.Collections.Generic.IReadOnlyList<LansaNix.Server.Economy.EconomyQuantity> quantities)
  {
    System.Collections.Generic.Dictionary<LansaNix.Server.Economy.EconomyAsset, long> dictionary = new System.Collections.Generic.Dictionary<LansaNix.Server.Economy.EconomyAsset, long>();
    foreach (LansaNix.Server.Economy.EconomyQuantity quantity in (System.Collections.Generic.IEnumerable<LansaNix.Server.Economy.EconomyQuantity>) quantities)
      dictionary[quantity.Asset] = checked (System.Collections.Generic.CollectionExtensions.GetValueOrDefault<LansaNix.Server.Economy.EconomyAsset, long>((System.Collections.Generic.IReadOnlyDictionary<LansaNix.Server.Economy.EconomyAsset, long>) dictionary, quantity.Asset) + quantity.Quantity);
    return dictionary;
  }

  /// <summary>
  /// Appends one leg numbered by the list's current count, so legs are numbered 0 to n-1 in the
  /// order they are added, which is what ValidateLegCount expects on replay. Fingerprints are kept
  /// only for Item assets and are nulled for every other kind. The leading 0 and the empty location
  /// are the same for every leg built here.
  /// </summary>
  void AddLeg(
    LansaNix.Server.Economy.EconomyLegKind kind,
    LansaNix.Server.Economy.EconomyReason reason,
    LansaNix.Server.Economy.EconomyAsset asset,
    LansaNix.Server.Economy.EconomyLocation location,
    long delta,
    int edgeNumber,
    string prior,
    string next,
    System.Collections.Generic.List<LansaNix.Server.Economy.EconomyLeg> legs)
  {
    string operationId = this.mutation.OperationId;
    int legNumber = legs.Count;
    string storedPrior = asset.Kind == LansaNix.Server.Economy.EconomyAssetKind.Item ? prior : (string) null;
    string storedNext = asset.Kind == LansaNix.Server.Economy.EconomyAssetKind.Item ? next : (string) null;
    string sourceKey = this.mutation.SourceKey;
    LansaNix.Server.Economy.EconomyLeg economyLeg = new LansaNix.Server.Economy.EconomyLeg(0L, operationId, legNumber, kind, reason, asset, location, delta, edgeNumber, new LansaNix.Server.Economy.EconomyLocation?(), storedPrior, storedNext, sourceKey);
    legs.Add(economyLeg);
  }

  /// <summary>
  /// A mutable cursor over one holding. Quantity starts at the holding's amount and shrinks as the
  /// matching passes consume it. Because it is a class, the LINQ filters in BuildLegs see those
  /// updates in place.
  /// </summary>
  sealed class Remaining
  {
    public Remaining(LansaNix.Server.Economy.EconomyHolding holding)
    {
      this.Holding = holding;
      this.Quantity = holding.Quantity;
    }

    internal LansaNix.Server.Economy.EconomyHolding Holding { get; }

    internal long Quantity { get; set; }
  }
}
