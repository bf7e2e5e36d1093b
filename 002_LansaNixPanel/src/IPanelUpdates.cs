namespace LansaNix.Panel;

/// Checks for a new release and stages it for applying after a restart. Install
/// only prepares the binaries and returns the plan: switching them, restarting
/// the server, and reporting back are left to the caller, so the steps can be
/// confirmed one by one.
public interface IPanelUpdates
{
	Task<PanelUpdateState> StateAsync();

	Task<PanelUpdateState> CheckAsync(string admin);

	/// <summary>
	/// Tag names the release to fetch.
	/// </summary>
	Task<PanelActionResult> DownloadAsync(string admin, string tag);

	Task<PanelActionResult> CancelDownloadAsync(string admin);

	Task<PanelActionResult> DiscardAsync(string admin);

	/// <summary>
	/// The plan passes back in so each confirmed step uses the same binaries that were staged.
	/// </summary>
	Task<PanelActionResult> InstallAsync(string admin, PanelUpdatePlan plan);

	/// <summary>
	/// Takes the same plan so the switch can be undone against the binaries it replaced.
	/// </summary>
	Task<PanelActionResult> RollbackAsync(string admin, PanelUpdatePlan plan);
}
