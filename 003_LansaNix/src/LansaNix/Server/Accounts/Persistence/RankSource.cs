using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

// One live role with its tally blobs, still raw, so the rank walks the same blobs the UIs do.
internal sealed record RankSourceRole(long Id,string Name,int Career,int Level,
  byte[]? Tower,byte[]? Training,byte[]? Wardrobe,byte[]? TimedBattle,byte[]? Emblems,byte[]? Pets,byte[]? TerritoryWars);

// Everything a rank walk reads, at one moment:
// `Roles` are the live ones,
// `Items` the stored items by the role they are attributed to.
internal sealed record RankSource(IReadOnlyList<RankSourceRole> Roles,IReadOnlyDictionary<long,List<InvItem>> Items);

// Bounded higher than the other reads: the rank walks every live role and every item they hold.
internal sealed class RankSourceRead: DbReadPlan
{
  internal override string Label=>"rank/source";

  /// <summary>
  /// Set above the 128 of the other reads because this one scans every live role and all items.
  /// </summary>
  internal override int Bytes=>4096;

  internal override object Execute(SqliteConnection db,SqliteTransaction? tx)
  {
    var roles=new List<RankSourceRole>();
    using(var scan=DbSql.Command(db,tx,
      "SELECT id, name, career, level, tower, training, wardrobe, timed_battle, emblems, pets, territory_wars "
      +"FROM role WHERE deleted_time=0 ORDER BY id"))
    using(var reader=scan.ExecuteReader())
    while(reader.Read())
      roles.Add(new(
        reader.GetInt64(0),reader.GetString(1),reader.GetInt32(2),reader.GetInt32(3),
        Blob(reader,4),Blob(reader,5),Blob(reader,6),Blob(reader,7),Blob(reader,8),Blob(reader,9),Blob(reader,10)));
    // Items are read in the same transaction as the roles, so both come from one snapshot when tx
    // is given.
    return new RankSource(roles,ItemStore.ReadAttributedItems(db,tx));
  }

  /// <summary>
  /// A NULL column becomes null rather than an empty array, so a role without that tally can be
  /// told apart.
  /// </summary>
  static byte[]? Blob(SqliteDataReader r,int column)=>r.IsDBNull(column)?null:(byte[])r.GetValue(column);
}
