/*
 * Pays out leaderboard rank rewards by mail, once per settlement period for each board. The game
 * tick works out, from each rewarding board's daily or weekly prize times, the latest settlement
 * hour already passed. It compares that with the period last recorded for the board in a JSON map
 * stored under a server-state key. Boards with a new period are settled on the runtime loop:
 * standings are fetched, each place is matched to a reward band, and the reward is mailed per
 * role. The map is updated and written back only after a board settles, so a failed board is
 * retried on a later tick.
 */
using Microsoft.Extensions.Logging;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Micro;
using System.Globalization;
using System.Text.Json;

namespace LansaNix.Server.Game;

public sealed partial class RankRewardService(
	GameData data,
	RankService ranks,
	MailService mail,
	AwardService awards,
	RoleStore roles,
	AccountStore accounts,
	SeasonService seasons,
	GameLoop loop,
	TimeProvider clock,
	ILogger<RankRewardService> log) : IGameTicker
{
	private GameData _data = data;
	private MailService _mail = mail;
	private AwardService _awards = awards;
	private RoleStore _roles = roles;
	private AccountStore _accounts = accounts;
	private SeasonService _seasons = seasons;
	private GameLoop _loop = loop;
	private TimeProvider _clock = clock;
	private ILogger<RankRewardService> _log = log;
	private const long Daily = 1;
	private const long Weekly = 2;
	private const string StateKey = "rank_rewards";
	private Dictionary<long, string>? _settled;
	private bool _running;
	private TimeSpan _lastTick = TimeSpan.MinValue;
	internal Func<int, int, Task<IReadOnlyList<(long UserId, long Score)>>> Standings { get; set; }
		= ranks.RoleTopAsync;
	public void Tick(GameTime time)
	{
		// Only one run happens at a time, and ticks are spaced at least five seconds apart; the
		// first tick always passes because _lastTick starts at MinValue.
		if (_running || _lastTick != TimeSpan.MinValue && time.Now - _lastTick < TimeSpan.FromSeconds(5)) return;
		_lastTick = time.Now;
		var settled = _settled ??= Load();
		var due = Due().Where(d => settled.GetValueOrDefault(d.Board.Id) != d.Period).ToList();
		if (due.Count == 0) return;
		_running = true;
		_loop.PostRuntime(async () =>
		{
			try
			{
				foreach (var (board, period) in due)
				{
					// A board with no recorded period only has its current period stored, with no
					// payout. A failed settlement keeps the old period, so the board is retried on
					// a later tick.
					if (settled.ContainsKey(board.Id) && !await SettleAsync(board, period)) continue;
					settled[board.Id] = period;
					using var scope = _loop.Owners is { } owners
						? await owners.EnterAsync("rank reward state",
							ReservationKey.Entity("server_state", StateKey, "state"))
						: null;
					await _accounts.WriteLegacyAsync(new SeasonStateWritePlan(StateKey, JsonSerializer.Serialize(settled)));
				}
			}
			finally
			{
				_running = false;
			}
		}, nameof(Tick));
	}
	private Dictionary<long, string> Load()
	{
		var json = _accounts.ReadSync<string?>(new SeasonStateReadPlan(StateKey));
		return string.IsNullOrEmpty(json)
			? []
			: JsonSerializer.Deserialize<Dictionary<long, string>>(json) ?? [];
	}
	internal IEnumerable<(LeaderBoardsConfig Board, string Period)> Due()
	{
		var local = TimeZoneInfo.ConvertTime(_clock.GetUtcNow(), _clock.LocalTimeZone).DateTime;
		foreach (var board in LeaderBoardsConfig.All(_data)
			.Where(b => b.RankRewards.Length != 0 && b.MailId > 0))
		{
			if (LastSettlement(board.PrizesTime, local) is { } period)
				yield return (board, period.ToString("yyyyMMddHH", CultureInfo.InvariantCulture));
		}
	}
	internal static DateTime? LastSettlement(long[][] times, DateTime local)
	{
		DateTime? best = null;
		foreach (var entry in times)
		{
			// Entries are [1, hour] for daily or [2, weekday 1–7, hour] for weekly, and malformed
			// entries are ignored. The latest candidate wins: at Wednesday 10:00, a daily hour of
			// 12 gives Tuesday 12:00.
			var at = entry is { Length: >= 2 } && entry[0] == Daily && entry[1] is >= 0 and < 24
				? Back(local.Date.AddHours(entry[1]), local, 1)
				: entry is { Length: >= 3 } && entry[0] == Weekly && entry[1] is >= 1 and <= 7
					&& entry[2] is >= 0 and < 24
					? Weekday(local, (int)entry[1], (int)entry[2])
					: null as DateTime?;
			if (at is { } value && (best is null || value > best)) best = value;
		}
		return best;
	}
	private static DateTime Weekday(DateTime local, int weekday, int hour)
	{
		// weekday % 7 maps 7 to Sunday. For Wednesday (3) and weekday 1, back = (3-1+7)%7 = 2,
		// which gives Monday; if that hour is still ahead, Back steps a week earlier.
		var back = ((int)local.DayOfWeek - weekday % 7 + 7) % 7;
		return Back(local.Date.AddDays(-back).AddHours(hour), local, 7);
	}
	private static DateTime Back(DateTime at, DateTime local, int days)
	{
		return at > local ? at.AddDays(-days) : at;
	}
	internal async Task<bool> SettleAsync(LeaderBoardsConfig board, string period)
	{
		var bands = board.RankRewards
			.Select(id => LeaderBoardsGiftConfig.Get(_data, id))
			.OfType<LeaderBoardsGiftConfig>()
			.Where(b => b is { ParaNum.Length: >= 2, Reward: > 0 }).ToList();
		// Standings are fetched only as deep as the highest band's upper place, capped at 10000.
		var depth = bands.Count == 0 ? 0 : (int)Math.Min(bands.Max(b => b.ParaNum[1]), 10000);
		if (depth <= 0) return true;
		var standings = await Standings((int)board.Id, depth);
		for (var i = 0; i < standings.Count; i++)
		{
			var place = i + 1;
			var band = bands.FirstOrDefault(b => b.ParaNum[0] <= place && place <= b.ParaNum[1]);
			// Stops at the first failed mail and returns false, so the board's period stays
			// unrecorded.
			if (band.Reward > 0 && !await MailAsync(board, period, standings[i].UserId, place, band.Reward))
				return false;
		}
		return true;
	}
	private async Task<bool> MailAsync(LeaderBoardsConfig board, string period, long role, int place, long reward)
	{
		// Unknown roles and unresolvable awards count as handled and are not retried.
		if (_roles.Get(role) is null) return true;
		IReadOnlyList<AwardGrant> grants;
		try
		{
			grants = _awards.ResolveForProgress(_roles.LoadProgress(role), reward, _seasons.PlayBook).Grants;
		}
		catch (AwardResolutionException error)
		{
			LogAwardMissing(_log, error, board.Id, reward);
			return true;
		}
		try
		{
			// Grants with the same entry and bind type are merged into one attachment with their
			// counts summed.
			var attachments = grants.GroupBy(g => (g.Entry, g.BindType))
				.Select(g => new MailService.Attachment(g.Key.Entry, g.Sum(x => x.Count), g.Key.BindType)).ToArray();
			if (attachments.Length == 0) return true;
			using var scope = _loop.Owners is { } owners
				? await owners.EnterAsync("rank reward mail",
					ReservationKey.Role(role, "WholeRole"))
				: null;
			// The key is unique per board, period and role.
			await _mail.SendTemplateOnceAsync(role, (int)board.MailId, attachments,
				$"rank-reward:{board.Id}:{period}:{role}", _ => { }, scope?.Context, contentParams: [place]);
			return true;
		}
		catch (Exception error) when (error is not OperationCanceledException)
		{
			LogMailFailed(_log, error, board.Id, period, role);
			return false;
		}
	}
	[LoggerMessage(LogLevel.Warning, "Rank reward of board {Board}: award {Reward} does not resolve")]
	private static partial void LogAwardMissing(ILogger logger, Exception error, long board, long reward);
	[LoggerMessage(LogLevel.Error, "Rank reward of board {Board} ({Period}) to role {Role} failed")]
	private static partial void LogMailFailed(ILogger logger, Exception error, long board, string period, long role);
}
