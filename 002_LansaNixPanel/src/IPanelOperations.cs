/*
 * Declares the panel's staff operations: staff roles, the server sign-in log, two-factor setup and
 * checks, player reports, character actions, server schedules, maintenance and backups. Most calls
 * that change something take the acting staff account as admin. RoleOf gives the role in force
 * now, while ListedRoleOf also counts an assignment still waiting for confirmation.
 */
using System.Net;

namespace LansaNix.Panel;

/// Staff roles, server actions, schedules, and the server sign-in log.
public interface IPanelOperations
{
	PanelRole RoleOf(string account);

	/// What the role would be once a pending assignment is confirmed.
	PanelRole ListedRoleOf(string account);

	Task<IReadOnlyList<PanelStaff>> StaffAsync();

	/// <summary>
	/// The PanelRoleChange result separates an unknown account, a role set by configuration, and a
	/// request that matches the current role from a real change.
	/// </summary>
	Task<PanelRoleChange> SetRoleAsync(string admin, string account, PanelRole role);

	Task RecordLoginAsync(string account, string source, IPAddress address);

	Task<IReadOnlyList<PanelLogin>> LoginsAsync(string account, int limit);

	Task<PanelTwoFactor> TwoFactorAsync(string account);

	Task<byte[]> BeginTwoFactorAsync(string account);

	Task<IReadOnlyList<string>> EnableTwoFactorAsync(string account, string code);

	Task<bool> CheckTwoFactorAsync(string account, string code);

	Task<bool> DisableTwoFactorAsync(string account, string admin);

	Task<IReadOnlyList<string>> NewRecoveryCodesAsync(string account);

	Task RecordPanelLogoutAsync(string admin, string account, int ended);

	Task<PanelReportPage> ReportsAsync(string status, int page, int pageSize);

	Task<PanelReport> ReportAsync(long id);

	Task<bool> UpdateReportAsync(string admin, long id, PanelReportUpdate update);

	Task<PanelActionResult> CharacterActionAsync(string admin, long character, PanelCharacterAction action);

	Task<IReadOnlyList<PanelDeletedCharacter>> DeletedCharactersAsync(string account);

	Task<PanelServerState> ServerStateAsync();

	Task<PanelActionResult> ScheduleAsync(string admin, PanelSchedule schedule);

	Task<bool> CancelScheduleAsync(string admin);

	Task SetHideStaffRankingsAsync(string admin, bool enabled);

	Task SetMaintenanceAsync(string admin, bool enabled, string note);

	Task<string> BackupNowAsync(string admin);

	Task<string> BackupFileAsync(string admin, string name);
}

/// A staff role in the panel.
public enum PanelRole
{
	/// <summary>
	/// None comes first with value 0, so default(PanelRole) is None.
	/// </summary>
	None,
	Moderator,
	Gm,
	Admin
}

/// How assigning a staff role turned out.
public enum PanelRoleChange
{
	Changed,
	NoSuchAccount,
	Configured,
	Unchanged
}
