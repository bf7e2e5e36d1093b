/*
 * Declares the three outcomes of a panel role change and the string keys of two panel settings.
 */
namespace LansaNix.Server.Accounts.Persistence;

internal enum PanelRoleResult
{
    Done,
    Missing,
    NameTaken
}

internal static class PanelSettingKeys
{
    internal const string HideStaffRankings = "hide-staff-rankings";
    internal const string Maintenance = "maintenance";
}
