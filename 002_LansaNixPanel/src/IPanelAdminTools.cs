namespace LansaNix.Panel;

/// Server tools for staff: item lookup for gifting, mail, gift codes, GM
/// commands, news maintenance and timed broadcasts. Methods that change
/// something carry the acting admin account.
public interface IPanelAdminTools
{
	/// <summary>
	/// Limit caps how many choices come back.
	/// </summary>
	IReadOnlyList<PanelItemChoice> FindItems(string query, int limit);

	Task<PanelMailRecipients> MailRecipientsAsync(PanelMailTarget target);

	Task<PanelMailResult> SendMailAsync(string admin, PanelMailTarget target, PanelMail letter);

	Task<IReadOnlyList<PanelGiftCode>> GiftCodesAsync();

	/// <summary>
	/// Returns the codes as created, which may differ from the ones asked for.
	/// </summary>
	Task<IReadOnlyList<string>> CreateGiftCodesAsync(string admin, IReadOnlyList<string> codes, PanelGiftCodeRules rules);

	/// <summary>
	/// False when the change did not take, such as for a code that is not known.
	/// </summary>
	Task<bool> SetGiftCodeDisabledAsync(string admin, string code, bool disabled);

	Task<PanelGmResult> RunGmAsync(string admin, string character, string line);

	/// Previous GM commands, a page at a time.
	Task<PanelAuditPage> GmHistoryAsync(string admin, int page, int pageSize);

	Task<IReadOnlyList<PanelNewsItem>> AllNewsAsync();

	/// Adds a post, or edits one when the draft names an existing row.
	Task<long> SaveNewsAsync(string admin, PanelNewsDraft draft);

	Task<bool> DeleteNewsAsync(string admin, long id);

	/// Sends the text in-game now, and again every interval for the number of
	/// repeats (0 for none). Returns the places it was sent to.
	Task<int> BroadcastAsync(string admin, string text, int everyMinutes, int repeats);

	IReadOnlyList<PanelBroadcast> Broadcasts();

	/// <summary>
	/// False when no broadcast with this id could be cancelled.
	/// </summary>
	Task<bool> CancelBroadcastAsync(string admin, long id);

}
