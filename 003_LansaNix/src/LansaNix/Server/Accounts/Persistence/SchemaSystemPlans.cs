using Microsoft.Data.Sqlite;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>
/// Same role-mutation override as RoleSchemaPlan.
/// </summary>
internal sealed class ItemSchemaPlan:DbPlan{internal override int Bytes=>128;internal override string Label=>"schema/item";internal override bool AllowsUnversionedRoleMutation=>true;
 internal override object Execute(SqliteConnection db,SqliteTransaction tx){using SqliteCommand c=db.CreateCommand();c.Transaction=tx;
  // The item guid uses AUTOINCREMENT. The sequence is seeded to 1000000 only when no 'item' row
  // exists, so on an empty table the first guid is 1000001. Unlike the role plan, nothing raises
  // an existing lower sequence.
  c.CommandText="CREATE TABLE IF NOT EXISTS item (\r\n    guid    INTEGER PRIMARY KEY AUTOINCREMENT,\r\n    role_id INTEGER NOT NULL,\r\n    entry   INTEGER NOT NULL,\r\n    stack   INTEGER NOT NULL,\r\n    pack    INTEGER NOT NULL,\r\n    sort    INTEGER NOT NULL,\r\n    grid    INTEGER NOT NULL DEFAULT 0\r\n);\r\nCREATE INDEX IF NOT EXISTS item_role ON item(role_id);\r\nINSERT OR IGNORE INTO sqlite_sequence (name, seq) SELECT 'item', 1000000 WHERE NOT EXISTS (SELECT 1 FROM sqlite_sequence WHERE name = 'item');";c.ExecuteNonQuery();
  // Column names come from the fixed array and are concatenated straight into the ALTER statement.
  // Both columns are nullable TEXT, so old rows read NULL.
  foreach(string n in new[]{"attrs","enchantments"}){using SqliteCommand pc=db.CreateCommand();pc.Transaction=tx;pc.CommandText="SELECT COUNT(*) FROM pragma_table_info('item') WHERE name = $name";pc.Parameters.AddWithValue("$name",n);if((long)pc.ExecuteScalar()!=0)continue;using SqliteCommand mc=db.CreateCommand();mc.Transaction=tx;mc.CommandText="ALTER TABLE item ADD COLUMN "+n+" TEXT";mc.ExecuteNonQuery();}
  // is_locked is added with default 0, so items that existed before the column read as unlocked.
  using(SqliteCommand h=db.CreateCommand()){h.Transaction=tx;h.CommandText="SELECT COUNT(*) FROM pragma_table_info('item') WHERE name = 'is_locked'";if((long)h.ExecuteScalar()==0){using SqliteCommand x=db.CreateCommand();x.Transaction=tx;x.CommandText="ALTER TABLE item ADD COLUMN is_locked INTEGER NOT NULL DEFAULT 0";x.ExecuteNonQuery();}}
  SchemaSql.AddColumn(db,tx,"item","str_attrs","TEXT");
  {using SqliteCommand eh=db.CreateCommand();eh.Transaction=tx;eh.CommandText="SELECT COUNT(*) FROM pragma_table_info('item') WHERE name = 'expire_time'";bool hadExpire=(long)eh.ExecuteScalar()!=0;
   // hadExpire was captured before any column changes. AddColumn returns true only on the run that
   // creates bind_type. Only then, and only if a legacy bind column exists, is bind copied into
   // every row. Later runs skip the copy.
   if(SchemaSql.AddColumn(db,tx,"item","bind_type","INTEGER NOT NULL DEFAULT 0")){using SqliteCommand ph=db.CreateCommand();ph.Transaction=tx;ph.CommandText="SELECT COUNT(*) FROM pragma_table_info('item') WHERE name = 'bind'";if((long)ph.ExecuteScalar()!=0){using SqliteCommand cp=db.CreateCommand();cp.Transaction=tx;cp.CommandText="UPDATE item SET bind_type = bind";cp.ExecuteNonQuery();}}
   // The non-short-circuit & still calls AddColumn first, so bind_expire is added whether or not
   // expire_time existed. On the creating run, a row with expire_time 500 gets bind_expire 500,
   // while rows with 0 keep the default 0.
   if(SchemaSql.AddColumn(db,tx,"item","bind_expire","INTEGER NOT NULL DEFAULT 0")&hadExpire){using SqliteCommand b=db.CreateCommand();b.Transaction=tx;b.CommandText="UPDATE item SET bind_expire = expire_time WHERE expire_time != 0";b.ExecuteNonQuery();}}
  return 1;}
}

/// <summary>
/// Plan for the friend tables. It does not override AllowsUnversionedRoleMutation.
/// </summary>
internal sealed class FriendSchemaPlan:DbPlan{internal override int Bytes=>128;internal override string Label=>"schema/friend";
 internal override object Execute(SqliteConnection db,SqliteTransaction tx){using SqliteCommand c=db.CreateCommand();c.Transaction=tx;
  // Primary keys allow one friend row per (owner, other), one pending application per (target,
  // applicant) and one blacklist entry per (owner, other).
  c.CommandText="CREATE TABLE IF NOT EXISTS friend (owner INTEGER NOT NULL, other INTEGER NOT NULL, since INTEGER NOT NULL, intimacy INTEGER NOT NULL DEFAULT 0, PRIMARY KEY (owner, other));\r\nCREATE TABLE IF NOT EXISTS friend_apply (target INTEGER NOT NULL, applicant INTEGER NOT NULL, time INTEGER NOT NULL, PRIMARY KEY (target, applicant));\r\nCREATE TABLE IF NOT EXISTS blacklist (owner INTEGER NOT NULL, other INTEGER NOT NULL, PRIMARY KEY (owner, other));";c.ExecuteNonQuery();
  EnsureExtra(db,tx);  // idempotent roster/metadata/group-chat tables
  // This step must follow EnsureExtra, because friend_chat_group is created there. It seeds a
  // 'state' revision of 0 for each chat group that does not have one yet.
  SchemaSql.Execute(db,tx,"INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)\r\n    SELECT 'friend_group',id,'state',0 FROM friend_chat_group");
  return 1;}
 // The evolving friends/private-chat tables as their own, self-contained step.  Split from the base so
 // an existing install whose friend schema predates this (e.g. `friend_metadata`)
 // reconciles the moment it restarts, without re-seeding — all statements are idempotent.
 private static void EnsureExtra(SqliteConnection db,SqliteTransaction tx){using SqliteCommand c=db.CreateCommand();c.Transaction=tx;
  // A membership row is unique per (group_id, role) and has a dnd flag that defaults to 0.
  // recent_team_peer keeps one last_seen value per (owner, other).
  c.CommandText="CREATE TABLE IF NOT EXISTS friend_metadata (role INTEGER PRIMARY KEY, data BLOB NOT NULL);\r\nCREATE TABLE IF NOT EXISTS friend_chat_group (id INTEGER PRIMARY KEY AUTOINCREMENT, owner INTEGER NOT NULL, name TEXT NOT NULL, created INTEGER NOT NULL);\r\nCREATE TABLE IF NOT EXISTS friend_chat_member (group_id INTEGER NOT NULL, role INTEGER NOT NULL, dnd INTEGER NOT NULL DEFAULT 0,\r\n  PRIMARY KEY (group_id, role), FOREIGN KEY (group_id) REFERENCES friend_chat_group(id));\r\nCREATE TABLE IF NOT EXISTS recent_team_peer (owner INTEGER NOT NULL, other INTEGER NOT NULL, last_seen INTEGER NOT NULL,\r\n  PRIMARY KEY(owner, other));";c.ExecuteNonQuery();}
}

/// <summary>
/// Plan for the auction tables. It does not override AllowsUnversionedRoleMutation.
/// </summary>
internal sealed class AuctionSchemaPlan:DbPlan{internal override int Bytes=>128;internal override string Label=>"schema/auction";
 internal override object Execute(SqliteConnection db,SqliteTransaction tx){using SqliteCommand c=db.CreateCommand();c.Transaction=tx;
  // source_key is unique in auction_item and is the key of auction_source. auction_prebuy is
  // indexed by role_id for per-role lookups.
  c.CommandText="CREATE TABLE IF NOT EXISTS auction_item (\r\n    id INTEGER PRIMARY KEY AUTOINCREMENT,\r\n    source_key TEXT NOT NULL UNIQUE,\r\n    state BLOB NOT NULL\r\n);\r\nCREATE TABLE IF NOT EXISTS auction_run (\r\n    id INTEGER PRIMARY KEY,\r\n    state BLOB NOT NULL\r\n);\r\nCREATE TABLE IF NOT EXISTS auction_bonus (\r\n    role_id INTEGER NOT NULL,\r\n    group_key TEXT NOT NULL,\r\n    amount INTEGER NOT NULL,\r\n    claimed INTEGER NOT NULL DEFAULT 0,\r\n    guild_id INTEGER NOT NULL DEFAULT 0,\r\n    PRIMARY KEY(role_id, group_key)\r\n);\r\nCREATE TABLE IF NOT EXISTS auction_source (\r\n    source_key TEXT PRIMARY KEY\r\n);\r\nCREATE TABLE IF NOT EXISTS auction_prebuy (\r\n    id INTEGER PRIMARY KEY AUTOINCREMENT,\r\n    role_id INTEGER NOT NULL,\r\n    auction_type INTEGER NOT NULL,\r\n    src_type INTEGER NOT NULL,\r\n    item_id INTEGER NOT NULL,\r\n    quantity INTEGER NOT NULL,\r\n    unit_price INTEGER NOT NULL,\r\n    currency INTEGER NOT NULL,\r\n    revision INTEGER NOT NULL DEFAULT 0,\r\n    processed INTEGER NOT NULL DEFAULT 0,\r\n    requested_id INTEGER NOT NULL DEFAULT 0,\r\n    paused INTEGER NOT NULL DEFAULT 0\r\n);\r\nCREATE INDEX IF NOT EXISTS auction_prebuy_role ON auction_prebuy(role_id);";c.ExecuteNonQuery();
  // A fresh database already gets requested_id and paused from the CREATE above, so these calls
  // return false there. They only add the columns to auction_prebuy tables created before those
  // columns existed.
  SchemaSql.AddColumn(db,tx,"auction_prebuy","requested_id","INTEGER NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"auction_prebuy","paused","INTEGER NOT NULL DEFAULT 0");
  // Runs after every auction table exists and before the revision seeding below.
  AuctionItemColumns.Migrate(db,tx);
  // Revisions are keyed by source_key for auction items and by integer id for runs and prebuys. OR
  // IGNORE leaves existing revisions unchanged.
  SchemaSql.Execute(db,tx,"INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)\r\n    SELECT 'auction_item',source_key,'state',0 FROM auction_item;\r\nINSERT OR IGNORE INTO owner_revision(kind,id,part,revision)\r\n    SELECT 'auction_run',id,'state',0 FROM auction_run;\r\nINSERT OR IGNORE INTO owner_revision(kind,id,part,revision)\r\n    SELECT 'auction_prebuy',id,'state',0 FROM auction_prebuy;");
  return 1;}
}

/// <summary>
/// Helpers shared by the schema plans. Every command is bound to the caller's transaction.
/// </summary>
internal static class SchemaSql{
 /// <summary>
 /// Microsoft.Data.Sqlite runs each statement in a multi-statement CommandText, which the
 /// semicolon-joined schema literals depend on.
 /// </summary>
 internal static void Execute(SqliteConnection db,SqliteTransaction tx,string sql){using SqliteCommand c=DbSql.Command(db,tx,sql);c.ExecuteNonQuery();}
 internal static bool AddColumn(SqliteConnection db,SqliteTransaction tx,string table,string name,string definition){using SqliteCommand c=DbSql.Command(db,tx,"SELECT COUNT(*) FROM pragma_table_info($table) WHERE name=$name");c.Parameters.AddWithValue("$table",table);c.Parameters.AddWithValue("$name",name);if((long)c.ExecuteScalar()!=0)return false;Execute(db,tx,$"ALTER TABLE {table} ADD COLUMN {name} {definition}");return true;}
}

internal static class DatabaseSchema{
 /// <summary>
 /// Each call builds new plan instances. TerritorySchemaPlan appears three times, differing only by
 /// RealmStateKind.
 /// </summary>
 internal static DbPlan[] Plans()=>new DbPlan[]{new RoleSchemaPlan(),new ItemSchemaPlan(),new FriendSchemaPlan(),new GuildSchemaPlan(),new GuildChallengeSchemaPlan(),new AdventureGroupSchemaPlan(),new AuctionSchemaPlan(),new DungeonObligationSchemaPlan(),new MarketSchemaPlan(),new SeasonStateSchemaPlan(),new MvpSchemaPlan(),new FestivalSchemaPlan(),new CampfireSchemaPlan(),new GuildHuntingSchemaPlan(),new CaravanSchemaPlan(),new AdventureSchemaPlan(),new PronteraDefenseSchemaPlan(),new TerritorySchemaPlan(RealmStateKind.TerritoryWars),new TerritorySchemaPlan(RealmStateKind.TerritoryEscort),new TerritorySchemaPlan(RealmStateKind.GuildLeague),new TimedBattleSchemaPlan(),new CasualBattleSchemaPlan(),new GiftCodeSchemaPlan(),new AccountBanSchemaPlan(),new PanelSchemaPlan(),new PanelSecuritySchemaPlan(),new AntiCheatSchemaPlan()};
}
