/*
 * Keeps per-role build presets and a recommendation exchange between roles. Each role has a
 * DBGenre blob holding five plan slots; each slot maps a child-system type (skill, attribute,
 * equipment, card, totem, emblem, pet, talent) to a sub-plan index, together with cached stat and
 * power figures. Edits are made on a Stage, a detached copy of the session's plan state:
 * StageSelection validates and applies indices to it, WithProjection briefly swaps it into the
 * session so stat and power services can read it, and CommitAsync writes every part in one
 * transaction whose callback swaps the session fields. Share codes let a seeker invite a
 * responder, and PublishPairAsync saves both roles' blobs together. Most handlers call Gate first
 * and reply with a result code, where 0 means success.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Microsoft.Data.Sqlite;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using System.Security.Cryptography;
using System.Text.Json;

namespace LansaNix.Server.Game;

/// <summary>
/// Own-build presets.
/// </summary>
public sealed class GenreService(RoleStore roles, ItemStore items, CharacterService character,
    SkillService skills, CardService cards, PetService pets, EmblemService emblems,
    SeasonTalentService talents, TotemService totems, PowerService power, FunctionService functions,
    SessionRegistry sessions, GameData data, ILogger<GenreService> log)
{
    /// <summary>
    /// Sync identifier sent with every full DBGenre push from SyncAsync.
    /// </summary>
    public const uint GenreSync = 5008;

    /// <summary>
    /// Number of plan slots that LoginAsync guarantees exist, keyed 0 through 4 in
    /// GenreMap.SystemMap.
    /// </summary>
    private const int PlanCount = 5;
    /// <summary>
    /// Name limit counted in Unicode scalar values (runes), not UTF-16 chars, so a name of eight
    /// emoji passes ValidName even though it is sixteen chars long.
    /// </summary>
    private const int NameMax = 8;
    /// <summary>
    /// Child-system type keys used in GenrePlans maps and request dictionaries. The range checks
    /// elsewhere compare against the literal 8, which equals Talent.
    /// </summary>
    private const int Skill = 1, Attr = 2, Equip = 3, Card = 4, Totem = 5, Emblem = 6, Pet = 7, Talent = 8;
    /// <summary>
    /// Function id that Gate checks; when it is not open, Gate yields 28.
    /// </summary>
    private const int FunctionGenre = 30;
    /// <summary>
    /// Share-code lifetime in seconds (86,400 = 24 hours), added to Now(), which is also in Unix
    /// seconds.
    /// </summary>
    private const long CodeLifetime = 86_400;

    /// <summary>
    /// Loads the role's genre state, or creates it, and fills plan slots from the role's currently
    /// active sub-plans. It then recomputes the current slot's cached figures, saves, and pushes
    /// the state. For a role with no stored blob, every slot is overwritten with the live
    /// selection; for a stored blob, only slots whose GenrePlans map is empty are filled.
    /// </summary>
    public async Task LoginAsync(GameSession session)
    {
        // Holds the per-character lock for the whole login, including the save and the sync.
        using var _ = await CharacterService.Lock(session);
        var storedBytes = roles.LoadGenre(session.Role.Id);
        var state = storedBytes is null ? new DBGenre() : DBGenre.Parser.ParseFrom(storedBytes);
        // A parsed message can lack GenreMap, so it is created before any slot is accessed.
        state.GenreMap ??= new();
        for (var p = 0; p < PlanCount; p++)
        {
            if (!state.GenreMap.SystemMap.TryGetValue(p, out var plan)) state.GenreMap.SystemMap[p] = plan = new();
            if (storedBytes is null || plan.GenrePlans.Count == 0)
                foreach (var (type, index) in CurrentChildren(session)) plan.GenrePlans[type] = index;
        }
        // A stored CurrentPlan that has no slot, e.g. 7 when the slots are 0..4, falls back to
        // slot 0, so the indexer on the next line finds a slot.
        if (!state.GenreMap.SystemMap.ContainsKey(state.CurrentPlan)) state.CurrentPlan = 0;
        state.Inited = true;
        // Uses the live indices rather than the slot's stored ones. If staging fails, RefreshPlan
        // leaves the slot's figures as they were.
        RefreshPlan(session, state.GenreMap.SystemMap[state.CurrentPlan], CurrentChildren(session));
        // SaveGenreAsync assigns session.Genre, which SyncAsync then clones, so the save must come
        // first.
        await SaveGenreAsync(session, state);
        await SyncAsync(session);
    }

    /// <summary>
    /// Snapshot of the active sub-plan index for each child system. Null subsystems fall back to 0,
    /// except cards, which fall back to 1 (card plans are numbered from 1 elsewhere in this class).
    /// The talent id is narrowed with checked, so a value above int.MaxValue throws
    /// OverflowException instead of wrapping.
    /// </summary>
    private static Dictionary<int, int> CurrentChildren(GameSession s) => new() { [Skill] = s.SkillPlans?.CurrentPlanIndex ?? 0,
        [Attr] = s.StatPlans.Info.CurPlanIndex, [Equip] = s.EquipmentPlans.CurrentEquipPlan,
        [Card] = s.CardPlans?.CurrentPlan ?? 1, [Totem] = s.Totems?.CurrentPlan ?? 0, [Emblem] = s.Emblems.CurrentPlan,
        [Pet] = s.Pets?.CurrentPlan ?? 0, [Talent] = checked((int)(s.SeasonTalent?.CurPlanId ?? 0)) };

    /// <summary>
    /// Rejects null, blank, any control character, and more than NameMax runes; e.g. "ab\tc" fails
    /// on the tab, and nine letters fail on length.
    /// </summary>
    private static bool ValidName(string? name) => !string.IsNullOrWhiteSpace(name)
        && !name.Any(char.IsControl) && name.EnumerateRunes().Count() <= NameMax;

    /// <summary>
    /// Sends a clone, so the outgoing message never shares the session's DBGenre instance.
    /// </summary>
    private Task SyncAsync(GameSession s) => CharacterService.SyncAsync(s, GenreSync, s.Genre.Clone());

    /// <summary>
    /// Returns 0 when the FunctionGenre function is open for the session, otherwise 28. Callers
    /// proceed only while their code is 0.
    /// </summary>
    private int Gate(GameSession s) => functions.IsOpen(s, FunctionGenre) ? 0 : 28;

    /// <summary>
    /// Working copy of every piece of plan state a build touches. Staging and validation mutate it
    /// freely; the session itself changes only when CommitAsync's callback assigns these objects.
    /// </summary>
    private sealed class Stage
    {
        public Stage(GameSession s, SkillService skills)
        {
            Progress = CharacterService.GenreCloneProgress(s.Progress);
            Attrs = s.StatPlans.Info.Clone();
            // Skill state comes from SkillService.Build rather than a Clone of SkillPlans.
            Skills = skills.Build(s);
            Equipment = s.EquipmentPlans.Clone();
            // Unlike CurrentChildren, there is no null fallback here for card, totem, pet or
            // season-talent state, so these must be loaded before a Stage is built.
            Cards = s.CardPlans.Clone();
            Totems = s.Totems.Clone();
            Pets = s.Pets.Clone();
            // EmblemState is a plain object rather than a protobuf message, so it is deep-copied
            // by a JSON round trip. Anything System.Text.Json does not serialize is absent from
            // the copy.
            Echoes = JsonSerializer.Deserialize<EmblemService.EmblemState>(
                JsonSerializer.Serialize(s.Emblems))!;
            Talents = s.SeasonTalent.Clone();
            // Items are cloned one by one so staging can change them; CommitAsync later diffs this
            // list against s.Items.
            Items = s.Items.Select(i => i.Clone()).ToList();
        }
        public RoleProgress Progress { get; }
        public BaseAttrInfo Attrs { get; }
        public DBSkillData Skills { get; }
        public DBEquipInfo Equipment { get; }
        public DBStorageHoleInfo Cards { get; }
        public DBTotemInfo Totems { get; }
        public DBPetInfo Pets { get; }
        public EmblemService.EmblemState Echoes { get; }
        public DBSeasonTalent Talents { get; }
        public List<InvItem> Items { get; }
    }

    /// <summary>
    /// Applies a type-to-index selection to the Stage in a fixed order (attributes, skills,
    /// equipment, cards, totems, emblems, pets, talents) and returns the first nonzero code. Later
    /// steps receive next.Progress and next.Items after the earlier steps have had them. Skill,
    /// totem, emblem and pet are skipped when the index equals the Stage's current one, unless the
    /// type is in replaced. Attribute, equipment, card and talent always run, and those that take a
    /// replaced flag receive it.
    /// </summary>
    private int StageSelection(GameSession s, Stage next,
        IReadOnlyDictionary<int, int> selected, IReadOnlySet<int>? replaced = null)
    {
        // Any key outside 1..8 rejects the whole selection before anything is staged; e.g. {9: 0}
        // returns 82.
        if (selected.Keys.Any(k => k is < Skill or > 8)) return 82;
        int code;
        if (selected.TryGetValue(Attr, out var attr) && (code = character.StageStatPlan(
            next.Attrs, next.Progress, attr)) != 0) return code;
        // When replaced is null, skill staging runs only on an index change.
        if (selected.TryGetValue(Skill, out var skill) && (skill != next.Skills.CurrentPlanIndex
            || replaced is not null && replaced.Contains(Skill))
            && (code = skills.StageSkillPlan(s, next.Skills, next.Progress, skill)) != 0) return code;
        if (selected.TryGetValue(Equip, out var equip) && (code = character.StageEquipmentPlan(
            next.Equipment, next.Items, equip, next.Progress, replaced?.Contains(Equip) == true)) != 0)
            return code;
        if (selected.TryGetValue(Card, out var card) && (code = cards.StageGenrePlan(
            s, next.Cards, next.Items, card, replaced?.Contains(Card) == true)) != 0) return code;
        if (selected.TryGetValue(Totem, out var totem) && (totem != next.Totems.CurrentPlan
            || replaced?.Contains(Totem) == true))
        {
            // ValidatePlan reads totem state from the session, so the staged state is swapped in
            // for the call and restored in finally, even if validation throws.
            var stored = s.Totems;
            try { s.Totems = next.Totems; code = totems.ValidatePlan(s, totem); }
            finally { s.Totems = stored; }
            if (code != 0) return code;
            next.Totems.CurrentPlan = totem;
            // Markers are recomputed on the staged items at the current Unix millisecond time,
            // after the plan index has been switched.
            TotemService.ApplyMarkers(next.Items, next.Totems, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        }
        if (selected.TryGetValue(Emblem, out var emblem) && (emblem != next.Echoes.CurrentPlan
            || replaced?.Contains(Emblem) == true))
        {
            if ((code = emblems.ValidateGenrePlan(s, next.Echoes, emblem)) != 0) return code;
            // Emblem markers are likewise written onto the staged items only after validation
            // succeeds.
            emblems.ApplyGenreMarkers(next.Items, next.Echoes);
        }
        if (selected.TryGetValue(Pet, out var pet) && (pet != next.Pets.CurrentPlan
            || replaced?.Contains(Pet) == true) && (code = pets.ValidateGenrePlan(s, next.Pets, pet)) != 0) return code;
        if (selected.TryGetValue(Talent, out var talent) && (code = talents.ValidateGenrePlan(
            s, next.Talents, talent, replaced?.Contains(Talent) == true)) != 0) return code;
        return 0;
    }

    /// <summary>
    /// Replaces every session field the Stage mirrors with its staged counterpart, runs read, and
    /// restores the originals in finally, so services that read from the session see the proposed
    /// build. The Stage's own objects are swapped in, not copies. The session holds staged state
    /// while read runs, and every caller in this class reaches this method while holding
    /// CharacterService.Lock.
    /// </summary>
    private T WithProjection<T>(GameSession s, Stage next, Func<T> read)
    {
        // All ten originals are captured before the first assignment, so the finally block can
        // restore them even if an assignment or read throws partway.
        var progress = s.Progress; var attrs = s.StatPlans.Info; var skills = s.SkillPlans;
        var equipment = s.EquipmentPlans; var cards = s.CardPlans; var totems = s.Totems;
        var pets = s.Pets; var emblems = s.Emblems; var talents = s.SeasonTalent; var items = s.Items;
        try
        {
            s.Progress = next.Progress; s.StatPlans.Info = next.Attrs; s.SkillPlans = next.Skills;
            s.EquipmentPlans = next.Equipment; s.CardPlans = next.Cards; s.Totems = next.Totems;
            s.Pets = next.Pets; s.Emblems = next.Echoes; s.SeasonTalent = next.Talents; s.Items = next.Items;
            return read();
        }
        finally
        {
            s.Progress = progress; s.StatPlans.Info = attrs; s.SkillPlans = skills; s.EquipmentPlans = equipment;
            s.CardPlans = cards; s.Totems = totems; s.Pets = pets; s.Emblems = emblems; s.SeasonTalent = talents;
            s.Items = items;
        }
    }

    /// <summary>
    /// The stats map is copied inside the projection, so the result is detached before the session
    /// fields are restored.
    /// </summary>
    private Dictionary<int, long> Properties(GameSession s, Stage next) => WithProjection(s, next,
        () => new Dictionary<int, long>(character.Stats(s).Data));

    /// <summary>
    /// Power of the staged build, as computed by PowerService.GenrePower while the Stage is
    /// projected.
    /// </summary>
    private PowerUnit Power(GameSession s, Stage next) => WithProjection(s, next, () => power.GenrePower(s));

    /// <summary>
    /// Recomputes a slot's cached Property and Power by staging the given selection on a fresh
    /// Stage built from the session. If staging fails, the slot keeps its old figures and no error
    /// is reported. The Stage is discarded either way, so the session is not changed.
    /// </summary>
    private void RefreshPlan(GameSession s, DBGenrePlan plan, IReadOnlyDictionary<int, int> selected)
    {
        var next = new Stage(s, skills);
        if (StageSelection(s, next, selected) != 0) return;
        // Cleared before filling, so stat keys missing from the new result do not remain.
        plan.Property.Clear();
        foreach (var (key, value) in Properties(s, next)) plan.Property[key] = value;
        plan.Power = Power(s, next);
    }

    /// <summary>
    /// Consults cooldowns only for systems whose active index would change: skill, totem and
    /// emblem, in that order, and returns the first nonzero code. For example, a switch that
    /// changes only pets consults no cooldown at all.
    /// </summary>
    private int ApplyCooldownError(GameSession s, Stage next)
    {
        if (next.Skills.CurrentPlanIndex != s.SkillPlans.CurrentPlanIndex &&
            skills.PlanSwitchCooldownError(s) is var skill && skill != 0) return skill;
        if (next.Totems.CurrentPlan != s.Totems.CurrentPlan &&
            totems.PlanSwitchCooldownError(s) is var tot && tot != 0) return tot;
        if (next.Echoes.CurrentPlan != s.Emblems.CurrentPlan &&
            emblems.PlanSwitchCooldownError(s) is var em && em != 0) return em;
        return 0;
    }

    /// <summary>
    /// Edits or switches a plan slot. The slot's stored selection is overlaid with the request's
    /// ChildSystem entries, then staged and validated. With IsApply set, cooldowns are checked, the
    /// staged build is committed, and the slot becomes current; without it, only the genre blob
    /// with the edited slot is saved. The reply is sent while the lock is held.
    /// </summary>
    internal async Task SwitchAsync(GameSession s, SwitchGenrePlanReq req)
    {
        // Declared outside the lock so the hook at the end can run after release. It is set only
        // after CommitAsync has returned.
        var skillChanged = false;
        using (await CharacterService.Lock(s))
        {
            var genre = s.Genre;
            var reply = new SwitchGenrePlanResp { IsApply = req.IsApply, TargetPlan = req.TargetPlan };
            reply.ChildSystem.Add(req.ChildSystem);
            var code = Gate(s);
            // With a missing slot, the code below still builds an empty selection and a Stage, but
            // code is already nonzero, so nothing is staged or saved.
            if (code == 0 && !genre.GenreMap.SystemMap.TryGetValue(req.TargetPlan, out _))
                code = 82;
            var selected = genre.GenreMap.SystemMap.TryGetValue(req.TargetPlan, out var target)
                ? target.GenrePlans.ToDictionary(kv => kv.Key, kv => kv.Value) : new Dictionary<int, int>();
            // Request entries override stored ones; e.g. stored {1:0, 3:1} plus request {3:2}
            // gives {1:0, 3:2}.
            foreach (var (type, index) in req.ChildSystem) selected[type] = index;
            // Built even when code is already nonzero; it is only used while code is 0.
            var next = new Stage(s, skills);
            if (code == 0) code = StageSelection(s, next, selected);
            if (code == 0 && req.IsApply) code = ApplyCooldownError(s, next);
            if (code == 0)
            {
                // The edit goes to a clone, so session.Genre stays unchanged if saving fails.
                var updated = genre.Clone();
                var plan = updated.GenreMap.SystemMap[req.TargetPlan];
                plan.GenrePlans.Clear();
                foreach (var (type, index) in selected) plan.GenrePlans[type] = index;
                if (req.IsApply) updated.CurrentPlan = req.TargetPlan;
                // RefreshPlan stages the same selection again on its own fresh Stage built from
                // the unchanged session. The cached figures therefore come from a separate Stage,
                // not from the one that is committed.
                RefreshPlan(s, plan, selected);
                try
                {
                    if (req.IsApply)
                    {
                        // Compared before the commit, because CommitAsync's callback replaces
                        // s.SkillPlans with next.Skills, and afterwards the two would always
                        // match.
                        var changed = next.Skills.CurrentPlanIndex != s.SkillPlans.CurrentPlanIndex;
                        await CommitAsync(s, next, updated);
                        skillChanged = changed;
                    }
                    else await SaveGenreAsync(s, updated);
                }
                catch (Exception exc) when (exc is SqliteException or PersistenceException or InvalidOperationException)
                {
                    log.LogError(exc, "Genre build change failed for role {Role}", s.Role.Id);
                    // Only these three exception types map to 24. Any other exception leaves the
                    // handler before the reply is sent.
                    code = 24;
                }
            }
            reply.Result = code;
            // The reply goes out before the sync pushes, so the client receives the result first.
            await s.SendGameAsync(82806, reply);
            if (code == 0)
            {
                await SyncAsync(s);
                // Only an applied switch changes the subsystems, so only then are their individual
                // syncs published.
                if (req.IsApply) await PublishSyncAsync(s);
            }
        }
        // Runs after the using block, so this hook executes without CharacterService.Lock held.
        if (skillChanged) await skills.OnActivePlanChangedAsync(s);
    }

    /// <summary>
    /// Persists the staged build and the given genre state in one transaction. In the commit
    /// callback it swaps every staged object into the session and stamps switch times for the
    /// systems whose active index changed. The change flags are captured first, because the
    /// callback overwrites the session fields they compare against.
    /// </summary>
    private async Task CommitAsync(GameSession s, Stage next, DBGenre genre)
    {
        var role = s.Role.Id;
        var skillChanged = next.Skills.CurrentPlanIndex != s.SkillPlans.CurrentPlanIndex;
        var totemChanged = next.Totems.CurrentPlan != s.Totems.CurrentPlan;
        var emblemChanged = next.Echoes.CurrentPlan != s.Emblems.CurrentPlan;
        var talentChanged = next.Talents.CurPlanId != s.SeasonTalent.CurPlanId;
        // The stored historical season power only ever rises. It becomes the larger of its current
        // value and the emblem season power computed with the staged build projected onto the
        // session.
        next.Echoes.HistorySeasonPower = Math.Max(next.Echoes.HistorySeasonPower,
            WithProjection(s, next, () => emblems.GenrePower(s, next.Echoes).SeasonPower));
        var plan = roles.NewTransaction();
        // Diffs the live item list against the staged one. The returned receipt selects the long[]
        // that ApplyGuids uses in the callback.
        var itemReceipt = plan.ItemDelta(role, s.Items, next.Items);
        roles.SaveGenre(role, genre.ToByteArray(), plan);
        roles.SaveStatPlans(role, next.Attrs.ToByteArray(), plan);
        roles.SaveSkillPlans(role, next.Skills.ToByteArray(), plan);
        roles.SaveProgress(role, next.Progress, plan);
        roles.SaveEquipPlans(role, next.Equipment.ToByteArray(), plan);
        roles.SaveCardPlans(role, next.Cards.ToByteArray(), plan);
        roles.SaveTotems(role, next.Totems.ToByteArray(), plan);
        roles.SaveEmblems(role, JsonSerializer.SerializeToUtf8Bytes(next.Echoes), plan);
        roles.SavePets(role, next.Pets.ToByteArray(), plan);
        roles.SaveSeasonTalent(role, next.Talents.ToByteArray(), plan);
        // Adds an economy record to the transaction with a versioned snapshot of the genre, card,
        // totem and emblem state being written.
        plan.WithEconomy(character.FamilyEconomy(s, "cd13b/genre-apply", [], [],
            new { Version = 1, Genre = genre.ToByteArray(), Cards = next.Cards.ToByteArray(), Totems = next.Totems.ToByteArray(),
                next.Echoes }));
        await roles.CommitAsync(plan, "cd13b/genre-apply", receipts =>
        {
            // Guids from the item receipt are written onto the staged items before that list
            // becomes s.Items.
            ItemSnapshotWritePlan.ApplyGuids(next.Items, (long[])receipts[itemReceipt]);
            s.Genre = genre; s.Progress = next.Progress; s.StatPlans.Info = next.Attrs;
            s.SkillPlans = next.Skills; s.EquipmentPlans = next.Equipment; s.CardPlans = next.Cards;
            s.Totems = next.Totems; s.Emblems = next.Echoes; s.Pets = next.Pets;
            s.SeasonTalent = next.Talents; s.Items = next.Items;
            // One timestamp is used for all switch times stamped by this commit.
            var now = DateTime.UtcNow;
            if (skillChanged) s.SkillPlanSwitchUtc = now;
            if (totemChanged) s.TotemSwitchUtc = now;
            if (emblemChanged) s.EmblemPlanSwitchUtc = now;
            if (talentChanged) s.TalentPlanSwitchUtc = now;
        });
    }

    /// <summary>
    /// Pushes each subsystem's own sync after an applied build, one after another. Totem effects
    /// are refreshed after the totem sync, and the item change notice goes last.
    /// </summary>
    private async Task PublishSyncAsync(GameSession s)
    {
        await character.SyncStatPlansAsync(s); await skills.SyncAsync(s); await character.SyncEquipmentAsync(s);
        await character.GenreAppearanceChangedAsync(s); await cards.SyncGenrePlanAsync(s); await totems.SyncAsync(s);
        await totems.RefreshEffectsAsync(s); await pets.SyncGenrePlanAsync(s); await emblems.SyncGenrePlanAsync(s, s.EmblemPower);
        await talents.SyncGenrePlanAsync(s); await character.ItemsChangedAsync(s, true);
    }

    /// <summary>
    /// Renames one plan slot after the Gate, slot-existence and ValidName checks; the name is
    /// stored exactly as sent. Only SqliteException is caught here, so any other exception leaves
    /// before the reply is sent.
    /// </summary>
    internal async Task RenameAsync(GameSession s, GenreChangePlanNameReq req)
    {
        using var _ = await CharacterService.Lock(s);
        var code = Gate(s);
        if (code == 0 && (!s.Genre.GenreMap.SystemMap.ContainsKey(req.TargetIndex) || !ValidName(req.Name)))
            code = 82;
        if (code == 0)
        {
            var next = s.Genre.Clone();
            next.GenreMap.SystemMap[req.TargetIndex].PlanName = req.Name;
            // SyncAsync runs only if the save did not throw.
            try { await SaveGenreAsync(s, next); await SyncAsync(s); }
            catch (SqliteException exc)
            {
                log.LogWarning(exc, "Build rename failed"); code = 24;
            }
        }
        await s.SendGameAsync(82816, new GenreChangePlanNameResp { Result = code });
    }

    /// <summary>
    /// Previews stats for any selection without saving anything; the Stage is dropped after the
    /// reply. A failing selection replies with its error code and an empty Propertys map.
    /// </summary>
    internal async Task PropertyAsync(GameSession s, GenreGetPlanPropertyReq req)
    {
        using var _ = await CharacterService.Lock(s);
        var code = Gate(s);
        var next = new Stage(s, skills);
        if (code == 0) code = StageSelection(s, next, req.GenrePlans);
        var reply = new GenreGetPlanPropertyResp { Result = code };
        if (code == 0) foreach (var (key, value) in Properties(s, next)) reply.Propertys[key] = value;
        await s.SendGameAsync(82823, reply);
    }

    /// <summary>
    /// Power preview built the same way; on failure, Power is a default-constructed unit.
    /// </summary>
    internal async Task PowerAsync(GameSession s, GenrePlanPowerReq req)
    {
        using var _ = await CharacterService.Lock(s);
        var code = Gate(s);
        var next = new Stage(s, skills);
        if (code == 0) code = StageSelection(s, next, req.GenrePlans);
        await s.SendGameAsync(82825, new GenrePlanPowerResp
        { Result = code, Power = code == 0 ? Power(s, next) : new() });
    }

    /// <summary>
    /// Clears IsNewSeasonNtf in the stored genre and pushes the updated state.
    /// </summary>
    internal async Task SeasonAsync(GameSession s)
    {
        using var _ = await CharacterService.Lock(s);
        var code = Gate(s);
        if (code == 0)
        {
            var next = s.Genre.Clone(); next.IsNewSeasonNtf = false;
            try { await SaveGenreAsync(s, next); await SyncAsync(s); }
            catch (SqliteException exc)
            {
                log.LogWarning(exc, "Build season flag failed"); code = 24;
            }
        }
        await s.SendGameAsync(82826, new GenreSeasonResp { Result = code });
    }

    /// <summary>
    /// Sets SkillGenre on one attribute plan to a profession id, which must exist as a JobConfig
    /// row. Only the stat_plans blob is written, so no genre slot's cached Property or Power is
    /// recomputed here.
    /// </summary>
    internal async Task SchoolAsync(GameSession s, GenreAttrSettingSchoolReq req)
    {
        using var _ = await CharacterService.Lock(s);
        var code = Gate(s);
        if (code == 0 && (!s.StatPlans.Info.AllPlanBaseProperty.ContainsKey(req.PlanId)
            || data.Row("JobConfig", req.ProfessionId) is null)) code = 82;
        if (code == 0)
        {
            var next = s.StatPlans.Info.Clone(); next.AllPlanBaseProperty[req.PlanId].SkillGenre = req.ProfessionId;
            try
            {
                var plan = roles.NewTransaction();
                plan.RoleBlob(s.Role.Id, "stat_plans", next.ToByteArray());
                // s.StatPlans.Info is replaced only inside the commit callback.
                await roles.CommitAsync(plan, "cd13b/genre-school", _ => s.StatPlans.Info = next);
                await character.SyncStatPlansAsync(s);
            }
            catch (SqliteException exc)
            {
                log.LogWarning(exc, "Build school selection failed"); code = 24;
            }
        }
        await s.SendGameAsync(82827, new GenreAttrSettingSchoolResp
        { Result = code, PlanId = req.PlanId, ProfessionId = req.ProfessionId });
    }

    /// <summary>
    /// Reservation keys for an owned command. They are the acting role's WholeRole key and
    /// genre-seeker state entry, the same pair for other when it is positive, and the shared
    /// genre-codes registry entry when codes is set. Distinct is applied to the combined list.
    /// </summary>
    private static ReservationKey[] Keys(long role, long other, bool codes) =>
        new[] { ReservationKey.Role(role, "WholeRole"),
            ReservationKey.Entity("genre-seeker", role.ToString(), "state") }
            .Concat(other <= 0 ? [] : new[] { ReservationKey.Role(other, "WholeRole"),
                ReservationKey.Entity("genre-seeker", other.ToString(), "state") })
            .Concat(codes ? new[] { ReservationKey.Entity("genre-codes", "registry", "state") } : [])
            .Distinct().ToArray();

    /// <summary>
    /// When the session has an owner registry, the command runs inside a scope reserving the Keys
    /// set, with participants pinned before it starts. Without a registry, the command runs
    /// directly with no reservation.
    /// </summary>
    internal async Task RunOwnedAsync(GameSession session, Func<Task> command, long other = 0, bool codes = false)
    {
        var owners = session.Owners;
        if (owners is null) { await command(); return; }
        using var scope = await owners.EnterAsync("genre/command", Keys(session.Role.Id, other, codes));
        PinParticipants(session, other, scope.Context); await command();
    }
    /// <summary>
    /// Asserts that the scope belongs to this role and request, then pins the session's own owner
    /// and binds its presentation if it has one. The other role is pinned only when it is positive,
    /// not the caller, and present in the role store. Its presentation is bound only if that role
    /// has an online session with an attachment.
    /// </summary>
    private void PinParticipants(GameSession session, long other, OwnerContext context)
    {
        context.AssertRole(session.Role.Id);
        context.AssertRequest();
        if (session.Owner is { } role)
        {
            context.Pin(role);
            context.BindPresentation(session);
        }
        if (other <= 0 || other == session.Role.Id || roles.Get(other) is null) return;
        context.Pin(session.Owners!.Get(other));
        if (Online(other) is { Attachment: not null } peer) context.BindPresentation(peer);
    }

    /// <summary>
    /// Resolves the share code to a seeker, reserves keys for both roles and the code registry,
    /// then resolves the code again inside the scope. If the two lookups differ, the loop retries
    /// with the newer result, so the reserved seeker is the one RespondCodeAsync acts on.
    /// </summary>
    internal async Task RespondCodeRequestAsync(GameSession session, GenreResponseCodeReq request)
    {
        var owners = session.Owners;
        if (owners is null) { await RespondCodeAsync(session, request); return; }
        while (true)
        {
            var other = roles.FindGenreCode(request.Code, Now()) ?? 0;
            using var scope = await owners.EnterAsync("genre/code-response",
                Keys(session.Role.Id, other, codes: true));
            // continue leaves the block, so the using disposes this scope before the next
            // EnterAsync.
            if ((roles.FindGenreCode(request.Code, Now()) ?? 0) != other) continue;
            PinParticipants(session, other, scope.Context);
            await RespondCodeAsync(session, request);
            return;
        }
    }

    /// <summary>
    /// Writes the serialized genre only when it differs from the stored blob. When it is unchanged,
    /// session.Genre is assigned directly with no transaction; otherwise it is assigned in the
    /// commit callback.
    /// </summary>
    private async Task SaveGenreAsync(GameSession session, DBGenre next)
    {
        var bytes = next.ToByteArray();
        if (roles.BlobUnchanged(session.Role.Id, "genre", bytes)) { session.Genre = next; return; }
        var plan = roles.NewTransaction();
        plan.RoleBlob(session.Role.Id, "genre", bytes);
        await roles.CommitAsync(plan, "cd13b/genre-state", _ => session.Genre = next);
    }
    /// <summary>
    /// Sends a clone of the caller's responder-side ledger, or an empty one when none exists.
    /// </summary>
    internal Task MyRecommendationsAsync(GameSession session) =>
        session.SendGameAsync(82808, new GenreGetAllMyRecommendResp
        { MyRecommend = session.Genre.MyRecommend?.Clone() ?? new() });

    /// <summary>
    /// Replies with an empty response message, then pushes the full genre state through SyncAsync.
    /// </summary>
    internal async Task QueryRecommendationsAsync(GameSession session)
    {
        await session.SendGameAsync(82828, new GenreQueryAllOtherRecommendResp());
        await SyncAsync(session);
    }

    /// <summary>
    /// Unix seconds; share-code ExpireTime, PlanBeginTime and CommitTime all use this unit.
    /// </summary>
    private static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    /// <summary>
    /// Draws a six-digit decimal code from the cryptographic RNG (100000..999999, since the upper
    /// bound is exclusive) and returns the first one FindGenreCode reports as free at now. After 32
    /// taken draws it throws InvalidOperationException, which SeekAsync and CodeAsync map to 24.
    /// Nothing is reserved here; a code counts as taken only once the caller saves it.
    /// </summary>
    private string NewShareCode(long now)
    {
        for (var attempt = 0; attempt < 32; attempt++)
        {
            var value = RandomNumberGenerator.GetInt32(100_000, 1_000_000).ToString();
            if (roles.FindGenreCode(value, now) is null) return value;
        }
        throw new InvalidOperationException("Unable to reserve a unique Build share code");
    }

    /// <summary>
    /// First live session whose role id matches; sessions without a role are skipped through the
    /// null-conditional.
    /// </summary>
    private GameSession? Online(long roleId) => sessions.All().FirstOrDefault(s => s.Role?.Id == roleId);
    /// <summary>
    /// Detached copy of a role's genre: the online session's state cloned, else the stored blob
    /// parsed, else null. Returns null when the role is not in the role store. Edits to the result
    /// reach a live session only when PublishPairAsync assigns it.
    /// </summary>
    private DBGenre? Stored(long roleId) => roles.Get(roleId) is null ? null
        : Online(roleId)?.Genre?.Clone() ?? (roles.LoadGenre(roleId) is { } source ? DBGenre.Parser.ParseFrom(source) : null);

    /// <summary>
    /// Looks up a record in the responder-side ledger by seeker id, then by response id; null if
    /// either level is missing. The record returned is the object inside state itself, so edits to
    /// it change state.
    /// </summary>
    private static PlanGenreConcreteAndInfo? FindMy(DBGenre state, long seeker, long response) =>
        state.MyRecommend?.MyRecommendPlans.TryGetValue(seeker, out var ledger) == true
        && ledger.GenrePlans.TryGetValue(response, out var record) ? record : null;
    /// <summary>
    /// Mirror lookup in the seeker-side ledger, by responder id, then by response id.
    /// </summary>
    private static PlanGenreConcreteAndInfo? FindOther(DBGenre state, long responder, long response) =>
        state.OtherRecommend?.Recommend.TryGetValue(responder, out var ledger) == true &&
        ledger.GenrePlans.TryGetValue(response, out var record) ? record : null;
    /// <summary>
    /// Writes one record into both ledgers: under the responder in the seeker's OtherRecommend, and
    /// under the seeker in the responder's MyRecommend. Missing containers are created. Each side
    /// receives its own clone, so the two blobs never share a message instance.
    /// </summary>
    private static void Put(DBGenre seeker, DBGenre responder, long seekerId, long responderId,
        long responseId, PlanGenreConcreteAndInfo record)
    {
        seeker.OtherRecommend ??= new(); responder.MyRecommend ??= new();
        if (!seeker.OtherRecommend.Recommend.TryGetValue(responderId, out var seekerLedger))
            seeker.OtherRecommend.Recommend[responderId] = seekerLedger = new();
        if (!responder.MyRecommend.MyRecommendPlans.TryGetValue(seekerId, out var responderLedger))
            responder.MyRecommend.MyRecommendPlans[seekerId] = responderLedger = new();
        seekerLedger.GenrePlans[responseId] = record.Clone(); responderLedger.GenrePlans[responseId] = record.Clone();
    }

    /// <summary>
    /// Saves both roles' genre blobs in one transaction. Its callback assigns them to the sender
    /// and, if online, to the other role's session; both then get a full sync, and the other also
    /// gets a GenreUpdateNtf. The other session is looked up before the commit.
    /// </summary>
    private async Task PublishPairAsync(GameSession sender, DBGenre self, long otherId, DBGenre other)
    {
        var target = Online(otherId);
        var plan = roles.NewTransaction();
        plan.RoleBlob(sender.Role.Id, "genre", self.ToByteArray());
        plan.RoleBlob(otherId, "genre", other.ToByteArray());
        await roles.CommitAsync(plan, "cd13b/genre-pair", _ =>
        {
            sender.Genre = self;
            if (target is not null) target.Genre = other;
        });
        await SyncAsync(sender);
        if (target is not null)
        {
            await SyncAsync(target);
            await target.SendGameAsync(82822, new GenreUpdateNtf());
        }
    }

    /// <summary>
    /// Issues a new share code with the caller as seeker, storing the code and an expiry
    /// CodeLifetime ahead. SeekerId is narrowed with checked, so a role id above int.MaxValue
    /// raises OverflowException, which maps to 24. The code is replied as an int; int.Parse always
    /// receives six digits from NewShareCode.
    /// </summary>
    internal async Task SeekAsync(GameSession s)
    {
        var code = Gate(s);
        var share = 0;
        var now = Now();
        if (code == 0)
        {
            try
            {
                share = int.Parse(NewShareCode(now));
                var next = s.Genre.Clone();
                next.SeekerId = checked((int)s.Role.Id);
                next.CodeInfo = new() { CodeInfo = share.ToString(), ExpireTime = now + CodeLifetime };
                await SaveGenreAsync(s, next); await SyncAsync(s);
            }
            catch (Exception exc) when (exc is SqliteException or PersistenceException or InvalidOperationException or OverflowException)
            {
                log.LogWarning(exc, "Build seek code failed"); code = 24; share = 0;
            }
        }
        await s.SendGameAsync(82800, new GenreSeekerResp
        {
            Result = code, Name = code == 0 ? s.Role.Name : "", ZoneId = s.Role.Area, SeekerTime = now, SeekerCode = share
        });
    }

    /// <summary>
    /// Same steps as SeekAsync, but replies with the code as text and without a seeker name, zone
    /// or time.
    /// </summary>
    internal async Task CodeAsync(GameSession s)
    {
        var code = Gate(s);
        string code_text = "";
        if (code == 0)
        {
            try
            {
                var now = Now(); code_text = NewShareCode(now);
                var next = s.Genre.Clone();
                next.SeekerId = checked((int)s.Role.Id);
                next.CodeInfo = new() { CodeInfo = code_text, ExpireTime = now + CodeLifetime };
                await SaveGenreAsync(s, next); await SyncAsync(s);
            }
            catch (Exception exc) when (exc is SqliteException or PersistenceException or InvalidOperationException or OverflowException)
            {
                log.LogWarning(exc, "Build sharing code failed"); code = 24; code_text = "";
            }
        }
        await s.SendGameAsync(82807, new GenreSeekerCodeResp { Result = code, Code = code_text });
    }

    /// <summary>
    /// The caller answers a seeker identified by id, zone and code. The request is rejected if it
    /// targets the caller or an unknown seeker, or if the stored SeekerId or zone differs. It is
    /// also rejected if the stored code differs from CodeId in decimal form, or if the code has
    /// expired (ExpireTime at or before now). On success a new response id keys a fresh record in
    /// both ledgers.
    /// </summary>
    internal async Task RespondAsync(GameSession s, GenreResponserReq req)
    {
        var result = Gate(s);
        var response = 0;
        var responder = Stored(req.SeekUserId);
        if (result == 0 && (req.SeekUserId == s.Role.Id || responder is null || responder.SeekerId != req.SeekUserId ||
            req.AreaId != roles.Get(req.SeekUserId)?.Area ||
            responder.CodeInfo?.CodeInfo != req.CodeId.ToString() || responder.CodeInfo.ExpireTime <= Now())) result = 82;
        if (result == 0)
        {
            // The seeker's counter is bumped on the copy, e.g. 4 becomes 5. It is saved with the
            // pair, so each response to one seeker gets a new id.
            response = responder!.ResponseId + 1; responder.ResponseId = response;
            var next = s.Genre.Clone();
            var record = new PlanGenreConcreteAndInfo
            {
                PlanBeginTime = Now(),
                RougeInfo = new()
                {
                    SeekUserId = req.SeekUserId,
                    ResponserUserId = s.Role.Id,
                    ResponseId = response,
                    ZoneId = s.Role.Area,
                },
            };
            // The seeker's state goes first and the caller's second, matching Put's seeker and
            // responder parameters.
            Put(responder, next, req.SeekUserId, s.Role.Id, response, record);
            await PublishPairAsync(s, next, req.SeekUserId, responder);
        }
        await s.SendGameAsync(82801, new GenreResponserResp { Result = result, ResponseId = response,
            SeekUserId = req.SeekUserId });
    }

    /// <summary>
    /// Variant keyed only by share code. FindGenreCode gives the seeker id, with 0 when the lookup
    /// returns null, and a code belonging to the caller is rejected. Stored is dereferenced with !,
    /// so this relies on the returned role being present in the role store.
    /// </summary>
    private async Task RespondCodeAsync(GameSession s, GenreResponseCodeReq req)
    {
        var result = Gate(s);
        var response = 0; long seekerId = 0;
        seekerId = roles.FindGenreCode(req.Code, Now()) ?? 0;
        if (result == 0 && (seekerId == 0 || seekerId == s.Role.Id)) result = 82;
        if (result == 0)
        {
            var seeker = Stored(seekerId)!;
            response = seeker.ResponseId + 1; seeker.ResponseId = response;
            var next = s.Genre.Clone();
            Put(seeker, next, seekerId, s.Role.Id, response, new PlanGenreConcreteAndInfo { PlanBeginTime = Now(),
                RougeInfo = new() { SeekUserId = seekerId, ResponserUserId = s.Role.Id,
                    ResponseId = response, ZoneId = s.Role.Area } });
            await PublishPairAsync(s, next, seekerId, seeker);
        }
        await s.SendGameAsync(82812, new GenreResponseCodeResp { Result = result, ResponseId = response, SeekUserId = seekerId });
    }

    /// <summary>
    /// The responder fills in a recommendation's concrete plan. The record must exist in both the
    /// caller's MyRecommend and the seeker's OtherRecommend. Every item and pet it references must
    /// be owned by the caller, and ValidateOwnConcrete must accept it against the caller's own
    /// build. Gate is evaluated before the lock is taken.
    /// </summary>
    internal async Task SaveRecommendationAsync(GameSession s, GenreResponserSaveReq req)
    {
        var result = Gate(s);
        using (await CharacterService.Lock(s))
        {
            var seeker = Stored(req.SeekUserId); var next = s.Genre.Clone();
            var record = FindMy(next, req.SeekUserId, req.ResponseId);
            if (result == 0 && (seeker is null || record is null || FindOther(seeker, s.Role.Id, req.ResponseId) is null
                || req.Plan is null || !OwnsConcrete(s, req.Plan))) result = 82;
            if (result == 0) result = ValidateOwnConcrete(s, req.Plan);
            if (result == 0)
            {
                // record is the object inside next, as FindMy returns it uncloned, so these edits
                // are already in next before Put copies the record to both sides.
                record!.Plans = req.Plan.Clone(); record.NotWork = false;
                Put(seeker!, next, req.SeekUserId, s.Role.Id, req.ResponseId, record);
                await PublishPairAsync(s, next, req.SeekUserId, seeker!);
            }
        }
        await s.SendGameAsync(82803, new GenreResponserSaveResp { Result = result });
    }

    /// <summary>
    /// Checks that every nonzero item guid in the equipment, totem and emblem sections, and every
    /// positive card ItemGuid, is among the session's items. Every nonzero pet id in set-up or
    /// support pets must exist in ListPet. Null sections are skipped, and zero entries count as
    /// empty slots.
    /// </summary>
    private static bool OwnsConcrete(GameSession s, GenrePlanConcrete plan)
    {
        var itemIds = s.Items.Select(i => i.Guid).ToHashSet();
        if (plan.EquipPlan is not null && plan.EquipPlan.ItemsEquipGrid.Values.Any(id => id != 0 && !itemIds.Contains(id))) return false;
        if (plan.TotemPlan is not null && plan.TotemPlan.SetUpTotem.Values.Any(id => id != 0 && !itemIds.Contains(id))) return false;
        if (plan.EmblePlan is not null && plan.EmblePlan.SetUpEmblem.Values.Any(id => id != 0 && !itemIds.Contains(id))) return false;
        if (plan.PetPlan is not null && plan.PetPlan.SetUpPets.Values.Concat(plan.PetPlan.SupportPets.Values).Any(id =>
            id != 0 && s.Pets?.ListPet.ContainsKey(id) != true)) return false;
        if (plan.CardPlan is not null && plan.CardPlan.CardInfo.Values.SelectMany(g => g.CardSlotInfo.Values)
            .Any(card => card.ItemGuid > 0 && !itemIds.Contains(card.ItemGuid))) return false;
        return true;
    }

    /// <summary>
    /// Rebuilds a card plan from a donor pack using the receiver's own cards, visiting groups and
    /// holes in ascending key order. For each non-empty slot it picks the lowest-guid item in pack
    /// 3 with Grid at or below 0 that matches entry, attributes 502 and 530, bind type and bind
    /// expiry, and still has unused stack. Use is counted per guid, so a stack of 2 fills two
    /// identical slots and a third fails. Any unmatched slot makes the whole result null.
    /// </summary>
    private static DBStoragePlanInfo? OwnedCardPlan(DBStoragePack source, IReadOnlyList<InvItem> owned)
    {
        var clone = new DBStoragePlanInfo();
        var used = new Dictionary<long, int>();
        foreach (var (group, pack) in source.CardInfo.OrderBy(kv => kv.Key))
        {
            var card = new DBInsertCardInfo();
            foreach (var (hole, donor) in pack.CardSlotInfo.OrderBy(kv => kv.Key))
            {
                // Slots with entry 0 are left out of the rebuilt plan.
                if (donor.ItemEntry == 0) continue;
                var star = donor.ItemInfos.TryGetValue(502, out var stored) ? stored.LongVal : 0;
                var treasured = donor.ItemInfos.TryGetValue(530, out var storedTreasure) ? storedTreasure.LongVal : 0;
                // A donor without bind info is matched as not bound, with expiry 0.
                var bind = (int?)donor.ItemBindInfo?.ItemBindType ?? (int)ItemBindType.EitemBindTypeNotBind;
                var expire = donor.ItemBindInfo?.ExpireTimeStamp ?? 0;
                var match = owned.Where(i => i.Entry == donor.ItemEntry && i.Pack == 3
                    && i.Grid <= 0 && i.Stack > used.GetValueOrDefault(i.Guid) && (i.Attrs?.GetValueOrDefault(502) ?? 0) == star
                    && (i.Attrs?.GetValueOrDefault(530) ?? 0) == treasured && i.BindType == bind && i.BindExpire == expire)
                    .OrderBy(i => i.Guid).FirstOrDefault();
                if (match is null) return null;
                used[match.Guid] = used.GetValueOrDefault(match.Guid) + 1;
                // The slot takes the receiver's item values; the filter above already made them
                // equal to the donor's.
                card.CardSlotInfo[hole] = new() { ItemId = match.Entry, StarLevel = match.Attrs?.GetValueOrDefault(502) ?? 0,
                    Treasured = match.Attrs?.GetValueOrDefault(530) ?? 0,
                    ItemBindInfo = new() { ItemBindType = (ItemBindType)match.BindType, ExpireTimeStamp = match.BindExpire } };
            }
            clone.CardInfo[group] = card;
        }
        return clone;
    }

    /// <summary>
    /// Validates a concrete plan by staging each present section into a spare sub-plan of a
    /// throwaway Stage and running the same validators a switch uses. Attributes and skills go to
    /// index 0. Equipment, emblems and pets go to whichever of 0 and 1 is not current, and cards to
    /// whichever of 1 and 2 is not current. A plan with no section at all returns 82. Nothing is
    /// saved.
    /// </summary>
    private int ValidateOwnConcrete(GameSession s, GenrePlanConcrete concrete)
    {
        if (concrete.SkillPlan is null && concrete.AttrPointPlan is null && concrete.EquipPlan is null
            && concrete.CardPlan is null && concrete.TotemPlan is null && concrete.EmblePlan is null
            && concrete.PetPlan is null && concrete.SeasonTalentPlan is null) return 82;
        var next = new Stage(s, skills);
        if (concrete.AttrPointPlan is not null)
        {
            next.Attrs.AllPlanBaseProperty[0] = concrete.AttrPointPlan.Clone();
            if (character.StageStatPlan(next.Attrs, next.Progress, 0) is var code && code != 0) return code;
        }
        if (concrete.SkillPlan is not null)
        {
            next.Skills.SkillAssignPlans[0] = concrete.SkillPlan.Clone();
            if (skills.StageSkillPlan(s, next.Skills, next.Progress, 0) is var code && code != 0) return code;
        }
        if (concrete.EquipPlan is not null)
        {
            // E.g. a current equipment plan of 0 stages into 1; any other current value stages
            // into 0.
            var target = next.Equipment.CurrentEquipPlan == 0 ? 1 : 0;
            next.Equipment.EquipPlans[target] = concrete.EquipPlan.Clone();
            // Zero-valued grid entries are removed, so the staged plan holds only occupied slots.
            foreach (var key in next.Equipment.EquipPlans[target].ItemsEquipGrid
                .Where(kv => kv.Value == 0).Select(kv => kv.Key).ToArray())
                next.Equipment.EquipPlans[target].ItemsEquipGrid.Remove(key);
            if (character.StageEquipmentPlan(next.Equipment, next.Items, target, next.Progress, false) is var code && code != 0) return code;
        }
        if (concrete.CardPlan is not null)
        {
            // Card plans are numbered from 1: a current plan of 1 stages into 2, anything else
            // into 1.
            var target = next.Cards.CurrentPlan == 1 ? 2 : 1;
            var cardPlan = OwnedCardPlan(concrete.CardPlan, next.Items);
            if (cardPlan is null) return 150;
            next.Cards.StoragePlans[target] = cardPlan;
            if (cards.StageGenrePlan(s, next.Cards, next.Items, target, false) is var code && code != 0) return code;
        }
        if (concrete.TotemPlan is not null)
        {
            // Totems are only validated as a selection; nothing is staged for them.
            if (totems.ValidateSelection(s, concrete.TotemPlan) is var code && code != 0) return code;
        }
        if (concrete.EmblePlan is not null)
        {
            var target = next.Echoes.CurrentPlan == 0 ? 1 : 0;
            next.Echoes.Plans[target] = new() { Slots = concrete.EmblePlan.SetUpEmblem
                .Where(kv => kv.Value != 0).ToDictionary(kv => kv.Key, kv => kv.Value) };
            if (emblems.ValidateGenrePlan(s, next.Echoes, target) is var code && code != 0) return code;
        }
        if (concrete.PetPlan is not null)
        {
            var target = next.Pets.CurrentPlan == 0 ? 1 : 0;
            next.Pets.SetupPlans[target] = concrete.PetPlan.Clone();
            foreach (var key in next.Pets.SetupPlans[target].SetUpPets
                .Where(kv => kv.Value == 0).Select(kv => kv.Key).ToArray())
                next.Pets.SetupPlans[target].SetUpPets.Remove(key);
            foreach (var key in next.Pets.SetupPlans[target].SupportPets
                .Where(kv => kv.Value == 0).Select(kv => kv.Key).ToArray())
                next.Pets.SetupPlans[target].SupportPets.Remove(key);
            if (pets.ValidateGenrePlan(s, next.Pets, target) is var code && code != 0) return code;
        }
        // Talent nodes are not staged. Each node needs a non-negative level and a
        // SeasonTalentConfig row, and its level cannot exceed the highest level the caller holds
        // for that node across all talent plans (0 when there are none). E.g. levels 3 and 5 in
        // two plans allow at most 5.
        if (concrete.SeasonTalentPlan is not null && concrete.SeasonTalentPlan.TalentNodes.Any(kv =>
            kv.Value.CurrentLevel < 0 || data.Row("SeasonTalentConfig", kv.Key) is null ||
            kv.Value.CurrentLevel > (s.SeasonTalent?.Plan.Values
                .Select(p => p.TalentNodes.GetValueOrDefault(kv.Key)?.CurrentLevel ?? 0).DefaultIfEmpty().Max() ?? 0)))
            return 6265;
        return 0;
    }

    /// <summary>
    /// The responder sets a recommendation's name, under ValidName rules, and its explanation,
    /// which must have no control characters and at most 200 runes. The record is then written to
    /// both sides.
    /// </summary>
    internal async Task RenameRecommendationAsync(GameSession s, GenreResponserNameSaveReq req)
    {
        var result = Gate(s);
        var seeker = Stored(req.SeekUserId); var next = s.Genre.Clone(); var record = FindMy(next, req.SeekUserId, req.ResponseId);
        if (result == 0 && (seeker is null || record is null || !ValidName(req.PlanName)
            || req.PlanExplain.Any(char.IsControl) || req.PlanExplain.EnumerateRunes().Count() > 200)) result = 82;
        if (result == 0)
        {
            // RougeInfo is created when missing, so the name can be set.
            record!.RougeInfo ??= new();
            record.RougeInfo.PlanName = req.PlanName; record.RougeInfo.PlanExplain = req.PlanExplain;
            Put(seeker!, next, req.SeekUserId, s.Role.Id, req.ResponseId, record);
            await PublishPairAsync(s, next, req.SeekUserId, seeker!);
        }
        await s.SendGameAsync(82824, new GenreResponserNameSaveResp { Result = result });
    }

    /// <summary>
    /// Marks a filled-in recommendation as committed at the current time, after checking again that
    /// the caller owns everything it references. ApplyRecommendationAsync accepts only records with
    /// HaveCommited set.
    /// </summary>
    internal async Task SendRecommendationAsync(GameSession s, GenreResponserSendPlanReq req)
    {
        var result = Gate(s);
        var seeker = Stored(req.SeekUserId); var next = s.Genre.Clone(); var record = FindMy(next, req.SeekUserId, req.ResponseId);
        if (result == 0 && (seeker is null || record?.Plans is null || !OwnsConcrete(s, record.Plans))) result = 82;
        if (result == 0)
        {
            record!.HaveCommited = true; record.CommitTime = Now();
            Put(seeker!, next, req.SeekUserId, s.Role.Id, req.ResponseId, record);
            await PublishPairAsync(s, next, req.SeekUserId, seeker!);
        }
        await s.SendGameAsync(82802, new GenreResponserSendPlanResp { Result = result });
    }

    /// <summary>
    /// The responder removes one response from both ledgers. FindMy has confirmed the caller's
    /// entry exists, while the seeker's path is indexed directly, so it relies on the seeker's
    /// OtherRecommend holding the mirrored entry.
    /// </summary>
    internal async Task DeleteRecommendationAsync(GameSession s, GenreResponserDeleteReq req)
    {
        var result = Gate(s); var seeker = Stored(req.SeekerUserId); var next = s.Genre.Clone();
        if (result == 0 && (seeker is null || FindMy(next, req.SeekerUserId, req.ResponseId) is null)) result = 82;
        if (result == 0)
        {
            next.MyRecommend.MyRecommendPlans[req.SeekerUserId].GenrePlans.Remove(req.ResponseId);
            seeker!.OtherRecommend.Recommend[s.Role.Id].GenrePlans.Remove(req.ResponseId);
            await PublishPairAsync(s, next, req.SeekerUserId, seeker!);
        }
        await s.SendGameAsync(82804, new GenreResponserDeleteResp { Result = result });
    }

    /// <summary>
    /// Seeker-side counterpart: removes the response from the caller's OtherRecommend and from the
    /// responder's MyRecommend under the caller's id.
    /// </summary>
    internal async Task DeleteSeekerAsync(GameSession s, GenreSeekerDeleteReq req)
    {
        var result = Gate(s); var responder = Stored(req.ResponseUserId); var next = s.Genre.Clone();
        if (result == 0 && (responder is null || FindOther(next, req.ResponseUserId, req.ResponseId) is null)) result = 82;
        if (result == 0)
        {
            next.OtherRecommend.Recommend[req.ResponseUserId].GenrePlans.Remove(req.ResponseId);
            responder!.MyRecommend.MyRecommendPlans[s.Role.Id].GenrePlans.Remove(req.ResponseId);
            await PublishPairAsync(s, next, req.ResponseUserId, responder!);
        }
        await s.SendGameAsync(82805, new GenreSeekerDeleteResp { Result = result });
    }

    /// <summary>
    /// Only checks that the response exists in the caller's seeker ledger. The reply carries just
    /// the result, and the data arrives through the SyncAsync push that follows on success.
    /// </summary>
    internal async Task OthersAsync(GameSession s, GenreGetAllOtherRecommendReq req)
    {
        var result = Gate(s);
        if (result == 0 && FindOther(s.Genre, req.ResponseUserID, req.ResponseId) is null) result = 82;
        await s.SendGameAsync(82809, new GenreGetAllOtherRecommendResp { Result = result });
        if (result == 0) await SyncAsync(s);
    }

    /// <summary>
    /// The responder fetches a recommendation's concrete plan together with the seeker's profile,
    /// items and pets. Items are sorted into maps by the emblem check first, then by pack: 2 to
    /// Equipitems, 3 to Carditems, 4 to Totemitems; other packs are left out.
    /// </summary>
    internal async Task ConcreteAsync(GameSession s, GenreGetMyRecConcretePlanReq req)
    {
        var result = Gate(s); var record = FindMy(s.Genre, req.SeekerUserId, req.ResponseId);
        var user = roles.Get(req.SeekerUserId);
        if (result == 0 && (record?.Plans is null || user is null)) result = 82;
        var reply = new GenreGetMyRecConcretePlanResp { Result = result };
        if (result == 0)
        {
            reply.PlanInfo = record!.Clone();
            reply.SeekerInfo = new DBUserGenreData { UserId = user!.Id, Zoneid = user.Area, Job = user.Career,
                Lv = user.Level, Sex = user.Sex };
            foreach (var item in items.Load(user.Id))
            {
                var info = character.ItemInfoOf(item);
                if (EmblemService.IsEmblem(data, item.Entry)) reply.SeekerInfo.Embleitems[item.Guid] = info;
                else switch (item.Pack)
                {
                    case 2: reply.SeekerInfo.Equipitems[item.Guid] = info; break;
                    case 3: reply.SeekerInfo.Carditems[item.Guid] = info; break;
                    case 4: reply.SeekerInfo.Totemitems[item.Guid] = info; break;
                }
            }
            // Pets come from the live session when one exists, else from the stored blob; a
            // missing or empty blob adds no pets.
            var pet = Online(user.Id)?.Pets?.ToByteArray() ?? roles.LoadPets(user.Id);
            if (pet is { Length: > 0 }) foreach (var (id, data) in DBPetInfo.Parser.ParseFrom(pet).ListPet)
                    reply.SeekerInfo.ListPet[id] = data.Clone();
        }
        await s.SendGameAsync(82810, reply);
    }

    /// <summary>
    /// The seeker applies a committed recommendation to one of their plan slots. Each chosen
    /// section of the donor plan overwrites the receiving sub-plan on a Stage, with item references
    /// remapped to the seeker's own items. The selection is then staged with those types forced as
    /// replaced and the cooldowns are checked. Finally the build is committed and the slot becomes
    /// current.
    /// </summary>
    internal async Task ApplyRecommendationAsync(GameSession s, GenreSeekerApplyPlanReq req)
    {
        bool skillChanged = false;
        using (await CharacterService.Lock(s))
        {
            var result = Gate(s);
            var reply = new GenreSeekerApplyPlanResp(); reply.ChildType.Add(req.ChildType);
            var record = FindOther(s.Genre, req.ResponseUserId, req.ResponseId);
            if (result == 0 && (!s.Genre.GenreMap.SystemMap.ContainsKey(req.PlanId) || record?.HaveCommited != true
                || record.Plans is null || record.RougeInfo?.SeekUserId != s.Role.Id
                || record.RougeInfo.ResponserUserId != req.ResponseUserId)) result = 82;
            var selected = s.Genre.GenreMap.SystemMap.TryGetValue(req.PlanId, out var currentPlan)
                ? currentPlan.GenrePlans.ToDictionary(kv => kv.Key, kv => kv.Value) : new Dictionary<int, int>();
            // The chosen types are those with value 1 in ChildType or, when ChildType is empty,
            // every key of SystemType. E.g. ChildType {1:1, 3:0} chooses only skills, and an empty
            // ChildType with SystemType {2:0, 5:1} chooses attributes and totems.
            var chosen = req.ChildType.Count != 0
                ? req.ChildType.Where(kv => kv.Value == 1).Select(kv => kv.Key)
                : req.SystemType.Keys;
            var types = chosen.ToArray();
            // Each chosen type must be 1..8 and present in SystemType, which supplies the
            // receiving index. ChildType values other than 0 or 1 are rejected even for types that
            // are not chosen.
            if (result == 0 && (types.Length == 0 || types.Any(type => type is < Skill or > 8 || !req.SystemType.ContainsKey(type))
                || req.ChildType.Values.Any(v => v is not 0 and not 1))) result = 82;
            var next = new Stage(s, skills);
            // Donor items are loaded only while the request is still valid, from the responder's
            // live session if there is one, else from storage, and are cloned into a guid-keyed
            // map.
            var donorItems = result == 0 ? (Online(req.ResponseUserId)?.Items ?? items.Load(req.ResponseUserId))
                .ToDictionary(i => i.Guid, i => i.Clone()) : new Dictionary<long, InvItem>();
            var used = new HashSet<long>();
            // Maps a donor item guid to one of the seeker's staged items with the same entry and a
            // positive stack, preferring the identical guid, then the lowest guid. Each seeker
            // item is used at most once across every type in this request, as tracked by used.
            // Returns 0 when the guid is not a donor item or no match is left, and callers turn
            // that into 150.
            long DonorCopy(long donorGuid)
            {
                if (!donorItems.TryGetValue(donorGuid, out var donor)) return 0;
                var match = next.Items.Where(i => i.Entry == donor.Entry && i.Stack > 0 && !used.Contains(i.Guid))
                    .OrderBy(i => i.Guid == donorGuid ? 0 : 1).ThenBy(i => i.Guid).FirstOrDefault();
                if (match is null) return 0;
                used.Add(match.Guid);
                return match.Guid;
            }
            if (result == 0)
            {
                var concrete = record!.Plans!;
                foreach (var type in types)
                {
                    // selected records the receiving index for every chosen type, so
                    // StageSelection activates it.
                    var index = req.SystemType[type]; selected[type] = index;
                    switch (type)
                    {
                        case Skill:
                            // Skill sub-plans are a list, so the index must be in range; the other
                            // systems use maps and need the key to exist.
                            if (concrete.SkillPlan is not null && index >= 0 && index < next.Skills.SkillAssignPlans.Count)
                                next.Skills.SkillAssignPlans[index] = concrete.SkillPlan.Clone();
                            else result = 82;
                            break;
                        case Attr:
                            if (concrete.AttrPointPlan is not null && next.Attrs.AllPlanBaseProperty.ContainsKey(index))
                                next.Attrs.AllPlanBaseProperty[index] = concrete.AttrPointPlan.Clone();
                            else result = 82;
                            break;
                        case Equip:
                            if (concrete.EquipPlan is not null && next.Equipment.EquipPlans.ContainsKey(index))
                            {
                                var copiedEquipment = concrete.EquipPlan.Clone();
                                foreach (var key in copiedEquipment.ItemsEquipGrid.Keys.ToArray())
                                    if (copiedEquipment.ItemsEquipGrid[key] == 0)
                                        copiedEquipment.ItemsEquipGrid.Remove(key);
                                    else
                                    {
                                        var copy = DonorCopy(copiedEquipment.ItemsEquipGrid[key]);
                                        // This break only leaves the loop over grid keys; the
                                        // result check after the loop then leaves the switch.
                                        if (copy == 0) { result = 150; break; }
                                        copiedEquipment.ItemsEquipGrid[key] = copy;
                                    }
                                if (result != 0) break;
                                next.Equipment.EquipPlans[index] = copiedEquipment;
                            }
                            else result = 82;
                            break;
                        case Card:
                            if (concrete.CardPlan is not null && next.Cards.StoragePlans.ContainsKey(index))
                            {
                                var cardPlan = OwnedCardPlan(concrete.CardPlan, next.Items);
                                if (cardPlan is null) { result = 150; break; }
                                next.Cards.StoragePlans[index] = cardPlan;
                            }
                            else result = 82;
                            break;
                        case Totem:
                            if (concrete.TotemPlan is not null && next.Totems.TotemPlans.ContainsKey(index))
                            {
                                var copied = concrete.TotemPlan.Clone();
                                // Zero totem entries are kept as they are, unlike equipment, where
                                // they are removed.
                                foreach (var key in copied.SetUpTotem.Keys.ToArray()) if (copied.SetUpTotem[key] != 0)
                                    {
                                        var copy = DonorCopy(copied.SetUpTotem[key]);
                                        if (copy == 0) { result = 150; break; }
                                        copied.SetUpTotem[key] = copy;
                                    }
                                if (result != 0) break;
                                next.Totems.TotemPlans[index] = copied;
                            }
                            else result = 82;
                            break;
                        case Emblem:
                            if (concrete.EmblePlan is not null && next.Echoes.Plans.ContainsKey(index))
                            {
                                // The fresh emblem plan keeps only nonzero positions, each
                                // remapped to a seeker item.
                                var copied = new EmblemService.Plan();
                                foreach (var (position, donor) in concrete.EmblePlan.SetUpEmblem)
                                {
                                    if (donor == 0) continue;
                                    var copy = DonorCopy(donor);
                                    if (copy == 0) { result = 150; break; }
                                    copied.Slots[position] = copy;
                                }
                                if (result != 0) break;
                                next.Echoes.Plans[index] = copied;
                            }
                            else result = 82;
                            break;
                        case Pet:
                            if (concrete.PetPlan is not null && next.Pets.SetupPlans.ContainsKey(index))
                            {
                                // Pet ids are copied without remapping; StageSelection validates
                                // them later, because Pet is in the replaced set.
                                next.Pets.SetupPlans[index] = concrete.PetPlan.Clone();
                                foreach (var key in next.Pets.SetupPlans[index].SetUpPets
                                    .Where(kv => kv.Value == 0).Select(kv => kv.Key).ToArray())
                                    next.Pets.SetupPlans[index].SetUpPets.Remove(key);
                                foreach (var key in next.Pets.SetupPlans[index].SupportPets
                                    .Where(kv => kv.Value == 0).Select(kv => kv.Key).ToArray())
                                    next.Pets.SetupPlans[index].SupportPets.Remove(key);
                            }
                            else result = 82;
                            break;
                        case Talent:
                            if (concrete.SeasonTalentPlan is not null && next.Talents.Plan.TryGetValue(index, out var talentPlan))
                            {
                                // Every donor node must already exist in the receiving talent
                                // plan, and its level must not exceed the seeker's level there;
                                // e.g. seeker level 2 with donor level 3 yields 6265.
                                if (concrete.SeasonTalentPlan.TalentNodes.Any(kv => kv.Value.CurrentLevel < 0 ||
                                    !talentPlan.TalentNodes.ContainsKey(kv.Key) || kv.Value.CurrentLevel
                                        > talentPlan.TalentNodes[kv.Key].CurrentLevel)) result = 6265;
                                else next.Talents.Plan[index] = concrete.SeasonTalentPlan.Clone();
                            }
                            else result = 82;
                            break;
                        default: result = 82; break;
                    }
                    // Stops at the first failing type; the switch has already ended, so this break
                    // leaves the foreach.
                    if (result != 0) break;
                }
            }
            // Passing the chosen types as replaced forces re-staging even when the receiving index
            // is already active, since its contents were just overwritten.
            if (result == 0) result = StageSelection(s, next, selected, types.ToHashSet());
            if (result == 0) result = ApplyCooldownError(s, next);
            if (result == 0)
            {
                var updated = s.Genre.Clone(); var plan = updated.GenreMap.SystemMap[req.PlanId];
                plan.GenrePlans.Clear();
                foreach (var (type, index) in selected) plan.GenrePlans[type] = index;
                plan.Property.Clear();
                // Unlike SwitchAsync, the cached figures come from the same Stage that is
                // committed.
                foreach (var kv in Properties(s, next)) plan.Property[kv.Key] = kv.Value;
                plan.Power = Power(s, next); updated.CurrentPlan = req.PlanId;
                try
                {
                    // Overwriting the skill sub-plan counts as a change, so the hook runs even
                    // when the active skill index stays the same.
                    var changed = types.Contains(Skill) || next.Skills.CurrentPlanIndex != s.SkillPlans.CurrentPlanIndex;
                    await CommitAsync(s, next, updated);
                    skillChanged = changed;
                }
                catch (Exception exc) when (exc is SqliteException or PersistenceException or InvalidOperationException)
                {
                    log.LogWarning(exc, "Genre recommendation commit failed");
                    result = 24;
                }
            }
            reply.Result = result;
            await s.SendGameAsync(82813, reply);
            if (result == 0) { await SyncAsync(s); await PublishSyncAsync(s); }
        }
        // As in SwitchAsync, the hook runs after the lock has been released.
        if (skillChanged) await skills.OnActivePlanChangedAsync(s);
    }
}
