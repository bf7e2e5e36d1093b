using Microsoft.Data.Sqlite;

using System.Linq;

namespace LansaNix.Server.Accounts.Persistence;

/// <summary>
/// Plan that owns the role table. AllowsUnversionedRoleMutation returns true here, as it does in
/// ItemSchemaPlan, while the friend and auction plans do not override it.
/// </summary>
internal sealed class RoleSchemaPlan:DbPlan{internal override int Bytes=>128;internal override string Label=>"schema/role";internal override bool AllowsUnversionedRoleMutation=>true;
 /// <summary>
 /// Every command is bound to tx, so the whole upgrade commits or rolls back with the caller's
 /// transaction. The boxed 1 is the only result.
 /// </summary>
 internal override object Execute(SqliteConnection db,SqliteTransaction tx){
  // The name column is UNIQUE with NOCASE collation, so "Abc" and "abc" conflict. role_account
  // indexes role lookups by account. server_state is a plain key/value table. The literal holds
  // several statements, and SchemaSql.Execute runs all of them.
  SchemaSql.Execute(db,tx,"CREATE TABLE IF NOT EXISTS role (\r\n    id              INTEGER PRIMARY KEY AUTOINCREMENT,\r\n    account         TEXT NOT NULL,\r\n    area            INTEGER NOT NULL,\r\n    name            TEXT NOT NULL UNIQUE COLLATE NOCASE,\r\n    sex             INTEGER NOT NULL,\r\n    career          INTEGER NOT NULL,\r\n    level           INTEGER NOT NULL,\r\n    hair            INTEGER NOT NULL,\r\n    create_time     INTEGER NOT NULL,\r\n    last_login_time INTEGER NOT NULL\r\n);\r\nCREATE INDEX IF NOT EXISTS role_account ON role(account);\r\nCREATE TABLE IF NOT EXISTS server_state (key TEXT PRIMARY KEY, value TEXT NOT NULL);");
  // SQLite only allows ALTER TABLE ADD COLUMN with NOT NULL when a non-null default is given. That
  // is why every NOT NULL column here carries a DEFAULT, and existing rows take that default. For
  // example, an old row reads scene_entry 10111 and pos_x 156 after this step.
  SchemaSql.AddColumn(db,tx,"role","scene_entry","INTEGER NOT NULL DEFAULT 10111");
  SchemaSql.AddColumn(db,tx,"role","pos_x","REAL NOT NULL DEFAULT 156");
  SchemaSql.AddColumn(db,tx,"role","pos_y","REAL NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"role","pos_z","REAL NOT NULL DEFAULT 192");
  SchemaSql.AddColumn(db,tx,"role","face","REAL NOT NULL DEFAULT 0");
  // BLOB columns are nullable and have no default, so rows that predate the column read NULL.
  SchemaSql.AddColumn(db,tx,"role","settings","BLOB");
  SchemaSql.AddColumn(db,tx,"role","job_level","INTEGER NOT NULL DEFAULT 1");
  SchemaSql.AddColumn(db,tx,"role","exp","INTEGER NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"role","job_exp","INTEGER NOT NULL DEFAULT 0");
  // Existing rows receive the literal text '1,1,1,1,1,1' as their stats value.
  SchemaSql.AddColumn(db,tx,"role","stats","TEXT NOT NULL DEFAULT '1,1,1,1,1,1'");
  SchemaSql.AddColumn(db,tx,"role","bonus_points","INTEGER NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"role","currency","TEXT NOT NULL DEFAULT ''");
  SchemaSql.AddColumn(db,tx,"role","starter_kit","INTEGER NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"role","skills","TEXT NOT NULL DEFAULT ''");
  SchemaSql.AddColumn(db,tx,"role","skill_bar","TEXT NOT NULL DEFAULT ''");
  SchemaSql.AddColumn(db,tx,"role","paragon_level","INTEGER NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"role","paragon_exp","INTEGER NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"role","skill_plans","BLOB");
  SchemaSql.AddColumn(db,tx,"role","job_level","INTEGER NOT NULL DEFAULT 1");
  SchemaSql.AddColumn(db,tx,"role","exp","INTEGER NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"role","job_exp","INTEGER NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"role","stats","TEXT NOT NULL DEFAULT '1,1,1,1,1,1'");
  SchemaSql.AddColumn(db,tx,"role","bonus_points","INTEGER NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"role","currency","TEXT NOT NULL DEFAULT ''");
  SchemaSql.AddColumn(db,tx,"role","starter_kit","INTEGER NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"role","skills","TEXT NOT NULL DEFAULT ''");
  SchemaSql.AddColumn(db,tx,"role","skill_bar","TEXT NOT NULL DEFAULT ''");
  SchemaSql.AddColumn(db,tx,"role","paragon_level","INTEGER NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"role","paragon_exp","INTEGER NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"role","tasks","BLOB");
  SchemaSql.AddColumn(db,tx,"role","task_runtime","BLOB");
  SchemaSql.AddColumn(db,tx,"role","task_followup","BLOB");
  SchemaSql.AddColumn(db,tx,"role","guides","BLOB");
  SchemaSql.AddColumn(db,tx,"role","emoji_play","BLOB");
  SchemaSql.AddColumn(db,tx,"role","achievements","BLOB");
  SchemaSql.AddColumn(db,tx,"role","achievement_runtime","BLOB");
  SchemaSql.AddColumn(db,tx,"role","adventure_group","BLOB");
  SchemaSql.AddColumn(db,tx,"role","library","BLOB");
  SchemaSql.AddColumn(db,tx,"role","card_plans","BLOB");
  SchemaSql.AddColumn(db,tx,"role","shop","BLOB");
  SchemaSql.AddColumn(db,tx,"role","trade_info","BLOB");
  SchemaSql.AddColumn(db,tx,"role","stalls_info","BLOB");
  SchemaSql.AddColumn(db,tx,"role","mailbox","BLOB");
  SchemaSql.AddColumn(db,tx,"role","auction","BLOB");
  SchemaSql.AddColumn(db,tx,"role","guild_info","BLOB");
  SchemaSql.AddColumn(db,tx,"role","guild_challenge","BLOB");
  SchemaSql.AddColumn(db,tx,"role","pet_books","BLOB");
  SchemaSql.AddColumn(db,tx,"role","daily","BLOB");
  SchemaSql.AddColumn(db,tx,"role","new_activities","BLOB");
  SchemaSql.AddColumn(db,tx,"role","activity_runtime","BLOB");
  SchemaSql.AddColumn(db,tx,"role","timed_activity","BLOB");
  SchemaSql.AddColumn(db,tx,"role","timed_battle","BLOB");
  SchemaSql.AddColumn(db,tx,"role","training","BLOB");
  SchemaSql.AddColumn(db,tx,"role","lottery","BLOB");
  SchemaSql.AddColumn(db,tx,"role","tower","BLOB");
  SchemaSql.AddColumn(db,tx,"role","wild_afk","BLOB");
  SchemaSql.AddColumn(db,tx,"role","dungeons","BLOB");
  SchemaSql.AddColumn(db,tx,"role","territory_wars","BLOB");
  SchemaSql.AddColumn(db,tx,"role","territory_escort","BLOB");
  SchemaSql.AddColumn(db,tx,"role","lifejob","BLOB");
  SchemaSql.AddColumn(db,tx,"role","life_restrict","BLOB");
  SchemaSql.AddColumn(db,tx,"role","life_runtime","BLOB");
  // This table is keyed only by floor, so it holds at most one record per floor, independent of
  // any role. It is created between role column additions.
  SchemaSql.Execute(db,tx,"CREATE TABLE IF NOT EXISTS tower_first_pass (floor INTEGER PRIMARY KEY, record BLOB NOT NULL)");
  SchemaSql.AddColumn(db,tx,"role","season_talent","BLOB");
  SchemaSql.AddColumn(db,tx,"role","season_page","BLOB");
  SchemaSql.AddColumn(db,tx,"role","season_page_meta","BLOB");
  SchemaSql.AddColumn(db,tx,"role","season_refine","BLOB");
  SchemaSql.AddColumn(db,tx,"role","equip_levels","BLOB");
  SchemaSql.AddColumn(db,tx,"role","equip_plans","BLOB");
  SchemaSql.AddColumn(db,tx,"role","auto_decompose","BLOB");
  SchemaSql.AddColumn(db,tx,"role","bag_state","BLOB");
  SchemaSql.AddColumn(db,tx,"role","stat_plans","BLOB");
  SchemaSql.AddColumn(db,tx,"role","world_state","BLOB");
  SchemaSql.AddColumn(db,tx,"role","emblems","BLOB");
  SchemaSql.AddColumn(db,tx,"role","pets","BLOB");
  SchemaSql.AddColumn(db,tx,"role","mounts","BLOB");
  SchemaSql.AddColumn(db,tx,"role","wardrobe","BLOB");
  SchemaSql.AddColumn(db,tx,"role","totems","BLOB");
  SchemaSql.AddColumn(db,tx,"role","totem_refine_epoch","BLOB");
  SchemaSql.AddColumn(db,tx,"role","genre","BLOB");
  SchemaSql.AddColumn(db,tx,"role","career_special","BLOB");
  SchemaSql.AddColumn(db,tx,"role","heroic_spirit","BLOB");
  SchemaSql.AddColumn(db,tx,"role","paragon","BLOB");
  SchemaSql.AddColumn(db,tx,"role","title","BLOB");
  SchemaSql.AddColumn(db,tx,"role","area_concur","BLOB");
  SchemaSql.AddColumn(db,tx,"role","growth_class","BLOB");
  SchemaSql.AddColumn(db,tx,"role","first_heart","BLOB");
  SchemaSql.AddColumn(db,tx,"role","personal","BLOB");
  SchemaSql.AddColumn(db,tx,"role","personal_upvote","BLOB");
  SchemaSql.AddColumn(db,tx,"role","popularity","BLOB");
  SchemaSql.AddColumn(db,tx,"role","social_outfit","BLOB");
  SchemaSql.AddColumn(db,tx,"role","emoji_info","BLOB");
  SchemaSql.AddColumn(db,tx,"role","gifts","BLOB");
  SchemaSql.AddColumn(db,tx,"role","barroom","BLOB");
  // deleted_time defaults to 0, which the lifecycle seeding below treats as not deleted. It must
  // be added before that seeding runs.
  SchemaSql.AddColumn(db,tx,"role","deleted_time","INTEGER NOT NULL DEFAULT 0");
  SchemaSql.AddColumn(db,tx,"role","gm_state","BLOB");
  SchemaSql.AddColumn(db,tx,"role","job_exp_catchup","BLOB");
  SchemaSql.AddColumn(db,tx,"role","offline_buffs","BLOB");
  // role_lifecycle enforces epoch > 0 and deleted in (0,1), and owner_revision enforces revision
  // >= 0 with one row per (kind,id,part). INSERT OR IGNORE gives each role without a lifecycle row
  // epoch 1, and deleted is 0 when deleted_time is 0 and 1 otherwise. Roles that already have a
  // row keep their epoch on reruns.
  SchemaSql.Execute(db,tx,"CREATE TABLE IF NOT EXISTS role_lifecycle (\r\n    role_id INTEGER PRIMARY KEY,\r\n    epoch INTEGER NOT NULL CHECK(epoch > 0),\r\n    deleted INTEGER NOT NULL CHECK(deleted IN (0,1))\r\n);\r\nCREATE TABLE IF NOT EXISTS owner_revision (\r\n    kind TEXT NOT NULL,\r\n    id TEXT NOT NULL,\r\n    part TEXT NOT NULL,\r\n    revision INTEGER NOT NULL CHECK(revision >= 0),\r\n    PRIMARY KEY(kind,id,part)\r\n);\r\nINSERT OR IGNORE INTO role_lifecycle(role_id,epoch,deleted)\r\n    SELECT id,1,CASE WHEN deleted_time=0 THEN 0 ELSE 1 END FROM role;");
  // For each part name in RoleColumns.Blobs followed by RevisionStore.AdditionalParts, this seeds
  // revision 0 for every role. With 3 roles and 40 parts that is up to 120 rows. OR IGNORE keeps
  // existing revisions, and a name appearing in both lists collapses onto one row through the
  // primary key. The integer role id is stored through the TEXT id column's affinity.
  foreach(string part in RoleColumns.Blobs.Concat(RevisionStore.AdditionalParts)){using SqliteCommand c=DbSql.Command(db,tx,"INSERT OR IGNORE INTO owner_revision(kind,id,part,revision)\r\nSELECT 'role',id,$part,0 FROM role");c.Parameters.AddWithValue("$part",part);c.ExecuteNonQuery();}
  // sqlite_sequence has no uniqueness constraint, so the NOT EXISTS guard is what stops a second
  // 'role' row from being inserted.
  SchemaSql.Execute(db,tx,"INSERT OR IGNORE INTO sqlite_sequence (name, seq) SELECT 'role', 1000000000 WHERE NOT EXISTS (SELECT 1 FROM sqlite_sequence WHERE name = 'role')");
  // AUTOINCREMENT hands out the larger of seq and the maximum rowid, plus one. Raising seq to
  // 1000000000 means the next new role gets an id of at least 1000000001. A sequence already above
  // that value is left untouched.
  SchemaSql.Execute(db,tx,"UPDATE sqlite_sequence SET seq = 1000000000 WHERE name = 'role' AND seq < 1000000000");
  // Economy tables are created last, in the same transaction, after the role schema is complete.
  new EconomySchemaPlan().Execute(db,tx);return 1;
 }
}
