/*
 * Immutable positional record holding one deleted role's id, name, career, level, deletion time
 * and a NameFree flag.
 */
using CareerPlan = LansaNix.Server.Accounts.Persistence.DbReadPlan;
using CareerWrite = LansaNix.Server.Accounts.Persistence.DbPlan;

namespace LansaNix.Server.Accounts.Persistence;

internal sealed record DeletedRoleRow(long Id, string Name, int Career, int Level, long DeletedTime, bool NameFree);
