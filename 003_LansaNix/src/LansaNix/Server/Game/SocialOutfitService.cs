/*
 * Keeps each role's social outfit state: the stored blob is loaded at login, expired timed unlocks
 * are pruned, and the client gets a merged view of catalogue defaults plus stored unlocks and
 * equips. Item use, equip and expiry each change a clone of the session's DBSocialOutfit, and the
 * clone is put into the session only when the role blob commits. One deadline per session is armed
 * for the earliest timed expiry. When it fires, the state is pruned and resynced, and that sync
 * arms the next deadline. Equip, refresh and expiry run under the character lock.
 */
using System.Text.Json;
using Google.Protobuf;
using LansaNix.Server.Data;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using Romsg;

namespace LansaNix.Server.Game;

// Per-role social outfits: catalogue defaults, unlocks granted by items (permanent or timed),
// and the equipped outfit per type. Timed unlocks are pruned when they expire.
public sealed class SocialOutfitService
{
	/// <summary>
	/// Sync is both the id of the full-view message and the key in Synced that shows a session has
	/// already been sent it. Equip and Refresh are the reply ids.
	/// </summary>
	public const uint
		Sync = 5044,
		Equip = 83480,
		Refresh = 83481;
	// Item action that unlocks social outfits.
	internal const int UnlockAction = 349;
	/// <summary>
	/// Head is the outfit type whose default depends on job, and NoviceJob is its fallback job.
	/// TimeLimit and Permanent are the status values of stored entries.
	/// </summary>
	private const int Head = 1, NoviceJob = 1000, TimeLimit = 2, Permanent = 3;
	public const int ErrAlreadyUnlocked = 7056, ErrSex = 174;
	private const string ExpiryKey = "social-outfit-expiry";

	private readonly GameData _data;
	private readonly RoleStore _roles;
	private readonly CharacterService _character;
	private readonly Deadlines _deadlines;
	private readonly TimeProvider _clock;
	public SocialOutfitService(GameData data, RoleStore roles, CharacterService character, Deadlines deadlines, TimeProvider clock)
	{
		(_data, _roles, _character, _deadlines, _clock) = (data, roles, character, deadlines, clock);
		// The head default depends on career, so a job change re-sends the view, but only to
		// sessions that have already had the first sync.
		character.JobChanged.Add(s => s.Synced.ContainsKey(Sync) ? SyncAsync(s) : Task.CompletedTask);
		character.RegisterItemAction(UnlockAction, UseUnlockItemAsync);
	}
	private long Now => _clock.GetUtcNow().ToUnixTimeSeconds();
	public async Task LoginAsync(GameSession s)
	{
		var raw = _roles.LoadSocialOutfit(s.Role.Id);
		// A missing or empty blob gives an empty state, so a new role sees only catalogue
		// defaults.
		s.SocialOutfit = raw is { Length: > 0 } ? DBSocialOutfit.Parser.ParseFrom(raw) : new DBSocialOutfit();
		// Pruning first means expired timed unlocks are removed and saved before the client sees
		// anything.
		await PruneAsync(s);
		await SyncAsync(s);
	}
	private Task SyncAsync(GameSession s)
	{
		// Re-arming on every sync keeps the deadline on the earliest timed expiry that is
		// currently held.
		ArmExpiry(s);
		// The career from progress takes precedence over the role's stored career.
		return CharacterService.SyncAsync(s, Sync, View(_data, s.Role.Sex, s.Progress?.Career ?? s.Role.Career, s.SocialOutfit, Now));
	}
	/// <summary>
	/// Returns a new object built from the catalogue and fills it with clones, so the stored state
	/// is never changed. Timed entries already past now are hidden even if they have not been
	/// pruned yet.
	/// </summary>
	internal static DBSocialOutfit View(GameData data, int sex, int career, DBSocialOutfit? stored, long now)
	{
		var v = Build(data, sex, career);
		foreach (var (type, c) in stored?.SocialOutfitContainer ?? [])
			foreach (var (id, o) in c.SocialOutfitInfos)
				if (o.Status != TimeLimit || o.ExpireTimestamp > now)
				{
					var vc = v.SocialOutfitContainer.GetValueOrDefault(type) ?? (v.SocialOutfitContainer[type] = new());
					// Stored entries are shown unless the catalogue already grants the outfit permanently.
					if (!(vc.SocialOutfitInfos.TryGetValue(id, out var ov) && ov.Status == Permanent)) vc.SocialOutfitInfos[id] = o.Clone();
				}
		// A stored equip is kept only if its outfit is in the merged container for that type;
		// otherwise the catalogue default equip remains.
		foreach (var (type, e) in stored?.SocialOutfitEquip ?? [])
			if (v.SocialOutfitContainer.GetValueOrDefault(type)?.SocialOutfitInfos.ContainsKey(e.CfgId) == true)
				v.SocialOutfitEquip[type] = new() { CfgId = e.CfgId };
		return v;
	}
	// Only the equipped cfg per outfit type.
	internal static SocialOutfitData Worn(GameData data, int sex, int career, DBSocialOutfit? stored, long now)
	{
		var d = new SocialOutfitData();
		foreach (var (type, e) in View(data, sex, career, stored, now).SocialOutfitEquip) d.SocialOutfit[type] = e.CfgId;
		return d;
	}
	private static DBSocialOutfit Build(GameData data, int sex, int career)
	{
		// An _iSex of 0 matches either sex.
		bool Sex(JsonElement r) => GameData.Int(r, "_iSex") is var s && (s == 0 || s == sex);
		var rows = data.Table("SocialOutfitConfig").Values.ToList();
		var v = new DBSocialOutfit();
		foreach (var head in rows.Where(r => GameData.Int(r, "_iIsDefaultWear") == 1 && Sex(r)).GroupBy(r => (int)GameData.Int(r, "_iType")))
		{
			// For the head type, the default row for the current career is used, or else the
			// novice-job row. For example, career 4 with no job-4 head row falls back to the
			// job-1000 row, and if that is missing the head gets no default. Other types take
			// their first default row.
			var win = head.Key == Head
				? head.FirstOrDefault(r => GameData.Int(r, "_iJobID") == career) is { ValueKind: JsonValueKind.Object } ideal ? ideal : head.FirstOrDefault(r => GameData.Int(r, "_iJobID") == NoviceJob)
				: head.First();
			if (win is { ValueKind: JsonValueKind.Object }) v.SocialOutfitEquip[head.Key] = new() { CfgId = GameData.Int(win, "_iID") };
		}
		// Every default-unlock row and every default-equipped outfit becomes a Permanent entry, so
		// a default equip always appears in its container.
		foreach (var (type, id) in rows.Where(r => GameData.Int(r, "_iIsDefaultUnLock") == 1 && Sex(r))
			.Select(r => ((int)GameData.Int(r, "_iType"), GameData.Int(r, "_iID")))
			.Concat(v.SocialOutfitEquip.Select(e => (e.Key, e.Value.CfgId))).Distinct())
		{
			var c = v.SocialOutfitContainer.GetValueOrDefault(type) ?? (v.SocialOutfitContainer[type] = new());
			c.SocialOutfitInfos[id] = new() { CfgId = id, Status = Permanent };
		}
		return v;
	}
	private async Task<int> UseUnlockItemAsync(ItemActionUse use)
	{
		var s = use.Session;
		if (s.SocialOutfit is null || s.Role is null) return 28;
		if (use.Count != 1) return 82;
		var incoming = new List<(int Type, long Id, long Ttl)>();
		var viableWear = false;
		foreach (var effect in use.Effects)
		{
			// effect[1] is a wear-config id. One unresolved effect rejects the whole item before
			// anything changes.
			if (effect.Length < 2 || _data.Row("SocialOutfitWearConfig", effect[1]) is not { } wear || _data.Row("SocialOutfitConfig", GameData.Int(wear, "_iSocialOutfit")) is not { } o)
				return 151;
			viableWear = true;
			var sex = GameData.Int(o, "_iSex");
			if (sex == 0 || sex == s.Role.Sex) incoming.Add(((int)GameData.Int(o, "_iType"), GameData.Int(o, "_iID"), GameData.Int(wear, "_iTimeLimit")));
		}
		// Every effect must resolve; outfits for the other sex are skipped, and if none remain the
		// item is refused.
		if (!viableWear) return 151;
		if (incoming.Count == 0) return ErrSex;
		var now = Now;
		var view = View(_data, s.Role.Sex, s.Progress?.Career ?? s.Role.Career, s.SocialOutfit, now);
		bool Held(int t, long id) => view.SocialOutfitContainer.TryGetValue(t, out var c) && c.SocialOutfitInfos.TryGetValue(id, out var o) && o.Status == Permanent;
		// Held checks the merged view, so an outfit the catalogue grants permanently also counts
		// as owned.
		if (incoming.All(p => Held(p.Type, p.Id))) return ErrAlreadyUnlocked; // inventory unchanged
		var next = s.SocialOutfit.Clone();
		foreach (var (type, id, ttl) in incoming.Where(p => !Held(p.Type, p.Id)))
		{
			var c = next.SocialOutfitContainer.GetValueOrDefault(type) ?? (next.SocialOutfitContainer[type] = new());
			var cur = c.SocialOutfitInfos.GetValueOrDefault(id);
			// A live timer is extended and keeps its unlock time. For example, a timer ending at
			// 1000, with now at 900 and a ttl of 600, ends at 1600. An expired or missing entry
			// starts at now + ttl. A ttl of 0 or less gives a Permanent entry that replaces any
			// timer.
			var live = cur is { Status: TimeLimit } && cur.ExpireTimestamp > now;
			// Stack by adding one visible window to a live timer rather than replacing its origin.
			c.SocialOutfitInfos[id] = ttl > 0 ? new() { CfgId = id, Status = TimeLimit, UnlockTimestamp = live ? cur!.UnlockTimestamp : now, ExpireTimestamp = (live ? cur!.ExpireTimestamp : now) + ttl } : new() { CfgId = id, Status = Permanent, UnlockTimestamp = now };
		}
		// The session keeps its old state unless the commit succeeds, because the clone is put in
		// only by the success callback.
		var saved = next.ToByteArray();
		if (!await _character.CommitItemActionAsync(use,
			tx => tx.RoleBlob(s.Role.Id, "social_outfit", saved), () => s.SocialOutfit = next,
			new { outfits = incoming.Select(p => new[] { p.Type, p.Id, p.Ttl }).ToArray() }, "cd13a/character-item-action")) return 154;
		await SyncAsync(s);
		return 0;
	}

	public async Task EquipAsync(GameSession s, EquipSocialOutfitReq req)
	{
		using var _ = await CharacterService.Lock(s);
		var err = s.SocialOutfit is null || s.Role is null ? 28 : 0;
		if (err == 0)
		{
			await PruneAsync(s); // an expired selection reverts to its catalogue default before reread
			var v = View(_data, s.Role.Sex, s.Progress?.Career ?? s.Role.Career, s.SocialOutfit, Now);
			var type = (int)req.Type;
			// The cfg must exist, have the requested type and be held in the merged view.
			if (_data.Row("SocialOutfitConfig", req.CfgId) is not { } cfg || GameData.Int(cfg, "_iType") != type
				|| !v.SocialOutfitContainer.TryGetValue(type, out var c) || !c.SocialOutfitInfos.ContainsKey(req.CfgId))
				err = 82;
			else if (v.SocialOutfitEquip.GetValueOrDefault(type)?.CfgId != req.CfgId)
			{
				// Only writes when the choice differs from the shown equip; picking the current
				// outfit again succeeds without a write.
				var next = s.SocialOutfit.Clone();
				next.SocialOutfitEquip[type] = new() { CfgId = req.CfgId };
				await CommitAsync(s, next, "equip");
			}
		}
		// The reply is sent even on error, but the view is resent only on success.
		await s.SendGameAsync(Equip, new EquipSocialOutfitRes { Err = err });
		if (err == 0) await SyncAsync(s);
	}

	public async Task RefreshAsync(GameSession s)
	{
		using var _ = await CharacterService.Lock(s);
		var err = s.SocialOutfit is null ? 28 : 0;
		if (err == 0) await PruneAsync(s);
		await s.SendGameAsync(Refresh, new RefreshSocialOutfitRes { Err = err });
		if (err == 0) await SyncAsync(s);
	}

	private void ArmExpiry(GameSession s)
	{
		// DefaultIfEmpty makes the minimum 0 when no timed entries are held, and that cancels the
		// deadline.
		var next = s.SocialOutfit is null ? 0L : s.SocialOutfit.SocialOutfitContainer.Values.SelectMany(c => c.SocialOutfitInfos.Values)
			.Where(o => o.Status == TimeLimit).Select(o => o.ExpireTimestamp).DefaultIfEmpty().Min();
		if (next == 0) { _deadlines.Cancel(s, ExpiryKey); return; }
		_deadlines.Set(s, ExpiryKey, DateTimeOffset.FromUnixTimeSeconds(next),
			(session, _, lease, _) => ExpireAsync(session, lease), false, false);
	}

	private async Task ExpireAsync(GameSession s, DeadlineLease lease)
	{
		using var _ = await CharacterService.Lock(s);
		// A lease that is no longer current is ignored.
		if (!_deadlines.IsCurrent(s, lease) || s.SocialOutfit is null) return;
		await PruneAsync(s);
		await SyncAsync(s);
	}

	private async Task PruneAsync(GameSession s)
	{
		var now = Now;
		var next = s.SocialOutfit.Clone();
		var changed = false;
		// Iterating over ToArray copies allows removal inside the loop. A removed equip makes the
		// view fall back to the catalogue default, and empty containers are dropped.
		foreach (var (type, c) in next.SocialOutfitContainer.ToArray())
		{
			foreach (var (id, o) in c.SocialOutfitInfos.ToArray())
				if (o.Status == TimeLimit && o.ExpireTimestamp <= now)
				{
					c.SocialOutfitInfos.Remove(id);
					if (next.SocialOutfitEquip.GetValueOrDefault(type)?.CfgId == id) next.SocialOutfitEquip.Remove(type);
					changed = true;
				}
			if (c.SocialOutfitInfos.Count == 0) next.SocialOutfitContainer.Remove(type);
		}
		// Writes only when at least one entry was removed.
		if (changed) await CommitAsync(s, next, "expire");
	}
	private async Task CommitAsync(GameSession s, DBSocialOutfit next, string action)
	{
		var tx = _roles.NewTransaction();
		tx.RoleBlob(s.Role!.Id, "social_outfit", next.ToByteArray());
		await _roles.CommitAsync(tx, "social-outfit/" + action, _ => s.SocialOutfit = next);
	}
}
