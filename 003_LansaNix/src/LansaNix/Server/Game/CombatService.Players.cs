/*
 * Keeps a player's client in step with combat state and sends combat visuals to the caster and
 * everyone who can see them. Temporary skill-slot replacements are diffed against a per-session
 * record, so each slot produces a notify only when its shown skill changes. Cast timelines,
 * effects and bullets are checked before sending: the source must be the caster's role or one of
 * its live skill objects, and the skill row must exist. Automatic falcon and wolf casts each take
 * a fresh id from the shared `_sessionIds` counter, send the timeline, then the visual, then run
 * `CastExtraAsync` under that id. The file also covers boss cooldown display, target whitelist and
 * blacklist toggles, damage statistics, training pause, player-versus-player hit checks and
 * restraint-based damage scaling.
 */
using Google.Protobuf.Collections;
using MessagePack;
using System.Text.Json;
using Romsg;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Data;
using LansaNix.Server.Accounts;
using LansaNix.Server.Maps;
using static LansaNix.Server.Game.CombatService;

namespace LansaNix.Server.Game;
public sealed partial class CombatService : IGameTicker {
    /// <summary>
    /// The `old` map stores only slots whose shown id differs from the base id. Trace for one slot:
    /// with base id B, effective row id E and no record, a Type 1 notify goes from B to E and E is
    /// stored. When the effective id later returns to B, a Type 1 notify goes from E back to B and
    /// the entry is removed.
    /// </summary>
    private async Task RefreshTemporarySlotsAsync(GameSession session) {
        var old = session.SkillProtocol.TemporarySlotRows;
        var data = session.SkillPlans;
        // A plan applies only when `CurrentPlanIndex` is inside the plan list; otherwise `plan` is
        // null and every slot uses the progress level.
        var plan = data is { CurrentPlanIndex: var i } && i >= 0 && i < data.SkillAssignPlans.Count ? data.SkillAssignPlans[i] : null;
        // The union also revisits slots that left the skill bar but still have a recorded
        // replacement, so that replacement can be withdrawn. `Order` sends the notifies in
        // ascending slot order.
        foreach (var slot in session.Progress.SkillBar.Keys.Concat(old.Keys).Distinct().Order()) {
            var id = session.Progress.SkillBar.GetValueOrDefault(slot);
            var progressLevel = id > 0 ? _skills.Level(session.Progress, id) : 0;
            // The plan's manual level counts only when the plan entry for this slot (list index
            // slot - 1) names the same skill id that is on the bar.
            var level = plan is not null && slot > 0 && slot <= plan.ManualLoadSkill.Count && plan.ManualLoadSkill[slot - 1].SkillId == id ? plan.ManualLoadSkill[slot - 1].SkillLevel : progressLevel;
            // A level of 0, or one above the learned level, gives base id 0, so the slot is
            // treated as empty.
            var baseId = progressLevel > 0 && level > 0 && level <= progressLevel ? _skills.RealId(id, level) : 0;
            // Without an effective row the shown id stays the base id.
            var next = baseId > 0 && EffectiveSkillRow(session, baseId) is JsonElement row ? (int)GameData.Int(row, "_iID") : baseId;
            var prior = old.GetValueOrDefault(slot);
            // No replacement now and none recorded, so there is nothing to report.
            if (next == baseId && prior == 0) {
                continue;
            }
            if (prior != next) {
                // Type 4 withdraws the previously shown id. The removal below then clears the
                // record, because `next` and `baseId` are both 0 on this path.
                if (next == 0) {
                    await session.SendGameAsync(SkillSlotModify, new SkillSlotModifyNotify { Type = 4, SkillId = prior, Slot = slot });
                } else {
                    // The source id is the id the client currently shows: the recorded replacement
                    // if there is one, otherwise the base id.
                    await session.SendGameAsync(SkillSlotModify, new SkillSlotModifyNotify { Type = 1, SourceSkillId = prior == 0 ? baseId : prior, SkillId = next, Slot = slot, Enable = true });
                }
                if (next == baseId) {
                    old.Remove(slot);
                } else {
                    old[slot] = next;
                }
            }
        }
    }

    /// <summary>
    /// A skill object counts only if it matches the uid and belongs to this session and role, is in
    /// the same scene, has not expired and is not being removed. Without a role this is false.
    /// </summary>
    private static bool OwnsActiveSkillSource(GameSession owner, long uid) => owner.Role is not null && owner.SkillObjects.Any(o => o.Uid == uid && ReferenceEquals(o.OwnerSession, owner) && o.OwnerId == owner.Role.Id && o.WorldScene == owner.WorldScene && o.ExpiresMs > Now && !o.Removing);

    public Task SendCastTimelineAsync(GameSession caster, UseInSkillInfo info, bool highLevel = false, bool extra = false) {
        var source = extra && OwnsActiveSkillSource(caster, info.SrcID);
        // Only extra timelines may name an owned skill object as their source; ordinary ones must
        // come from the caster's own role. A failed check sends nothing and completes at once.
        if (caster.Role is null || (info.SrcID != caster.Role.Id && !source) || info.SessionId <= 0 || _data.Row("SkillConfig", info.SkillID) is null) {
            return Task.CompletedTask;
        }

        // The message id is picked from the four combinations of `extra` and `highLevel`; the
        // monster version below uses the same mapping.
        uint id = extra ? (highLevel ? 31107u : 31121u) : (highLevel ? 31106u : 31100u);
        return ToPlayerAndViewersAsync(caster, id, info);
    }

    /// <summary>
    /// Builds a self-targeted timeline with a new session id and the skill's action time, then
    /// routes it through `SendCastTimelineAsync` so the same checks apply. An unknown skill sends
    /// nothing.
    /// </summary>
    public Task PlaySkillAnimationAsync(GameSession s, int skillId) {
        if (s.Role is null || SkillConfig.Get(_data, skillId) is not { } c) {
            return Task.CompletedTask;
        }

        return SendCastTimelineAsync(s, new() {
            SrcID = s.Role.Id, SkillID = skillId, TargetId = s.Role.Id,
            TargetPos = s.Position.Clone(), Face = s.Face, SessionId = ++_sessionIds,
            SkillMs = (int)c.ActionTime, StartTime = Now, PlayAct = true
        });
    }

    public Task SendMonsterTimelineAsync(MonsterUnit monster, UseInSkillInfo info, bool highLevel = false, bool extra = false) {
        // A monster timeline goes only to the monster's viewers and only while it is alive and is
        // the named source.
        if (monster.Dead || info.SrcID != monster.Uid || info.SessionId <= 0 || _data.Row("SkillConfig", info.SkillID) is null) {
            return Task.CompletedTask;
        }

        uint id = extra ? (highLevel ? 31107u : 31121u) : (highLevel ? 31106u : 31100u);
        return _world.ToUnitViewersAsync(monster, id, info);
    }

    public Task SendSkillEffectAsync(GameSession source, SkillEffectDisplayNotify effect, bool highLevel = false) {
        // Besides the source check, an effect id of 0 or below is rejected.
        if (source.Role is null || effect.SourceId != source.Role.Id || effect.EffectId <= 0 || _data.Row("SkillConfig", effect.SkillId) is null) {
            return Task.CompletedTask;
        }

        return ToPlayerAndViewersAsync(source, highLevel ? 31109u : 31119u, effect);
    }

    /// <summary>
    /// Both the source and the target are the monster's uid, with the player as master. The notify
    /// goes out directly, since this source would not pass the caster check in
    /// `SendSkillEffectAsync`.
    /// </summary>
    internal Task SendGfxAtAsync(GameSession owner, MonsterUnit at, long effect, long skill) => owner.Role is null ? Task.CompletedTask : ToPlayerAndViewersAsync(owner, SkillEffect, new SkillEffectDisplayNotify {
        SourceId = at.Uid, MasterId = owner.Role.Id, TargetId = at.Uid, EffectId = (int)effect,
        EffectType = 2, TargetPos = at.Pos.Clone(), SkillId = skill
    });

    public Task SendSkillBulletAsync(GameSession source, SkillFixTimeBulletNotify bullet, bool highLevel = false) {
        // A bullet also needs a positive `FixedTime`, or nothing is sent.
        if (source.Role is null || bullet.SourceId != source.Role.Id || bullet.EffectId <= 0 || bullet.FixedTime <= 0 || _data.Row("SkillConfig", bullet.SkillConfigId) is null) {
            return Task.CompletedTask;
        }

        return ToPlayerAndViewersAsync(source, highLevel ? 31108u : 31120u, bullet);
    }

    /// <summary>
    /// Results are cached per `scriptShow`, zeros included, so each template is scanned at most
    /// once. A template with client points yields 0. Otherwise the first id in the block [show *
    /// PulseRatioBasis, show * PulseRatioBasis + PulseRatioBasis) whose effect entry has a bullet
    /// name is used.
    /// </summary>
    private int BulletEffect(long scriptShow) => _bulletEffects.GetOrAdd(scriptShow, show => {
        if (_data.SkillTemplate(show) is { } effect && SkillEffectData.HasClientPoints(effect)) return 0;
        var rows = _data.SkillTemplateTable("Lua_Config_EffectData");
        for (var id = show * PulseRatioBasis; id < show * PulseRatioBasis + PulseRatioBasis; id++) {
            if (SkillEffectData.Find(rows, id) is { BulletName: not null }) return (int)id;
        }
        return 0;
    });

    /// <summary>
    /// Sends one bullet per damaged destination to every viewer. All bullets share one start
    /// timestamp, and `Split` is raised to at least 1.
    /// </summary>
    private async Task SendHitBulletsAsync(IEnumerable<GameSession> viewers, JsonElement row, SkillHitInfo hit, long masterId) {
        var effect = BulletEffect(GameData.Int(row, "_iScriptShow"));
        if (effect == 0 || hit.Dsts.Count == 0) return;
        // The viewers are enumerated once here, because the loop below walks them again for each
        // destination.
        var recipients = viewers.ToArray();
        long now = Now;
        foreach (var d in hit.Dsts) {
            // Heal and mana-heal entries get no projectile.
            switch (d.DamageType) { case DamageType.Heal: case DamageType.HealMana: continue; }
            var bullet = new SkillFixTimeBulletNotify {
                SourceId = hit.SrcID, TargetId = d.DstID, EffectId = effect, FixedTime = BulletLifeTime(effect),
                Split = Math.Max(1, hit.Split), SkillConfigId = hit.SkillId, MasterId = masterId, StartTimestampMs = now
            };
            foreach (var viewer in recipients) await viewer.SendGameAsync(SkillBullet, bullet);
        }
    }

    internal static bool FalconHigh(JsonElement row) => new SkillConfig(row).ScriptLogic == BlitzBeatLogic;

    /// <summary>
    /// The effect id is built from the row's `ScriptShow` scaled and offset by the two constants,
    /// and it is sent on the high-level channel. A target id of 0 or below sends nothing.
    /// </summary>
    private Task SendFalconAsync(GameSession caster, JsonElement row, long skillId, long targetId) {
        return caster.Role is null || targetId <= 0
            ? Task.CompletedTask
            : SendSkillEffectAsync(caster, new() {
                SourceId = caster.Role.Id, TargetId = targetId, EffectType = 5,
                EffectId = (int)(new SkillConfig(row).ScriptShow * ParryCooldownMs + DeathBoundCooldownMs),
                MasterId = caster.Role.Id, SkillId = skillId
            }, true);
    }

    /// <summary>
    /// Only the first target gets the timeline and the falcon visual, but all targets go to
    /// `CastExtraAsync` under the same session id. The timeline is sent as an extra, high-level
    /// cast with no chant and `PlayAct` false.
    /// </summary>
    internal async Task CastAutoFalconAsync(GameSession s, JsonElement row, IReadOnlyList<MonsterUnit> targets) {
        if (s.Role is null || targets.Count == 0) return;
        var target = targets[0];
        long skillId = new SkillConfig(row).Id, id = ++_sessionIds;
        await SendCastTimelineAsync(s, new() {
            SrcID = s.Role.Id, SkillID = (int)skillId, TargetId = target.Uid, TargetPos = target.Pos.Clone(),
            Face = s.Face, SessionId = id, ChantMs = 0, SkillMs = SkillMs(s, row), StartTime = Now,
            PlayAct = false
        }, true, true);
        await SendFalconAsync(s, row, skillId, target.Uid);
        await CastExtraAsync(s, row, targets, false, id);
    }

    internal static bool WargStrikeHigh(JsonElement row) => new SkillConfig(row).ScriptLogic == WargStrikeLogic;

    /// <summary>
    /// Warg-strike rows use the fixed warg hit effect; every other row derives its hit effect from
    /// `ScriptShow`.
    /// </summary>
    private int HitShowPoint(JsonElement row) => WargStrikeHigh(row) ? WargHitEffect : HitEffect(new SkillConfig(row).ScriptShow);

    /// <summary>
    /// The bullet is sent before the effect, both as high-level. If the target monster is not found
    /// in the caster's scene, the bullet's target position is null.
    /// </summary>
    private async Task SendWolfAsync(GameSession caster, long skillId, long targetId) {
        if (caster.Role is null || targetId <= 0) return;
        await SendSkillBulletAsync(caster, new() {
            SourceId = caster.Role.Id, TargetId = targetId, EffectId = WolfBullet, FixedTime = WolfBulletMs,
            TargetPosition = FindMonster(caster.WorldScene, targetId)?.Pos.Clone(), SkillConfigId = (int)skillId,
            MasterId = caster.Role.Id, SourcePosition = caster.Position.Clone(), StartTimestampMs = Now
        }, true);
        await SendSkillEffectAsync(caster, new() {
            SourceId = caster.Role.Id, TargetId = targetId, EffectId = WolfEffect, EffectType = 5,
            MasterId = caster.Role.Id, SkillId = skillId
        }, true);
    }

    internal static bool IsArrowStorm(JsonElement row) => new SkillConfig(row).ScriptLogic == ArrowStormLogic;

    /// <summary>
    /// The hand glow on the caster goes through the checked effect path. The ring and the bursts at
    /// the point use source 0 with the caster as master, so they are sent directly.
    /// </summary>
    private async Task SendArrowStormAsync(GameSession caster, long skillId, long targetId, Vec3 point) {
        if (caster.Role is null) return;
        long id = caster.Role.Id;
        await SendSkillEffectAsync(caster, ArrowStormGfx(id, ArrowStormHandGlow, skillId, id, caster.Position.Clone()));
        foreach (int show in new[] { ArrowStormRing, ArrowStormBursts })
            await ToPlayerAndViewersAsync(caster, SkillEffect, ArrowStormGfx(0, show, skillId, targetId, point.Clone(), id));
    }

    /// <summary>
    /// A master of 0 means the source also acts as master.
    /// </summary>
    private static SkillEffectDisplayNotify ArrowStormGfx(long source, int effect, long skillId, long targetId, Vec3 at, long master = 0) => new() {
        SourceId = source, MasterId = master != 0 ? master : source, TargetId = targetId, EffectId = effect,
        EffectType = 2, TargetPos = at, SkillId = skillId
    };

    /// <summary>
    /// Follows the same timeline, then visual, then extra-cast order as the automatic falcon cast.
    /// </summary>
    internal async Task CastAutoWolfAsync(GameSession s, JsonElement row, IReadOnlyList<MonsterUnit> targets) {
        if (s.Role is null || targets.Count == 0) return;
        var target = targets[0];
        long skillId = new SkillConfig(row).Id, id = ++_sessionIds;
        await SendCastTimelineAsync(s, new() {
            SrcID = s.Role.Id, SkillID = (int)skillId, TargetId = target.Uid, TargetPos = target.Pos.Clone(),
            Face = s.Face, SessionId = id, ChantMs = 0, SkillMs = SkillMs(s, row), StartTime = Now,
            PlayAct = false
        }, true, true);
        await SendWolfAsync(s, skillId, target.Uid);
        await CastExtraAsync(s, row, targets, false, id);
    }

    /// <summary>
    /// Returns 0 when the effect id has no entry in the effect table.
    /// </summary>
    private int BulletLifeTime(int effect) => SkillEffectData.Find(_data.SkillTemplateTable("Lua_Config_EffectData"), effect) is { } row ? row.BulletLifeTime : 0;

    /// <summary>
    /// Works only for a positive tag and for a target in the viewer's scene that the viewer can
    /// see. The key combines uid, list colour and tag, so each combination is toggled on its own.
    /// </summary>
    public async Task SetSkillTargetSelectionAsync(GameSession viewer, WorldUnit target, int skillTag, bool white, bool enabled) {
        if (viewer.Role is null || skillTag <= 0 || !target.Viewers.Contains(viewer) || target.WorldScene != viewer.WorldScene) return;
        var key = (target.Uid, white, skillTag);
        bool before = viewer.SkillProtocol.SkillSelection.GetValueOrDefault(key);
        // A repeated request with the same state sends nothing. Disabling deletes the key instead
        // of storing false.
        if (before == enabled) return;
        if (enabled) viewer.SkillProtocol.SkillSelection[key] = true; else viewer.SkillProtocol.SkillSelection.Remove(key);
        // 0 inserts the target into the local whitelist or blacklist; 1 removes it.
        var change = new SkillBlackWhiteOpInfo {
            ObjectId = target.Uid,
            Operation = enabled ? SkillBlackWhiteOpInfo.Types.SkillBlackWhiteOpInfoOperation.Add : SkillBlackWhiteOpInfo.Types.SkillBlackWhiteOpInfoOperation.Delete,
            SkillBlackWhiteInfo = new() { Type = white ? SkillBlackWhiteInfo.Types.SkillBlackWhiteInfoType.White : SkillBlackWhiteInfo.Types.SkillBlackWhiteInfoType.Black, SkillTagId = skillTag }
        };
        await viewer.SendGameAsync(SkillSelectionChange, new SkillWhiteListChangeNotify { DirtyInfo = { change } });
    }

    public async Task BossCooldownStartedAsync(MonsterUnit boss, int skillId, long endMs) {
        static bool Published(JsonElement row) => GameData.Int(row, "_iImportantSkill") == 1;

        // A cooldown is stored only for a living boss, an end time still in the future, a skill
        // other than the normal attack, a known skill, and an NPC row with `_iImportantSkill`
        // equal to 1. A later call for the same skill overwrites its end time.
        if (boss.Dead || endMs <= Now || skillId == boss.Template.NormalSkill ||
            _data.Row("SkillConfig", skillId) is not { } skill ||
            _data.Row("NPCConfig", boss.Template.NpcId) is not { } monster ||
            !Published(monster)) return;
        boss.BossSkillCds[skillId] = endMs;
        await _world.ToUnitViewersAsync(boss, BossSkillCd, new BossSkillShowCdNotify {
            SkillId = skillId, EndSkillCdTime = endMs, BossUId = boss.Uid
        });
    }

    public async Task BossCooldownSnapshotAsync(GameSession viewer, BossAllSkillShowCdReq request) {
        static bool Published(JsonElement row) => GameData.Int(row, "_iImportantSkill") == 1;

        var response = new BossAllSkillShowCdRes { BossUId = request.BossUId };
        // The boss must be alive, in the viewer's current map and visible to the viewer.
        var boss = _world.Map(viewer.WorldScene).Units.OfType<MonsterUnit>().
            FirstOrDefault(m => m.Uid == request.BossUId && !m.Dead && m.Viewers.Contains(viewer));
        if (viewer.Role is null || boss is null || _data.Row("NPCConfig", boss.Template.NpcId) is not { } published || !Published(published)) {
            // On failure the response carries result 3022 and an empty cooldown list.
            response.Result = 3022;
        } else {
            // Publisher state lives on the boss, so one boss is visible consistently across viewers.
            foreach (var (skill, end) in boss.BossSkillCds.Where(x => x.Value > Now).OrderBy(x => x.Key))
                response.BossSkillCds.Add(new BossSkillShowCdNotify { SkillId = skill, EndSkillCdTime = end, BossUId = boss.Uid });
        }

        await viewer.SendGameAsync(BossAllSkillCds, response);
    }

    /// <summary>
    /// Resets the per-scene skill state. The clear-cooldowns notify is sent only when the viewer
    /// has a role.
    /// </summary>
    public async Task ClearSceneSkillProtocolAsync(GameSession viewer) {
        viewer.SkillProtocol.SkillSelection.Clear();
        viewer.SkillProtocol.TrainingPaused = false;
        if (viewer.Role is not null) await viewer.SendGameAsync(BossClearSkillCds, new BossClearAllSkillShowCdNotify());
    }

    public async Task RecordDamageStatisticAsync(GameSession source, DamageStatistics entry) {
        // An entry is accepted from the player's role or from one of its live skill objects, and
        // it must carry a skill id or a buff id.
        if (source.Role is null || (entry.DamageSourceId != source.Role.Id && !OwnsActiveSkillSource(source, entry.DamageSourceId)) || (entry.SkillId == 0 && entry.BuffId == 0)) return;
        var notification = new DamageStatisticsNotify { Damages = { entry } };
        // The source is included and duplicates are dropped. Viewers who paused training get no
        // statistics.
        foreach (var viewer in _world.Viewers(source).Prepend(source).Distinct()) {
            if (viewer.Role is not null && !viewer.SkillProtocol.TrainingPaused) await viewer.SendGameAsync(DamageStatistics, notification);
        }
    }

    public async Task TrainingOperationAsync(GameSession session, BattleTrainingGroundOpReq request) {
        // Result 82 covers a missing role, a loading scene or any operation other than pause and
        // cancel-pause; the session state changes only when the result is 0.
        int result = session.Role is null || session.SceneLoading || request.OpType is not (BattleTrainingGroundOpType.Pause or BattleTrainingGroundOpType.CancelPause) ? 82 : 0;
        if (result == 0) session.SkillProtocol.TrainingPaused = request.OpType == BattleTrainingGroundOpType.Pause;
        await session.SendGameAsync(TrainingOperation, new BattleTrainingGroundOpResp { Result = result, OpType = request.OpType });
    }

    /// <summary>
    /// Both players need a role, progress, life, a loaded scene, registration, and a place in the
    /// same scene's player list, and the source needs a non-zero `SceneEntry`. Without a
    /// `PlayerHostile` callback, players cannot hit each other.
    /// </summary>
    private bool CanTerritoryHit(GameSession source, GameSession target) => !ReferenceEquals(source, target) &&
        source.Role is not null && source.Progress is not null && !source.Dead && !source.SceneLoading &&
        target.Role is not null && target.Progress is not null && !target.Dead && !target.SceneLoading &&
        source.SceneEntry != 0 && source.WorldScene == target.WorldScene &&
        _sessions.Contains(source) && _sessions.Contains(target) &&
        _world.PlayersIn(source.WorldScene).Contains(source) && _world.PlayersIn(source.WorldScene).Contains(target) &&
        (PlayerHostile?.Invoke(source, target) ?? false);

    /// <summary>
    /// Without a `MonsterTargetAllowed` callback, any living monster in the same scene can be hit.
    /// </summary>
    private bool CanHitMonster(GameSession source, MonsterUnit target) => !target.Dead && target.WorldScene == source.WorldScene && (MonsterTargetAllowed?.Invoke(source, target) ?? true);

    /// <summary>
    /// Rechecks a hit against the Role objects captured earlier, compared by reference, and against
    /// the scene id, so a session whose role was replaced or that changed scene fails.
    /// </summary>
    private bool CurrentPlayerHit(GameSession source, GameSession target, Role attackerRole, Role targetRole, long sceneId) =>
        ReferenceEquals(source.Role, attackerRole) && ReferenceEquals(target.Role, targetRole) &&
        !source.SceneLoading && !target.SceneLoading && source.WorldScene == sceneId && target.WorldScene == sceneId &&
        _sessions.Contains(source) && _sessions.Contains(target);

    /// <summary>
    /// Returns the integer after the last ':' in the first string containing '&amp;' inside the
    /// nested `SkillHighParam` arrays. For example, "a&amp;b:3" gives 3. A string with no ':' is
    /// parsed whole and fails on the '&amp;', so the scan moves on. The result is 0 when nothing
    /// matches.
    /// </summary>
    internal static int ReadingCost(JsonElement row) {
        if (new SkillConfig(row).SkillHighParam is not { ValueKind: JsonValueKind.Array } high) return 0;
        foreach (var segment in high.EnumerateArray()) {
            if (segment.ValueKind != JsonValueKind.Array) continue;
            foreach (var group in segment.EnumerateArray()) {
                if (group.ValueKind == JsonValueKind.String && group.GetString() is { } text && text.Contains('&', StringComparison.Ordinal) &&
                    int.TryParse(text[(text.LastIndexOf(':') + 1)..], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var k)) return k;
            }
        }
        return 0;
    }

    private async Task ReadingExtraCastAsync(GameSession s, ActiveSkillCast action, IReadOnlyList<MonsterUnit> processed, SkillHitInfo hit) {
        var config = new SkillConfig(action.Row);
        // Needs the reading buff on the caster and a copy base listed for this skill id.
        if (!s.Buffs.Any(b => b.ConfigId == ReadingBuff) || !ReadingCopies.TryGetValue(config.SkillId, out var copyBase)) return;
        int cost = ReadingCost(action.Row);
        // The copy id keeps the original id's remainder modulo `PulseRatioBasis` on top of the
        // copy base. Because of the short-circuit order, energy is spent only after the cost and
        // the copy row have been confirmed.
        if (cost <= 0 || SkillConfig.Get(_data, copyBase * PulseRatioBasis + config.Id % PulseRatioBasis) is not { } copy || !await _buffs.TrySpendEnergyAsync(s, BookPages, cost)) return;
        var copied = new SkillConfig(copy.WithoutBuff1());
        var copyTable = _data.SkillTemplate(copied.ScriptShow);
        var copyChannels = ChannelHits(copied.Row, copyTable);
        var extraRequest = action.Request.Clone();
        extraRequest.IsExtraSkill = true;
        // The strike point is captured now: the request's target position, or else the cast
        // origin.
        var extraAt = extraRequest.TargetPos?.Clone() ?? action.Origin.Clone();
        // A copy without channel hits becomes a single strike of the copied row.
        foreach (var (offset, strike) in copyChannels.Length != 0 ? copyChannels : [(0d, copied.Row)]) {
            // Each strike lands 500 ms after the cast, plus its own impact offset when the copy
            // has channel hits.
            int extraInterval = 500 + (copyChannels.Length != 0 ? ImpactOffset(copyTable, offset, 0, action.ActionMs) : 0);
            ScheduleRuntime(action.WorldScene, TimeSpan.FromMilliseconds(extraInterval), async () => {
                // The copy lands as an extra cast of the same caster at the captured point,
                // provided the caster is still on the cast's map.
                if (s.Role is null || s.Dead || s.WorldScene != action.WorldScene) return;
                await ResolveAsync(s, ExtraCast(s, strike, extraAt, extraRequest.TargetId, 0), null, extraAt);
            });
        }
    }
    private async Task EndReadingAsync(GameSession s, ActiveSkillCast action) {
        // Applies only to rows whose script is "book"; every reading buff on the caster is then
        // removed. `ToArray` snapshots them before any removal.
        if (Script(action.Row) != "book") return;
        foreach (var buff in s.Buffs.Where(b => b.ConfigId == ReadingBuff).ToArray()) await _buffs.RemoveAsync(s, buff);
    }

    /// <summary>
    /// Each of these helpers is built from `_data` the first time it is read and then reused.
    /// </summary>
    internal JobResonance Resonance => _resonance ??= new(_data);

    internal TotemRestraint TotemRestraints => _totemRestraint ??= new(_data);

    internal TitleDamage TitleCounter => _titleDamage ??= new(_data);

    /// <summary>
    /// A session without progress falls back to resonance id 1.
    /// </summary>
    public int ResonanceOf(GameSession s) => s.Progress is { } progress ? Resonance.ResonanceId(progress) : 1;

    private IEnumerable<(long, double)> ResonanceAttributes(GameSession s) => Resonance.Attributes(ResonanceOf(s));

    internal long ApplyPlayerRestraints(GameSession attacker, GameSession target, long damage) {
        // Damage of 0 or less, or a missing progress on either side, is returned unchanged.
        if (damage <= 0 || attacker.Progress is not { } a || target.Progress is not { } t) return damage;
        damage = PlayerRestraints.Apply(Resonance, TotemRestraints, a, t, damage);
        // Title-based scaling runs after the restraints; a missing `TitleOf` callback counts as
        // title 0 for both players.
        return TitleCounter.Apply(_character.TitleOf?.Invoke(attacker) ?? 0, _character.TitleOf?.Invoke(target) ?? 0, damage);
    }
}
