using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;
// One schema statement, kept apart from the queries that use it.
internal sealed class PronteraDefenseSchemaPlan: DbPlan
{
  internal override string Label => "prontera-defense/schema";

  internal override int Bytes => 128;

  internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
  {
    using var command = DbSql.Command(db, tx,
      "CREATE TABLE IF NOT EXISTS prontera_defense_world ("
      + "season_open INTEGER NOT NULL, map_id INTEGER NOT NULL, defense_point INTEGER NOT NULL, "
      + "PRIMARY KEY(season_open,map_id));"
      + "CREATE TABLE IF NOT EXISTS prontera_defense_station ("
      + "season_open INTEGER NOT NULL, guild_id INTEGER NOT NULL, map_id INTEGER NOT NULL, PRIMARY KEY(season_open,guild_id));"
      + "CREATE TABLE IF NOT EXISTS prontera_defense_guild_prep ("
      + "season_open INTEGER NOT NULL, guild_id INTEGER NOT NULL, exp INTEGER NOT NULL, "
      + "PRIMARY KEY(season_open,guild_id));");
    // One ExecuteNonQuery runs all three CREATE statements; with IF NOT EXISTS a second start
    // changes nothing.
    var result = command.ExecuteNonQuery();
    // A database that already holds rows seeds each entity's revision at once, in this same transaction;
    // on every later start the statements find nothing, or have nothing to conflict with.
    SchemaSql.Execute(db, tx,
      "INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)\r\n"
      + "    SELECT 'prontera_point',season_open || ':' || map_id,'state',0 FROM prontera_defense_world;\r\n"
      + "INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)\r\n"
      + "    SELECT 'prontera_station',season_open || ':' || guild_id,'state',0 FROM prontera_defense_station;");
    // The result is the count from the CREATE statements only; the revision seeding adds nothing
    // to it.
    return result;
  }
}

// The whole district in one view: each stronghold's point and each guild's station.
internal sealed record PronteraDefenseWorldRows((long MapId,long Points)[] Points,(long GuildId,long MapId)[] Stations);

internal sealed class PronteraDefenseWorldReadPlan(long open): DbReadPlan<PronteraDefenseWorldRows>
{
  internal override string Label => "prontera-defense/read-world";

  internal override int Bytes => 128;

  internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
  {
    // A stronghold still on its prefab has no row yet, so the caller falls back to the value it ships with:
    // seeding all strongholds the day a run opens would revise them all at once.
    var points = new List<(long MapId,long Points)>();
    // An unknown season gives an empty array of points rather than an error.
    using(var scan=DbSql.Command(db,tx,"SELECT map_id,defense_point FROM prontera_defense_world WHERE season_open=$open"))
    {
      scan.Parameters.AddWithValue("$open",open);
      using var rows=scan.ExecuteReader();
      while(rows.Read()) points.Add((rows.GetInt64(0),rows.GetInt64(1)));
    }

    // Which guild is stationed at which stronghold, in one read, so the caller splits it apart afterwards.
    var stations=new List<(long GuildId,long MapId)>();
    // Each guild appears at most once per season, since guild_id is part of the station key.
    using(var scan=DbSql.Command(db,tx,"SELECT guild_id,map_id FROM prontera_defense_station WHERE season_open=$open"))
    {
      scan.Parameters.AddWithValue("$open",open);
      using var rows=scan.ExecuteReader();
      while(rows.Read()) stations.Add((rows.GetInt64(0),rows.GetInt64(1)));
    }
    // Both lists come from the same transaction when one is passed, so points and stations
    // describe one moment.
    return new PronteraDefenseWorldRows(points.ToArray(),stations.ToArray());
  }
}

// Stations a guild at a stronghold, or takes it out of that stronghold; each station is one entity in the revision state.
internal sealed class PronteraDefenseStationPlan(long open,long guild,long map,bool enlist): DbPlan<int>
{
  internal override string Label => "prontera-defense/station";

  internal override IReadOnlyList<OwnerRevisionKey> EntityWrites
    => [RevisionStore.Entity("prontera_station",$"{open}:{guild}","state")];

  internal override int Bytes => 128;

  internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
  {
    // Enlisting a guild that already holds a station moves it, because the upsert overwrites
    // map_id instead of adding a second row.
    using var command=DbSql.Command(db,tx,
      enlist
        ? "INSERT INTO prontera_defense_station(season_open,guild_id,map_id) VALUES($open,$guild,$map) "
          +"ON CONFLICT(season_open,guild_id) DO UPDATE SET map_id=excluded.map_id"
        : "DELETE FROM prontera_defense_station WHERE season_open=$open AND guild_id=$guild AND map_id=$map");
    command.Parameters.AddWithValue("$open",open);
    command.Parameters.AddWithValue("$guild",guild);
    command.Parameters.AddWithValue("$map",map);
    return command.ExecuteNonQuery();
  }
}

// A stronghold's current point, stored absolute.
internal sealed class PronteraDefensePointPlan(long open,long map,long point): DbPlan
{
  internal override string Label => "prontera-defense/point";

  internal override IReadOnlyList<OwnerRevisionKey> EntityWrites
    => [RevisionStore.Entity("prontera_point",$"{open}:{map}","state")];

  internal override int Bytes => 128;

  internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
  {
    // The point is written absolute: the last write wins, so two writers racing on one stronghold
    // keep only one value, unlike the guild preparation.
    using var command=DbSql.Command(db,tx,
      "INSERT INTO prontera_defense_world(season_open,map_id,defense_point) VALUES($open,$map,$hp) "
      +"ON CONFLICT(season_open,map_id) DO UPDATE SET defense_point=excluded.defense_point");
    command.Parameters.AddWithValue("$open",open);
    command.Parameters.AddWithValue("$map",map);
    // The parameter is named $hp while the column is defense_point; the names must match the SQL
    // text above.
    command.Parameters.AddWithValue("$hp",point);
    return command.ExecuteNonQuery();
  }
}

// What a guild prepared this season; added to rather than stored absolute, so two preparations in passing
// never overwrite each other.
internal sealed class PronteraDefenseGuildPrepPlan(long open,long guild,long exp): DbPlan
{
  internal override string Label => "prontera-defense/guild-prep";

  /// <summary>
  /// Declared as a delta write, not an entity write, since the stored value grows by addition and
  /// does not replace.
  /// </summary>
  internal override IReadOnlyList<OwnerRevisionKey> EntityDeltaWrites
    => [RevisionStore.Entity("prontera_prep",$"{open}:{guild}","state")];

  internal override int Bytes => 128;

  internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
  {
    using var command=DbSql.Command(db,tx,
      "INSERT INTO prontera_defense_guild_prep(season_open,guild_id,exp) VALUES($open,$guild,$exp) "
      +"ON CONFLICT(season_open,guild_id) DO UPDATE SET exp=exp+excluded.exp");
    command.Parameters.AddWithValue("$open",open);
    command.Parameters.AddWithValue("$guild",guild);
    command.Parameters.AddWithValue("$exp",exp);
    return command.ExecuteNonQuery();
  }
}

// The preparation each guild has banked this season.
internal sealed class PronteraDefenseGuildPrepReadPlan(long open): DbReadPlan<(long GuildId, long Exp)[]>
{
  internal override string Label => "prontera-defense/read-guild-prep";

  internal override int Bytes => 128;

  internal override object Execute(SqliteConnection db, SqliteTransaction? tx)
  {
    var rows=new List<(long GuildId,long Exp)>();
    using var scan=DbSql.Command(db,tx,"SELECT guild_id,exp FROM prontera_defense_guild_prep WHERE season_open=$open");
    scan.Parameters.AddWithValue("$open",open);
    using var reader=scan.ExecuteReader();
    while(reader.Read()) rows.Add((reader.GetInt64(0),reader.GetInt64(1)));
    // Guilds with no preparation have no row and are absent, not zero.
    return rows.ToArray();
  }
}
