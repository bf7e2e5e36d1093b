/*
 * Builds a point-in-time picture of the economy from an SQLite database: what is held where, what
 * could not be read, decode costs per family, and role progression. Read is the full path. It
 * opens the file read-only inside one deferred transaction, checks the realm identity and the
 * schema, and hashes the table definitions. It then runs the State reader passes in a fixed order,
 * reads progress revisions last, and commits. The internal entry points reuse the same State
 * passes on a caller's connection and transaction, and none of them commits. Read records problems
 * as issues, while the escrow and event readers throw on any issue.
 */
using Microsoft.Data.Sqlite;
namespace LansaNix.Server.Economy;
public static partial class EconomySnapshotReader
{
  /// <summary>
  /// Stamped into every EconomyCut that Read returns, next to the catalog version.
  /// </summary>
  public const string CoverageVersion="e03-e05e-reader-1";
  /// <summary>
  /// Compared with FormatManifestHash in Read; a mismatch adds an UnknownSchema issue but the read
  /// still goes ahead.
  /// </summary>
  public const string ExpectedFormatManifestHash="A3ECEE99900F588A769DC553C1304940B58C85BF888C0D950462F6D4C3F95227";
  /// <summary>
  /// A realmId of "auto" accepts whatever realm is stored. For example, stored "r1" with "auto"
  /// raises no realm issue and the cut takes "r1"; stored "r1" with "r2" gives a Corruption issue
  /// and the cut still takes "r1". Pooling off plus query_only keeps the connection from writing.
  /// The deferred transaction lets every pass see the same data before Commit. The logical hash
  /// covers table names sorted by name with their CREATE text, a null sql counting as empty.
  /// Elapsed time spans opening through commit.
  /// </summary>
  public static EconomySnapshot Read(string databasePath,EconomyCatalog catalog,string realmId){ArgumentNullException.ThrowIfNull(catalog);if(string.IsNullOrWhiteSpace(realmId))throw new ArgumentException("Realm id is required.",nameof(realmId));if(!System.IO.File.Exists(databasePath))throw new System.IO.FileNotFoundException("Economy database does not exist.",databasePath);var total=System.Diagnostics.Stopwatch.StartNew();var builder=new SqliteConnectionStringBuilder{DataSource=databasePath,Mode=SqliteOpenMode.ReadOnly,Cache=SqliteCacheMode.Shared,Pooling=false};using var db=new SqliteConnection(builder.ToString());db.Open();using(var pragma=db.CreateCommand()){pragma.CommandText="PRAGMA query_only=ON";pragma.ExecuteNonQuery();}using var tx=db.BeginTransaction(deferred:true);var (storedRealm,seq)=(null as string,null as long?);if(EconomySchema.Has(db,tx,"economy_meta")){using var c=db.CreateCommand();c.Transaction=tx;c.CommandText="SELECT realm_id,next_sequence FROM economy_meta WHERE singleton=1";using var r=c.ExecuteReader();if(r.Read()){storedRealm=r.GetString(0);seq=r.GetInt64(1);}}var tables=new List<(string N,string? Sql)>();using(var c=db.CreateCommand()){c.Transaction=tx;c.CommandText="SELECT name,sql FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%' ORDER BY name";using var r=c.ExecuteReader();while(r.Read())tables.Add((r.GetString(0),r.IsDBNull(1)?"":r.GetString(1)));}var logical=Hash(string.Join("\n",tables.Select(x=>$"{x.N}:{x.Sql}")));var state=new State(db,tx,catalog,tables.Select(x=>x.N).ToHashSet(StringComparer.Ordinal));if(storedRealm is null&&state.Tables.Contains("economy_meta"))state.Issue(EconomyIssueKind.Corruption,"cut/economy_meta","Economy metadata singleton is missing.");if(storedRealm is not null&&realmId!="auto"&&realmId!=storedRealm)state.Issue(EconomyIssueKind.Corruption,"cut/realm","Expected realm ID differs from durable database identity.");if(storedRealm is null&&realmId=="auto")state.Issue(EconomyIssueKind.Coverage,"cut/realm","Legacy database has no durable realm identity.");if(FormatManifestHash!=ExpectedFormatManifestHash)state.Issue(EconomyIssueKind.UnknownSchema,"schema/persisted-formats","Persisted DTO/protobuf shape changed since its economic classification: "+FormatManifestHash);foreach(var t in RequiredTables.Where(x=>!state.Tables.Contains(x)))state.Issue(EconomyIssueKind.Coverage,$"schema/{t}","Required persisted compartment table is missing.");state.CheckSchema();state.ReadRoles();var progress=ReadProgress(db,tx,state.Tables,state.Issues);state.ReadDungeonPending();state.ReadItems();state.ReadMarket(new SqliteService(db,tx));state.ReadAuctions();state.ReadGuilds();state.ReadTerritory();state.ReadObligations();var progressRevisions=ReadProgressRevisions(db,tx,state.Tables,state.Issues);tx.Commit();total.Stop();var cut=new EconomyCut(storedRealm??realmId,logical,catalog.Version,CoverageVersion,seq,DateTimeOffset.UtcNow);return new(cut,state.Holdings,state.Issues,UncoveredFamilies,[.. state.Metrics.Select(m=>new EconomyDecodeMetric(m.Key,m.Value.Rows,m.Value.Blobs,m.Value.Bytes))],total.Elapsed.TotalMilliseconds){Progress=progress,ProgressRevisions=progressRevisions};}
  /// <summary>
  /// Ids are text and are parsed with NumberStyles.None, so " 5", "+5" and "-5" are rejected. An id
  /// of zero or less, a negative revision or a repeated id adds one Corruption issue, and only the
  /// first row for an id is kept. For example, rows ("7",3) and ("7",4) give 7→3 plus one issue. A
  /// missing table is a Coverage issue; missing columns are an UnknownSchema issue.
  /// </summary>
  static IReadOnlyDictionary<long,long> ReadProgressRevisions(SqliteConnection db,SqliteTransaction tx,HashSet<string> tables,List<EconomyIssue> issues){var result=new Dictionary<long,long>();if(!tables.Contains("owner_revision")){issues.Add(new(EconomyIssueKind.Coverage,"progress/revision","Role progress revision table is missing."));return result;}if(!EconomySchema.Has(db,tx,"owner_revision","id","revision","kind","part")){issues.Add(new(EconomyIssueKind.UnknownSchema,"progress/revision","Role progress revision columns are missing."));return result;}using var c=db.CreateCommand();c.Transaction=tx;c.CommandText="SELECT id,revision FROM owner_revision WHERE kind='role' AND part='progress'";using var r=c.ExecuteReader();while(r.Read())if(!long.TryParse(r.GetString(0),System.Globalization.NumberStyles.None,System.Globalization.CultureInfo.InvariantCulture,out var id)||id<=0||r.GetInt64(1)<0||!result.TryAdd(id,r.GetInt64(1)))issues.Add(new(EconomyIssueKind.Corruption,"progress/revision","Invalid or duplicate role progress revision."));return result;}
  /// <summary>
  /// A missing role table returns an empty map with no issue here. Each invalid row (non-positive
  /// id or level, negative exp) or duplicate id adds a Corruption issue keyed by its id. The TryAdd
  /// sits last in the condition, so invalid rows never enter the map.
  /// </summary>
  static IReadOnlyDictionary<long,EconomyProgress> ReadProgress(SqliteConnection db,SqliteTransaction tx,HashSet<string> tables,List<EconomyIssue> issues){var result=new Dictionary<long,EconomyProgress>();if(!tables.Contains("role"))return result;if(!EconomySchema.Has(db,tx,"role","id","level","exp","job_level","job_exp")){issues.Add(new(EconomyIssueKind.UnknownSchema,"progress/schema","Role progression columns are missing."));return result;}using var c=db.CreateCommand();c.Transaction=tx;c.CommandText="SELECT id,level,exp,job_level,job_exp FROM role ORDER BY id";using var r=c.ExecuteReader();while(r.Read()){var id=r.GetInt64(0);var p=new EconomyProgress(r.GetInt32(1),r.GetInt64(2),r.GetInt32(3),r.GetInt64(4));if(id<=0||p.BaseLevel<=0||p.JobLevel<=0||p.BaseExp<0||p.JobExp<0||!result.TryAdd(id,p))issues.Add(new(EconomyIssueKind.Corruption,"progress/"+id,"Invalid or duplicate role progression."));}return result;}
  /// <summary>
  /// Runs the same holding passes as Read but skips realm, schema, format and progress checks. The
  /// table set needs no ordering because it is only used to test membership.
  /// </summary>
  internal static (IReadOnlyList<EconomyHolding> Holdings,IReadOnlyList<EconomyIssue> Issues) ReadTransaction(SqliteConnection db,SqliteTransaction tx,EconomyCatalog catalog){var tables=new HashSet<string>(StringComparer.Ordinal);using(var c=db.CreateCommand()){c.Transaction=tx;c.CommandText="SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%'";using var r=c.ExecuteReader();while(r.Read())tables.Add(r.GetString(0));}var s=new State(db,tx,catalog,tables);s.ReadRoles();s.ReadDungeonPending();s.ReadItems();s.ReadMarket(new SqliteService(db,tx));s.ReadAuctions();s.ReadGuilds();s.ReadTerritory();s.ReadObligations();return (s.Holdings,s.Issues);}
  /// <summary>
  /// The role and guild sets are handed to State as scopes, and only the role, item and guild
  /// passes run.
  /// </summary>
  internal static (IReadOnlyList<EconomyHolding> Holdings,IReadOnlyList<EconomyIssue> Issues) ReadParticipants(SqliteConnection db,SqliteTransaction tx,EconomyCatalog catalog,IReadOnlySet<long> roles,IReadOnlySet<long> guilds){var tables=new HashSet<string>(StringComparer.Ordinal);using(var c=db.CreateCommand()){c.Transaction=tx;c.CommandText="SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%'";using var r=c.ExecuteReader();while(r.Read())tables.Add(r.GetString(0));}var s=new State(db,tx,catalog,tables){RoleScope=roles,GuildScope=guilds};s.ReadRoles();s.ReadItems();s.ReadGuilds();return(s.Holdings,s.Issues);}
  /// <summary>
  /// Convert.ToHexString gives uppercase hex, which matches the form of ExpectedFormatManifestHash.
  /// </summary>
  static string Hash(string value)=>Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(value)));
  /// <summary>
  /// Any issue at all aborts with the first one in the message. ToDictionary throws if two holdings
  /// share an (Asset, Location) key.
  /// </summary>
  internal static EscrowObservedHoldings ReadEscrowScope(SqliteConnection db,SqliteTransaction tx,EscrowScope scope,EconomyCatalog catalog){var s=new State(db,tx,catalog,new HashSet<string>());s.ReadEscrowScope(scope);if(s.Issues.Count!=0)throw new InvalidDataException("E03 writer scope contains undecodable holdings: "+s.Issues[0]);return new(s.Holdings.ToDictionary(h=>(h.Asset,h.Location)),s.InventoryBinds);}
  /// <summary>
  /// Unlike ReadEscrowScope, the exception message lists every issue as "Key: Detail", joined by
  /// semicolons.
  /// </summary>
  internal static Dictionary<(EconomyAsset Asset,EconomyLocation Location),EconomyHolding> ReadEventHoldings(SqliteConnection db,SqliteTransaction tx,EconomyCatalog catalog,IReadOnlyList<Accounts.Persistence.RoleRevisionKey> roleParts,IReadOnlyList<Accounts.Persistence.OwnerRevisionKey> entities){var s=new State(db,tx,catalog,new HashSet<string>());s.ReadEventParticipants(roleParts,entities);if(s.Issues.Count!=0)throw new InvalidDataException("Event holdings cannot be accounted: "+string.Join("; ",s.Issues.Select(issue=>issue.Key+": "+issue.Detail)));return s.Holdings.ToDictionary(h=>(h.Asset,h.Location));}
  /// <summary>
  /// A JsonException raised under the UnmappedJson options yields false instead of propagating, and
  /// so does a result that deserializes to null.
  /// </summary>
  static bool OnlyUnmappedMembers(System.Text.Json.JsonElement root,Type type){try{return System.Text.Json.JsonSerializer.Deserialize(root,type,UnmappedJson)is not null;}catch(System.Text.Json.JsonException){return false;}}
  /// <summary>
  /// Read compares this value against ExpectedFormatManifestHash.
  /// </summary>
  public static string FormatManifestHash=>State.FormatManifestHash;
}
