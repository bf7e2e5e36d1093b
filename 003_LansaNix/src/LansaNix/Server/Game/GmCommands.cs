/*
 * Takes GM input from two entry points, '!' chat lines and the client's GM panel request, and
 * answers each with a text reply. Chat lines pass through RunAsync, which may hand the work to the
 * game loop, then RunAdmittedAsync, which chooses a realm-reserved session run or an economic
 * request, and then RunCoreAsync, which checks the account and looks the first word up in the
 * lazily built command table. Panel requests go through PanelAsync, which answers capability
 * probes, runs GMCombinationConfig presets step by step, or runs a single op. An op number is
 * tried by HandledOpAsync, then CharacterOpAsync, CombatOpAsync and PresetOpAsync, and each
 * returns null to pass it on. Format, index, argument and overflow exceptions become usage or
 * bad-parameter replies instead of failing the request.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Server.Data;
using Config = LansaNix.Server.Data.Config;

namespace LansaNix.Server.Game;

/// <summary>
/// GM test commands: the '!' chat commands and the client's GM panel ops (GeneralGMProcReq, numbered by its gm_type
/// enum), limited to the accounts in <see cref="ServerOptions.GmAccounts"/>. Replies go back as broadcast notices or
/// as the panel's GeneralGMProcRsp; test aids live in memory until the next start.
/// </summary>
public sealed class GmCommands(
    IOptions<ServerOptions> options, GameData data, SessionRegistry sessions, CharacterService character,
    SceneService scene, TaskService tasks, IServiceProvider services, Microsoft.Extensions.Logging.ILogger<GmCommands> log)
{
    /// <summary>
    /// Panel op numbers. Each is compared with (int)req.GmType and with the numbers OpNumber
    /// resolves from the gm_type enum, so a constant only takes effect when it equals the number
    /// the client sends for that op.
    /// </summary>
    private const int OpStrengthen = 4, OpRefine = 5, OpResetAttrPnt = 9, OpDropPool = 26, OpGvgReset = 51,
        OpCreateMultiRole = 54, OpSetServerTime = 62, OpSetServerOpenDay = 63, OpDumpServerLevelInfo = 64,
        OpSendMailPerson = 70, OpSendMailSystemByCfgId = 71, OpSendMailSystemByCustom = 72, OpRevokeSystemMail = 73,
        OpShowLocation = 79, OpFlyToTarget = 83, OpDungeonCmd = 93, OpGuild = 94, OpTask = 99, OpEnterDungeon = 108, OpAllSkillsMax = 110,
        OpPrintBarroom = 134, OpSetBarroomInfo = 136, OpAddBarroomToDayStayTimes = 141,
        OpSetMoveVerify = 186, OpSetRoleAttr = 301;
    /// <summary>
    /// Values of the quest op's first parameter. TaskAsync maps them onto TaskService verbs:
    /// abandon and delete both drop, reset drops and then accepts, and submit and complete both
    /// finish the quest.
    /// </summary>
    private const int TaskAccept = 0, TaskAbandon = 1, TaskReset = 2, TaskSubmit = 3, TaskComplete = 4, TaskDelete = 5;
    /// <summary>
    /// Function id that GuildAsync passes to FunctionService.IsOpen before it creates a guild.
    /// </summary>
    private const int GuildFunction = 13;
    /// <summary>
    /// Battle-panel op numbers for CombatOpAsync. That switch is reached only after
    /// CharacterOpAsync returns null, so a number that also appeared in CharacterOpAsync's switch
    /// would never get here.
    /// </summary>
    private const int OpChangeHp = 23, OpAddNpc = 27, OpKillEntity = 30, OpDumpEntityAttr = 32, OpSetEntityAttr = 33,
        OpChangeEntityAttr = 34, OpAddBuff = 35, OpRemoveBuff = 36, OpNoCd = 52, OpDamageFix = 53, OpReloadSkillBlueprint = 58,
        OpShowBuff = 76, OpShowAttr = 77, OpUnlimit = 80, OpCastSkill = 81, OpTargetCastSkill = 82, OpOpenLog = 92,
        OpSetEntityCamp = 95, OpBattle = 20000;
    /// <summary>
    /// Attribute ids that Attributes writes into a monster's sheet from its template.
    /// SetAttributeAsync refuses AttrLevel for players and points them to GmSetLevel.
    /// </summary>
    private const int AttrMaxSp = 102, AttrLevel = 2002;
    /// <summary>
    /// Set once HookGmAttributes has added its provider to character.ExtraAttributes. Without this
    /// flag every player attribute set would add one more provider to that list.
    /// </summary>
    private bool _gmAttributesHooked;


    /// <summary>
    /// Returns null for any op not in its switch, which lets HandledOpAsync try CombatOpAsync and
    /// then PresetOpAsync. When parameters are too few or do not parse, an exception is thrown, and
    /// the caller turns it into a reply. For example, OpTask with only "0" fails on args[1] with
    /// IndexOutOfRangeException.
    /// </summary>
    private async Task<string> CharacterOpAsync(GameSession s, int op, string[] args)
    {

        switch (op)
        {
            case OpResetAttrPnt:
                await character.ResetStatsAsync(s);
                return "Stat points of the current plan reset.";
            case OpAllSkillsMax:
                // Any first parameter other than "0", including an empty one, passes true. "0"
                // passes false. The !skillsmax command supplies "1" when it is given no words.
                return await services.GetRequiredService<SkillService>().GmLearnAllAsync(s, Arg(args, 0) != "0");
            case OpStrengthen or OpRefine:
                // One helper serves both ops. The refine flag is true only for OpRefine.
                return await EquipLevelAsync(s, op == OpRefine, args);
            case OpSetRoleAttr:
                return SetRoleAttr(args);
            case OpTask:
                // The first parameter is the state code and the second is the quest id. For
                // example, panel text "0,100" splits into ["0","100"] and accepts quest 100.
                return await TaskAsync(s, I(args[0]), L(args[1]));
            case OpEnterDungeon:
                return await EnterDungeonAsync(s, L(args[0]));
            case OpDungeonCmd:
                return await DungeonCmdAsync(s, args);
            case OpGuild:
                return await GuildAsync(s, args);
            case OpSendMailPerson:
                return await MailPersonAsync(s, args);
            case OpSendMailSystemByCfgId:
                // The first parameter is the MailConfig id. The optional second one is the expiry
                // that MailExpiry reads: empty or 0 means no end, a number means days, and any
                // other text is parsed as a date.
                return await MailAllByTemplateAsync(I(args[0]), MailExpiry(Arg(args, 1)));
            case OpSendMailSystemByCustom:
                return await MailAllCustomAsync(s, args);
            case OpRevokeSystemMail:
                return $"GM op {OpLabel(op)}: the emulator keeps no record of server-wide mail to revoke (each letter lives only in its mailbox).";
            case OpDropPool:
                return await DropPoolAsync(s, L(args[0]));
            case OpShowLocation:
            {
                // The instance suffix is added only when the session is in an instance, so in the
                // open world the reply ends at the line number.
                string instance = s.InstanceId != 0 ? $" instance {s.InstanceId}" : "";
                // The invariant culture keeps '.' as the decimal separator whatever the host
                // culture. F1 rounds coordinates to one decimal, and F0 rounds the facing to whole
                // units.
                return string.Create(CultureInfo.InvariantCulture, $"Scene {s.SceneEntry} {data.MapName(s.SceneEntry)} line {s.LineNumber}{instance} at {s.Position.X:F1} {s.Position.Y:F1} {s.Position.Z:F1} face {s.Face:F0}");
            }
            case OpFlyToTarget:
                return await FlyToAsync(s, L(args[0]));
            case OpGvgReset:
                return await GvgAsync(s, Arg(args, 0));
            case OpDumpServerLevelInfo:
                // ServerDay is an optional delegate. When it is not set, day stays null and the
                // reply says "unknown".
                int? day = character.ServerDay?.Invoke();
                return $"Server day {day?.ToString(CultureInfo.InvariantCulture) ?? "unknown"}, server level {character.ServerLevel()}, " +
                    $"level cap {character.MaxLevel} (no day-based cap: owner decision, all content open).";
            case OpSetServerTime:
                return $"GM op {OpLabel(op)}: the emulator runs on the host clock; one shared server time for every session cannot be set from the panel.";
            case OpSetServerOpenDay:
                return $"GM op {OpLabel(op)}: the open day counts from the season start (SeasonService), which the panel does not set; see !seasonnext.";
            case OpCreateMultiRole:
                return $"GM op {OpLabel(op)}: the emulator creates roles only through an account's own login, not in batches.";
            case OpSetMoveVerify:
                return $"GM op {OpLabel(op)}: movement verification is the host's ServerOptions.WalkCheck ('{options.Value.WalkCheck}'), not a per-role switch.";
            // Op 134 and every op from 136 through 141, including 137 to 140, are forwarded
            // unchanged with their raw op number and args. TavernService decides the reply.
            case OpPrintBarroom or (>= OpSetBarroomInfo and <= OpAddBarroomToDayStayTimes):
                return await services.GetRequiredService<TavernService>().GmOpAsync(s, op, args);
            default:
                // Null here means "not a character op", not a failure. HandledOpAsync moves on to
                // the combat ops.
                return null;
        }
    }

    /// <summary>True for the event test commands (siege, twpoint, mvp other than goto), which run as economic requests.</summary>
    internal static bool IsEventOwnerCommand(string line)
    {
        // Only '!' lines can qualify. The command word is compared without regard to case. "!siege
        // open" and a bare "!mvp" return true, while "!mvp goto 5" returns false. RunAdmittedAsync
        // uses the result to choose the economic-request path over the realm-reserved session run.
        if (!line.StartsWith('!')) return false;
        string[] parts = line[1..].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return parts.Length != 0 &&
            (parts[0].Equals("siege", StringComparison.OrdinalIgnoreCase) ||
             parts[0].Equals("twpoint", StringComparison.OrdinalIgnoreCase) ||
             (parts[0].Equals("mvp", StringComparison.OrdinalIgnoreCase) &&
              (parts.Length < 2 || !parts[1].Equals("goto", StringComparison.OrdinalIgnoreCase))));
    }

    /// <summary>
    /// Returns "" past the end of args instead of throwing. Callers read "" as the default for an
    /// optional parameter.
    /// </summary>
    private static string Arg(string[] args, int index) => index < args.Length ? args[index] : "";

    /// <summary>
    /// Sets the strengthen or refine level of an equipment slot (1 weapon, 2 armor, 3 cloak, 4 shoes, 5/6 accessories)
    /// through EquipmentService.
    /// </summary>
    private async Task<string> EquipLevelAsync(GameSession s, bool refine, string[] args)
    {
        // An absent slot throws IndexOutOfRangeException, which the panel turns into a
        // bad-parameters reply.
        int slot = I(args[0]);
        // The level defaults to 1 when the second parameter is absent or empty. For example, "3,"
        // splits with TrimEntries into ["3",""] and sets level 1.
        int level = Arg(args, 1) is { Length: > 0 } l ? I(l) : 1;
        // Checked before the list below is built, so only slots 1 to 6 reach EquipmentService.
        if (slot is < 1 or > 6) throw new ArgumentException("slot 1 weapon, 2 armor, 3 cloak, 4 shoes, 5 left / 6 right accessory");
        // Slot 1 sends the two positions [1, 2], and any other slot sends slot + 1. For example,
        // slot 2 sends [3] and slot 6 sends [7].
        int[] items = slot == 1 ? [1, 2] : [slot + 1];
        // A null result from GmSetLevelAsync means that level does not exist for the slot, and it
        // becomes the "No ... level" reply.
        return await services.GetRequiredService<EquipmentService>().GmSetLevelAsync(s, items, level, refine) ??
            $"No {(refine ? "refine" : "strengthen")} level {level} for slot {slot}.";
    }

    /// <summary>
    /// GMRoleAttrSet rows (school * 1000 + level) have no columns in the client export, so the op only reports whether
    /// the row exists.
    /// </summary>
    private string SetRoleAttr(string[] args)
    {
        // Builds the row id as school * 1000 + level. For example, school 3 and level 50 give
        // 3050. Either parameter being absent throws IndexOutOfRangeException.
        long id = L(args[0]) * 1000 + L(args[1]);
        // Only the row's presence is checked. No attribute is changed either way.
        if (data.Row("GMRoleAttrSet", id) is not null)
            return $"GM op {OpLabel(OpSetRoleAttr)}: GMRoleAttrSet {id} has no columns in the client export " +
                "(a server-side table), so the attribute set is unknown.";
        return $"No GMRoleAttrSet row {id} (school {args[0]}, level {args[1]}).";
    }

    /// <summary>The quest op through TaskService's own rules.</summary>
    private async Task<string> TaskAsync(GameSession s, int state, long id)
    {
        // The quest id is checked against TaskConfig before any state changes, so an unknown id
        // never reaches TaskService.
        if (data.Row("TaskConfig", id) is null)
            return $"No quest {id}.";

        switch (state)
        {
            case TaskAccept:
                return await services.GetRequiredService<TaskService>().GmAsync(s, "accept", id);
            case TaskAbandon or TaskDelete:
                return await services.GetRequiredService<TaskService>().GmAsync(s, "drop", id);
            case TaskReset:
                // The drop result is discarded. The reply for a reset is whatever the following
                // accept returns.
                await services.GetRequiredService<TaskService>().GmAsync(s, "drop", id);
                return await services.GetRequiredService<TaskService>().GmAsync(s, "accept", id);
            case TaskSubmit or TaskComplete:
                // Status is null when the session has no quest data or no entry for this id. For
                // submit, that counts as not running.
                Romsg.TaskState? status = s.Tasks?.Infos.GetValueOrDefault(id)?.Status;
                // Submit requires the quest to be running or finished. Complete does not check
                // its state.
                if (state == TaskSubmit && status is not (Romsg.TaskState.Running or Romsg.TaskState.Finish))
                    return $"Quest {id} is not running.";
                // Submit and complete send the same "done" verb. They differ only in the status
                // check above.
                return await services.GetRequiredService<TaskService>().GmAsync(s, "done", id);
            default:
                // Surfaces as "Bad parameters for op ..." with this text, because PanelAsync and
                // CombinationAsync catch ArgumentException.
                throw new ArgumentException("state 0 accept, 1 abandon, 2 reset, 3 submit, 4 complete, 5 delete");
        }
    }

    /// <summary>Requests entry to a dungeon by its DungeonConfig id; the 30400 reply carries the result.</summary>
    private async Task<string> EnterDungeonAsync(GameSession s, long dungeon)
    {
        // The dungeon id is checked against DungeonConfig so that an unknown id is answered here
        // instead of by DungeonService.
        if (data.Row("DungeonConfig", dungeon) is null)
            return $"No dungeon {dungeon}.";
        // EnterAsync gets the same request shape the client sends. Its own reply to the client
        // reports success or failure, so this method only acknowledges the request.
        await services.GetRequiredService<DungeonService>().EnterAsync(s, new Romsg.EnterDungeonReq { SceneEntry = dungeon });
        return $"Dungeon {dungeon}: entry requested; the 30400 reply carries the result.";
    }

    /// <summary>dungeon enter &lt;id&gt; enters a dungeon; leave leaves the current instance.</summary>
    private async Task<string> DungeonCmdAsync(GameSession s, string[] args)
    {
        // Panel params always hold at least one element, because splitting "" gives [""]. An empty
        // or unknown word falls to the default branch and throws.
        switch (args[0].ToLowerInvariant())
        {
            // The guard needs a non-empty second word. "enter" alone falls through to the next
            // case, which names the panel op to use instead.
            case "enter" when Arg(args, 1) is { Length: > 0 } id:
                return await EnterDungeonAsync(s, L(id));
            case "enter":
                return "Enter needs a dungeon id: use GmEnterDungeon.";
            // Leaving is attempted only from an instance. An InstanceId of 0 gets the "Not in a
            // dungeon" reply.
            case "leave" when s.InstanceId != 0:
                await services.GetRequiredService<DungeonService>().LeaveAsync(s);
                return "Dungeon left.";
            case "leave":
                return "Not in a dungeon.";
            default:
                throw new ArgumentException("enter|leave");
        }
    }

    /// <summary>
    /// GmOpGuild create,&lt;name&gt;: creates a guild for the role with the first default-unlocked create icons; the
    /// league debug hooks are not supported.
    /// </summary>
    private async Task<string> GuildAsync(GameSession s, string[] args)
    {
        // These three words are answered with a pointer and never throw, so a preset step using
        // them is recorded as a result, not an error.
        if (args[0].ToLowerInvariant() is "leaguematch" or "guildleague" or "loadleaguedebugjson")
            return $"GmOpGuild {args[0].ToLowerInvariant()}: an original league debug hook the emulator does not have; see !league register|fill|status.";
        // Anything other than "create" followed by a non-empty name throws, which produces a
        // bad-parameters reply.
        if (args[0].ToLowerInvariant() is not "create" || args.Length < 2 || args[1].Length == 0)
            throw new ArgumentException("create,<guild name>");
        // Panel params were split on commas, so the name is joined back with commas. For example,
        // "create,Red,Blue" creates guild "Red,Blue". TrimEntries has already removed spaces
        // around each comma.
        string name = string.Join(',', args[1..]);
        var guilds = services.GetRequiredService<Accounts.GuildStore>();
        var current = guilds.ForRole(s.Role.Id);
        // A role already in a guild is stopped before any function or icon checks.
        if (current is not null) return $"Already in guild {current.Name} ({current.Id}).";
        if (!services.GetRequiredService<FunctionService>().IsOpen(s, GuildFunction))
            return "The guild function is not open for this role yet.";
        // CreateShow and DefaultUnlock set, the first row of each kind wins
        var icons = Config.GuildIconConfig.All(data).Where(i => i.CreateShow != 0 && i.DefaultUnlock == 1).ToList();
        // Type 1 rows supply the background and type 2 rows supply the icon. FirstOrDefault leaves
        // 0 when no row of that type passes the filter.
        var icon = new Romsg.GuildHeadIcon
        {
            BackgroundType = icons.Where(i => i.Type == 1).Select(i => i.Id).FirstOrDefault(),
            IconType = icons.Where(i => i.Type == 2).Select(i => i.Id).FirstOrDefault(),
        };
        // CreateInstantAsync reports failures to the client itself. The store is read again
        // afterwards to learn the outcome.
        await services.GetRequiredService<GuildService>().CreateInstantAsync(s, new Romsg.GuildCreateReq { Name = name, Icon = icon });
        // A null lookup after the create call means the guild was not created, and the reply
        // points to the client's own failure message.
        var created = guilds.ForRole(s.Role.Id);
        return created is not null ? $"Guild {created.Name} ({created.Id}) created."
            : $"Guild {name} not created; the 32210 reply carries the reason.";
    }

    /// <summary>
    /// GmSendMailPerson: one letter to the GM (title, body, type 1 system or 3 guild, expiry, goods kind and value).
    /// </summary>
    private async Task<string> MailPersonAsync(GameSession s, string[] args)
    {
        // Parameters by position: 0 is the title, 1 the body, 2 the mail type (system by default),
        // 4 the expiry, 5 the goods kind and 6 the goods value. Only the system and guild types
        // get past the check below.
        int type = Arg(args, 2) is { Length: > 0 } t ? I(t) : (int)Romsg.MailType.MailTypeSystem;
        if (type is not ((int)Romsg.MailType.MailTypeSystem or (int)Romsg.MailType.MailTypeGuild))
            throw new ArgumentException("mail type 1 system or 3 guild");
        // Goods are resolved before sending. A bad kind or value throws here, so no letter is
        // created.
        var goods = MailGoods(s, Arg(args, 5), Arg(args, 6));
        // The letter goes to the GM's own role. The returned id is echoed in the reply.
        string id = await services.GetRequiredService<MailService>().SendRawAsync(s.Role.Id, args[0], Arg(args, 1), goods, "RO3",
            MailExpiry(Arg(args, 4)), type);
        // With goods, the reply lists each count, name and id, for example "Mail 7 delivered with
        // 2 Potion (501).".
        return $"Mail {id} delivered" + (goods.Count > 0 ? " with " + Goods(goods.Select(g => (g.Entry, g.Count))) + "." : ".");
    }

    /// <summary>A MailConfig row, addressed to every online role.</summary>
    private async Task<string> MailAllByTemplateAsync(int template, DateTimeOffset? expiresAt)
    {
        // An unknown template id is answered before any letter is sent.
        if (data.Row("MailConfig", template) is null) return $"No MailConfig {template}.";
        var mail = services.GetRequiredService<MailService>();
        // The recipients are taken as a list once, so roles that log in while the loop runs are
        // not included and the count in the reply matches the list.
        var roles = OnlineRoles();
        // An AwardResolutionException from any letter ends the loop, and the reply reports only
        // that error instead of a delivery count.
        try
        {
            foreach (var target in roles)
                await mail.SendTemplateAsync(target.Role.Id, template, expiresAt);
        }
        catch (AwardResolutionException ex)
        {
            return $"MailConfig {template}: {ex.Message}.";
        }
        return $"MailConfig {template} delivered to {roles.Count} online roles.";
    }

    /// <summary>
    /// One custom letter to every online role, its own title and body. Each recipient gets her own copy, with goods
    /// rolled for her.
    /// </summary>
    private async Task<string> MailAllCustomAsync(GameSession sender, string[] args)
    {
        var mail = services.GetRequiredService<MailService>();
        DateTimeOffset? expiresAt = MailExpiry(Arg(args, 4));
        // Run once for the sender only to validate the kind and value. The result is discarded, so
        // an error is reported once before any recipient is mailed.
        MailGoods(sender, Arg(args, 5), Arg(args, 6)); // a goods error surfaces once, not per recipient
        var roles = OnlineRoles();
        foreach (var target in roles)
            await mail.SendRawAsync(target.Role.Id, args[0], Arg(args, 1), MailGoods(target, Arg(args, 5), Arg(args, 6)), "RO3", expiresAt);
        return $"Mail delivered to {roles.Count} online roles.";
    }

    /// <summary>
    /// Only sessions with both a role and progress loaded count as online roles for mass mail.
    /// </summary>
    private List<GameSession> OnlineRoles() =>
        sessions.All().Where(o => o.Role != null && o.Progress != null).ToList();

    /// <summary>
    /// Attachment goods: kind 0 a drop pool (rolled bound), 1 an item (id[:count], default 1), 2 an award row
    /// (AwardConfig, rolled bound).
    /// </summary>
    private List<MailService.Attachment> MailGoods(GameSession recipient, string kind, string value)
    {
        // An empty kind or value means a letter without attachments, not an error.
        if (kind.Length == 0 || value.Length == 0) return [];
        var rewards = services.GetRequiredService<RewardService>();
        switch (I(kind))
        {
            case 0:
                if (data.Row("DropPoolConfig", L(value)) is null) throw new ArgumentException("no drop pool " + value);
                // Each rolled triple becomes an attachment, with its three parts passed in the
                // same order.
                return rewards.RollPoolBound(L(value), recipient.Progress).Select(g => new MailService.Attachment(g.Item1, g.Item2, g.Item3)).ToList();
            case 1:
                // Any of ':', ';', '|' or '*' separates id and count. For example, "501:3" and
                // "501*3" both give item 501 × 3, and "501" alone gives a count of 1.
                string[] parts = value.Split(':', ';', '|', '*');
                int item = I(parts[0]);
                int count = parts.Length > 1 ? I(parts[1]) : 1;
                // An unknown item or a count of zero or less is refused before an attachment is
                // built.
                if (data.Row("ItemConfig", item) is null || count <= 0) throw new ArgumentException("no item " + value);
                return [new MailService.Attachment(item, count, 0)];
            case 2:
                // The award row is checked against AwardConfig before rolling, so RollAwardBound
                // only sees known ids.
                if (data.Row("AwardConfig", L(value)) is null) throw new ArgumentException("no award " + value);
                return rewards.RollAwardBound(L(value), recipient).Select(g => new MailService.Attachment(g.Item1, g.Item2, g.Item3)).ToList();
            default:
                throw new ArgumentException("reward kind 0 drop pool, 1 item, 2 award");
        }
    }

    /// <summary>A letter's lifetime: empty or 0 never ends, a number is days from now, anything else a date.</summary>
    private static DateTimeOffset? MailExpiry(string text)
    {
        // "" and "0" both mean the letter never expires.
        if (text.Length == 0 || text == "0") return null;
        // NumberStyles.None accepts plain digits only. "7" gives UTC now plus 7 days. "-1" or
        // "1.5" does not parse as days and is read as a date instead.
        if (int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out int days))
            return DateTimeOffset.UtcNow.AddDays(days);
        // A date without an offset is taken as host local time. Unparsable text throws
        // FormatException, which the panel reports as bad parameters.
        return DateTimeOffset.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
    }

    /// <summary>Rolls a drop pool for the role and grants the goods bound.</summary>
    private async Task<string> DropPoolAsync(GameSession s, long pool)
    {
        // The pool id is checked against DropPoolConfig before any roll.
        var row = data.Row("DropPoolConfig", pool);
        if (row == null) return $"No drop pool {pool}.";
        var rolled = services.GetRequiredService<RewardService>().RollPoolBound(pool, s.Progress);
        // An empty roll returns before GrantBoundAsync, so nothing is granted.
        if (rolled.Count == 0) return $"Drop pool {pool} dropped nothing.";
        await character.GrantBoundAsync(s, rolled);
        // The reply lists the goods as count, name and id, for example "Drop pool 9: 2 Potion
        // (501).".
        return $"Drop pool {pool}: {Goods(rolled.Select(g => (g.Item1, g.Item2)))}.";
    }

    /// <summary>
    /// Each pair becomes "count name (entry)", and the pairs are joined with ", ".
    /// </summary>
    private string Goods(IEnumerable<(int Entry, int Count)> goods)
        => string.Join(", ", goods.Select(g => $"{g.Count} {data.ItemName(g.Entry)} ({g.Entry})"));

    /// <summary>
    /// Flies to a role, a live unit or a placed NPC: within the same map by teleport, to a public map by warp.
    /// </summary>
    private async Task<string> FlyToAsync(GameSession s, long uid)
    {
        // The GM's own id is answered directly, without a search.
        if (uid == s.Role!.Id) return "That is you.";
        // The search order is online role, then live world unit, then placed NPC, and the first
        // match wins. A placed NPC is given a public map key on the GM's current line, so it
        // counts as the same map only when the GM is on that public line.
        ValueTuple<Maps.RuntimeMapKey, long, float, float, float>? target = sessions.All().FirstOrDefault(o => o.Role?.Id == uid) is { } other
            ? (other.RuntimeMap, other.SceneEntry, other.Position.X, other.Position.Y, other.Position.Z)
            : services.GetRequiredService<Maps.World>().AllUnits().FirstOrDefault(u => u.Uid == uid) is { } unit
                ? (unit.RuntimeMap, unit.SceneEntry, unit.X, unit.Y, unit.Z)
                : services.GetRequiredService<Maps.WorldData>().Npc(uid) is { } npc
                    ? (Maps.RuntimeMapKey.Public(npc.SceneEntry, s.LineNumber), npc.SceneEntry, npc.X, npc.Y, npc.Z)
                    : null;
        // Null means no source knew the uid.
        if (target is not { } found) return $"No entity {uid}.";
        var (runtimeMap, sceneEntry, x, y, z) = found;
        // On the same runtime map the GM is teleported in place and keeps the current facing.
        if (runtimeMap == s.RuntimeMap)
        {
            await scene.TeleportInMapAsync(s, new Maps.MapPoint(x, y, z, s.Face));
        }
        else if (runtimeMap.Kind == Maps.RuntimeMapKind.PublicLine)
        {
            // WarpAsync throws ArgumentException when the warp is refused, and the panel reports
            // that as bad parameters.
            await WarpAsync(s, sceneEntry, x, z);
        }
        else
        {
            // Targets in a private instance are not followed.
            return $"Entity {uid} is in a private instance of {sceneEntry}.";
        }
        // Only x and z are reported, because the height comes from the target's scene.
        return string.Create(CultureInfo.InvariantCulture, $"Flew to {uid}: scene {sceneEntry} at {x:F1} {z:F1}.");
    }

    private async Task<string> GvgAsync(GameSession s, string arg)
    {
        // Only open, close and state are forwarded. Any other word, including an empty one, gets
        // the explanatory reply.
        string sub = arg.ToLowerInvariant();
        if (sub is not ("open" or "close" or "state"))
            return $"GmGVGReset {arg}: the siege runs on its own timeline; the panel maps only open (and !siege close|state).";
        // Runs "!siege <sub>" through RunAsync, so the account check and owner scheduling apply as
        // they do for typed chat. Siege is an event-owner command, so it takes the
        // economic-request path.
        await RunAsync(s, "!siege " + sub, loopbackTool: false);
        // RunAsync may return before the siege command runs, so its outcome arrives later as a
        // separate notice.
        return $"Siege {sub} requested (test aid !siege {sub}); the result follows as a notice.";
    }

    /// <summary>
    /// These properties resolve the service on every access instead of holding it in a field.
    /// </summary>
    private CombatService Combat => services.GetRequiredService<CombatService>();
    private BuffService Buffs => services.GetRequiredService<BuffService>();
    private MonsterService Monsters => services.GetRequiredService<MonsterService>();
    private Maps.World World => services.GetRequiredService<Maps.World>();

    /// <summary>A battle-panel operation, or null when the op is not one of them.</summary>
    private async Task<string> CombatOpAsync(GameSession s, int op, string[] args)
    {
        // Target parameters sit at a different index for each op, and Target treats an absent or 0
        // target as the GM. Returns null when the op is not a battle op, so PresetOpAsync gets its
        // turn.
        switch (op)
        {
            case OpChangeHp:
                // The target is at index 0, the heal amount at 1 and the damage at 2. Absent
                // amounts read as 0.
                return await ChangeHpAsync(Target(s, args, 0), NumArg(args, 1), NumArg(args, 2));

            case OpAddNpc:
                return await AddNpcAsync(s, I(args[0]));

            case OpKillEntity:
                return await KillAsync(Target(s, args, 0));

            case OpDumpEntityAttr:
                // Attribute 0 dumps every non-zero attribute of the target at index 0.
                return ShowAttributes(Target(s, args, 0), 0);
            case OpShowAttr:
                // Here the attribute id comes first and the target second, which is the reverse of
                // OpDumpEntityAttr.
                return ShowAttributes(Target(s, args, 1), (int)NumArg(args, 0));

            case OpSetEntityAttr:
            case OpChangeEntityAttr:
                // Both ops share one handler. For OpChangeEntityAttr the value is added to the
                // current attribute, and otherwise it replaces it.
                return await SetAttributeAsync(Target(s, args, 0), I(args[1]), L(args[2]), delta: op == OpChangeEntityAttr);

            case OpAddBuff:
                // The buff id is at index 0, the duration in milliseconds at 1 and the target at
                // 2.
                return await AddBuffAsync(s, Target(s, args, 2), I(args[0]), (int)NumArg(args, 1));
            case OpRemoveBuff:
                // The buff id is at index 0, the target at 1, a non-zero flag at 2 that asks for
                // stack-limited removal, and the stack count at 3.
                return await RemoveBuffAsync(Target(s, args, 1), I(args[0]), NumArg(args, 2) != 0, (int)NumArg(args, 3));
            case OpShowBuff:
                return ShowBuffs(Target(s, args, 0));

            case OpNoCd:
                return await SwitchAsync(s, GmCombatSwitches.NoCooldown, NumArg(args, 0) != 0);
            case OpDamageFix:
                return await SwitchAsync(s, GmCombatSwitches.FixedDamage, NumArg(args, 0) != 0);
            case OpUnlimit:
                // Index 1 picks the kind and index 0 switches it on or off. Kind 1 toggles
                // no-cooldown. Kind 0, including an absent kind, and kind 2 toggle the unlimited
                // switch.
                return NumArg(args, 1) switch
                {
                    1 => await SwitchAsync(s, GmCombatSwitches.NoCooldown, NumArg(args, 0) != 0),
                    0 or 2 => await SwitchAsync(s, GmCombatSwitches.Unlimited, NumArg(args, 0) != 0),
                    _ => throw new ArgumentException("kind 1 (no cooldown) or 2 (invincible, no costs)"),
                };

            case OpCastSkill:
                // The GM casts as itself, so the target is also the GM.
                return await CastAsync(s, new Entity(s, null, s.Role!.Id), I(args[0]));
            case OpTargetCastSkill:
                return await CastAsync(s, Target(s, args, 1), I(args[0]));
            case OpSetEntityCamp:
                return await SetCampAsync(Target(s, args, 0), (int)NumArg(args, 1));

            case OpReloadSkillBlueprint:
                // These three ops are acknowledged with an explanation, so a preset that uses them
                // records a result instead of a skipped step.
                return "GmReloadSkillBlueprint: skills are read from the exported client data at start; restart the server to reload them.";
            case OpOpenLog:
                return "GmOpenLog: the emulator has no per-type battle logs to switch; combat goes to the server log (Logging settings).";
            case OpBattle:
                return "GmBattle: the emulator resolves skill areas without debug shapes, so there is no damage range snapshot to draw.";
            default:
                return null;
        }
    }

    /// <summary>
    /// Player is set for an online role and Unit for a world unit. Both are null when nothing with
    /// the uid was found, and the uid is kept for messages.
    /// </summary>
    private readonly record struct Entity(GameSession? Player, Maps.WorldUnit? Unit, long Uid);

    private Entity Target(GameSession s, string[] args, int index)
    {
        long uid = NumArg(args, index);
        // Uid 0, including an absent parameter, or the GM's own id targets the GM. For example,
        // OpKillEntity with an empty parameter kills the GM.
        if (uid == 0 || uid == s.Role?.Id) return new Entity(s, null, s.Role?.Id ?? 0);
        var player = sessions.All().FirstOrDefault(o => o.Role?.Id == uid);
        if (player != null) return new Entity(player, null, uid);
        // The GM's current scene is searched first, then every map. Other roles take priority over
        // units with the same uid.
        var unit = World.Map(s.WorldScene).Units.FirstOrDefault(u => u.Uid == uid)
            ?? World.AllUnits().FirstOrDefault(u => u.Uid == uid);
        return new Entity(null, unit, uid);
    }

    /// <summary>
    /// Returns 0 for an absent or empty parameter. Non-numeric text throws FormatException through
    /// L.
    /// </summary>
    private static long NumArg(string[] args, int index) => index < args.Length && args[index].Length > 0 ? L(args[index]) : 0;

    /// <summary>
    /// A role shows its name, a monster shows its NPC name with its uid, and any other unit shows
    /// "unit &lt;uid&gt;".
    /// </summary>
    private string Name(Entity e) => e.Player?.Role?.Name ?? (e.Unit is Maps.MonsterUnit m
        ? $"{Monsters.NpcName(m.Template.NpcId)} ({m.Uid})" : $"unit {e.Uid}");

    /// <summary>
    /// Separates "found but of a kind this op cannot handle" from "found nowhere". Players without
    /// progress and non-monster units take the first message.
    /// </summary>
    private static string Missing(Entity e) => e.Player != null || e.Unit != null
        ? $"Entity {e.Uid} is not a player or a monster."
        : $"No entity {e.Uid} online or on a map.";

    /// <summary>Adds heal to and removes damage from an entity's HP (capped at the maximum); reaching 0 kills it.</summary>
    private async Task<string> ChangeHpAsync(Entity e, long heal, long damage)
    {
        // Both amounts must be zero or more. A reduction is given as damage, not as a negative
        // heal.
        if (heal < 0 || damage < 0) throw new ArgumentException("heal and damage are amounts of 0 or more");
        if (e.Player is { Progress: not null } p)
        {
            if (p.Dead) return Name(e) + " is dead.";
            // Attribute 2000 is the HP value that SetHpSpAsync sets and this reply reads.
            long before = character.Stats(p)[2000];
            // Decimal keeps the sum from overflowing. For example, 500 + long.MaxValue − 0 fits in
            // decimal and is clamped to long.MaxValue on the next line.
            decimal after = (decimal)before + heal - damage;
            // A result of 0 or less goes through KillAsync instead of setting HP to 0.
            if (after <= 0) return await KillAsync(e);
            await character.SetHpSpAsync(p, (long)Math.Min(after, long.MaxValue), null);
            // HP is read back after the set, so the reply shows the value SetHpSpAsync kept.
            return $"{Name(e)} HP {before} -> {character.Stats(p)[2000]}.";
        }
        if (e.Unit is Maps.MonsterUnit m)
        {
            if (m.Dead) return Name(e) + " is dead.";
            long before = m.Hp;
            decimal after = (decimal)before + heal - damage;
            if (after <= 0) return await KillAsync(e);
            // A monster's HP is capped here at its template MaxHp. For example, 900 + 500 with
            // MaxHp 1000 becomes 1000.
            m.Hp = (long)Math.Min(after, m.Template.MaxHp);
            // Viewers of the monster get message 31048 with its new HP so their bars update.
            await World.ToUnitViewersAsync(m, 31048u, MonsterService.Hp(m));
            return $"{Name(e)} HP {before} -> {m.Hp}.";
        }
        return Missing(e);
    }

    private async Task<string> KillAsync(Entity e)
    {
        if (e.Player is { Progress: not null } p)
        {
            if (p.Dead) return Name(e) + " is already dead.";
            await Combat.KillPlayerAsync(p);
            // Dead is checked again after KillPlayerAsync. A role that did not die is reported as
            // changing maps.
            return p.Dead ? Name(e) + " killed." : Name(e) + " is changing maps; try again.";
        }
        if (e.Unit is Maps.MonsterUnit m)
        {
            if (m.Dead) return Name(e) + " is already dead.";
            await Monsters.KillAsync(m);
            // Monsters.KillAsync is used directly, and the reply says no rewards are given.
            return Name(e) + " killed (no rewards).";
        }
        return Missing(e);
    }

    /// <summary>Spawns one monster NPC 4 m ahead of the GM, facing back at them.</summary>
    private async Task<string> AddNpcAsync(GameSession s, int npc)
    {
        if (Monsters.Template(npc) == null) return $"NPC {npc} is not a monster.";
        // Face is in degrees and converted to radians. The spot is 4 units ahead: face 0 adds 4 to
        // z, and face 90 adds 4 to x. The spawn faces Face + 180, back toward the GM.
        double yaw = s.Face * Math.PI / 180d;
        var spot = new Maps.MapPoint(s.Position.X + (float)Math.Sin(yaw) * 4f, s.Position.Y,
            s.Position.Z + (float)Math.Cos(yaw) * 4f, s.Face + 180);
        // A null unit from SpawnSingleAsync means the spawn failed at that spot.
        if (await Monsters.SpawnSingleAsync(s.RuntimeMap, npc, spot, 10_000, 10_000, null, true) is not { } unit)
            return $"Could not spawn {npc} here.";
        return $"Spawned {Monsters.NpcName(npc)} ({npc}, uid {unit.Uid}).";
    }

    /// <summary>
    /// Players return their stat sheet, and monsters return their combat stats with max SP, current
    /// HP (0 when dead) and level written in from the template. Returns null for anything else,
    /// which callers report through Missing.
    /// </summary>
    private Dictionary<int, long> Attributes(Entity e)
    {
        if (e.Player is { Progress: not null } p)
            return character.Stats(p).Data;
        if (e.Unit is not Maps.MonsterUnit m)
            return null;
        var stats = Combat.MonsterStats(m).Data;
        stats[AttrMaxSp] = m.Template.MaxSp;
        stats[2000] = m.Dead ? 0 : m.Hp;
        stats[AttrLevel] = m.Template.Level;
        return stats;
    }

    /// <summary>Dump an attribute (id 0 is every attribute the unit has a value for).</summary>
    private string ShowAttributes(Entity e, int attr)
    {
        var attributes = Attributes(e);
        if (attributes == null) return Missing(e);
        // With id 0, only non-zero values are listed, sorted by id. A single id is always listed,
        // with 0 when the sheet has no value for it.
        var shown = attr == 0
            ? attributes.Where(v => v.Value != 0).OrderBy(v => v.Key).ToList()
            : [new KeyValuePair<int, long>(attr, attributes.GetValueOrDefault(attr))];
        return Name(e) + ": " + string.Join(", ", shown.Select(v => $"{v.Key} {AttrName(v.Key)} {v.Value}"));
    }

    /// <summary>
    /// "?" marks an id without an AttributeConfig row.
    /// </summary>
    private string AttrName(int attr) => Config.AttributeConfig.Get(data, attr)?.Variable ?? "?";

    /// <summary>
    /// Set (or for ChangeEntityAttr, add to) one attribute of an entity. A player's HP and SP are set directly and her
    /// other attributes land as GM deltas over the formulas; a monster's attribute replaces the one its template
    /// carries and its viewers are told.
    /// </summary>
    private async Task<string> SetAttributeAsync(Entity e, int attr, long value, bool delta)
    {
        // The id must be an AttributeConfig row before anything is read or changed.
        if (Config.AttributeConfig.Get(data, attr) is null) return $"No attribute {attr} in AttributeConfig.";
        var attributes = Attributes(e);
        if (attributes == null) return Missing(e);
        long before = attributes.GetValueOrDefault(attr);
        // For a change the value is added. For example, before 300 with value 50 gives want 350,
        // and with delta false the same call gives 50.
        long want = delta ? before + value : value;
        if (e.Player is { Progress: not null } p)
        {
            // Level is refused for players. Monsters can still set it through WithAttribute.
            if (attr == AttrLevel) return "Set the level with GmSetLevel.";
            // Ids 2000 and 2001 are HP and SP. They are set outright, and the other argument stays
            // null so it is left alone.
            if (attr is 2000 or 2001)
            {
                if (p.Dead) return Name(e) + " is dead.";
                await character.SetHpSpAsync(p, attr == 2000 ? want : null, attr == 2001 ? want : null);
            }
            else
            {
                // The provider must be registered before the deltas are used, or the recalculated
                // sheet would not include them.
                HookGmAttributes();
                // The delta table is created the first time a non-HP/SP attribute is set on this
                // role.
                var deltas = p.GmAttributes ??= [];
                long current = before;
                // the formulas need not move an attribute one to one: settle in up to three steps
                for (int pass = 0; pass < 3 && current != want; pass++)
                {
                    double left = deltas.GetValueOrDefault(attr) + (want - current);
                    if (left == 0) deltas.Remove(attr);
                    else deltas[attr] = left;
                    current = character.Stats(p)[attr];
                }
                // Runs once after the settling loop, not on each pass.
                await character.RefreshStatsAsync(p);
            }
            return $"{Name(e)} {attr} {AttrName(attr)}: {before} -> {character.Stats(p)[attr]}.";
        }
        // Attributes returned a sheet, so the unit here is a monster. Players without progress and
        // other units have already left through Missing.
        var m = (Maps.MonsterUnit)e.Unit;
        if (m.Dead) return Name(e) + " is dead.";
        var changes = new Romsg.AOIAttrChange { EntityUuid = (ulong)m.Uid };
        if (attr == 2000)
        {
            // Setting HP to 0 or less kills the monster instead of storing the value.
            if (want <= 0) return await KillAsync(e);
            // HP is capped at the template MaxHp, the same as in ChangeHpAsync.
            m.Hp = Math.Min(want, m.Template.MaxHp);
        }
        else if (WithAttribute(m.Template, attr, want) is { } template)
        {
            // The template is replaced by a copy with one field changed. Current HP is then cut
            // down to the new MaxHp, so lowering MaxHp below current HP also lowers HP.
            m.Template = template;
            if (m.Hp > template.MaxHp) m.Hp = template.MaxHp;
            // Both the current and base value are published as want.
            changes.Property.Add(new Romsg.AoIProperty { Idx = attr, Data = want, BaseData = want });
        }
        else return $"A monster has no attribute {attr} {AttrName(attr)} of its own to set.";
        // HP is always included, so viewers also see an HP that was trimmed by a MaxHp change.
        changes.Property.Add(new Romsg.AoIProperty { Idx = 2000, Data = m.Hp });
        await World.ToUnitViewersAsync(m, 31048u, changes);
        // The value is read back through Attributes, so the reply shows what the template now
        // yields, for example MaxHp set to 0 becomes 1.
        return $"{Name(e)} {attr} {AttrName(attr)}: {before} -> {Attributes(e).GetValueOrDefault(attr)}.";
    }

    /// <summary>The monster's template with one attribute replaced, or null when the template does not carry it.</summary>
    private static Maps.MonsterTemplate WithAttribute(Maps.MonsterTemplate t, int attr, long v) => attr switch
    {
        101 => t with { MaxHp = Math.Max(1, v) },
        AttrMaxSp => t with { MaxSp = v },
        103 => t with { Atk = v },
        104 => t with { Matk = v },
        105 => t with { Def = v },
        106 => t with { Mdef = v },
        109 => t with { Hit = v },
        110 => t with { Flee = v },
        111 => t with { Cri = v },
        113 => t with { SpeedCm = (int)Math.Clamp(v, 0, int.MaxValue) },
        116 => t with { CastSpeed = v },
        AttrLevel => t with { Level = (int)Math.Clamp(v, 1, int.MaxValue) },
        _ => null,
    };

    /// <summary>A player's GM attribute deltas, folded into her effective sheet whenever it rebuilds.</summary>
    private void HookGmAttributes()
    {
        // The provider is added once per GmCommands instance.
        if (_gmAttributesHooked) return;
        _gmAttributesHooked = true;
        // For each player with GM deltas, the provider yields them as (attribute id, value) pairs.
        // Players without deltas contribute nothing.
        character.ExtraAttributes.Add(p => p.GmAttributes is { } d ? d.Select(v => ((long)v.Key, v.Value)) : []);
    }

    /// <summary>Apply a buff on a player or a unit; duration 0 means the buff's own.</summary>
    private async Task<string> AddBuffAsync(GameSession s, Entity e, int buff, int durationMs)
    {
        // The row is kept for the buff's display name in the reply.
        if (Config.BuffConfig.Get(data, buff) is not { } row) return $"No buff {buff} in BuffConfig.";
        // 0 asks for the buff's own duration. Negative durations are refused.
        if (durationMs < 0) throw new ArgumentException("the duration is milliseconds, 0 for the buff's own");
        bool applied;
        if (e.Player is { Role: not null } p)
        {
            // The GM is passed as the buff's source, whichever entity receives it.
            await Buffs.AddAsync(p, buff, durationMs, s.Role!.Id);
            // Success is judged by the buff being present after the call. When it is absent, the
            // reply reports immunity or resistance.
            applied = p.Buffs.Any(b => b.ConfigId == buff);
        }
        else if (e.Unit is { } unit)
        {
            // Units go through AddSupportAsync and are checked through UnitBuffs.
            await Buffs.AddSupportAsync(unit, buff, durationMs, s.Role!.Id);
            applied = Buffs.UnitBuffs(unit).Any(b => b.ConfigId == buff);
        }
        else return Missing(e);
        return applied ? $"Buff {buff} {BuffName(row)} on {Name(e)}." : $"Buff {buff} was not applied to {Name(e)} (immune or resisted).";
    }

    /// <summary>Remove every stack of a buff, or only as many stacks as are given.</summary>
    private async Task<string> RemoveBuffAsync(Entity e, int buff, bool byStacks, int stacks)
    {
        if (Config.BuffConfig.Get(data, buff) is not { } row) return $"No buff {buff} in BuffConfig.";
        if (e.Player is { Role: not null } p)
        {
            var active = p.Buffs.Where(b => b.ConfigId == buff).ToArray();
            if (active.Length == 0) return $"{Name(e)} has no buff {buff}.";
            int piles = active.Sum(b => b.PileCount);
            // Partial removal needs the flag and a count strictly between 0 and the total stacks.
            // For example, 2 of 5 removes two stacks. Counts of 0 or 5 and above fall through and
            // remove every instance.
            if (byStacks && stacks > 0 && stacks < piles)
            {
                // ConsumeBuffPilesAsync is given the row's BuffId, not the config id used for the
                // lookups above.
                await Buffs.ConsumeBuffPilesAsync(p, (int)row.BuffId, stacks);
                return $"Buff {buff} {BuffName(row)} on {Name(e)}: {stacks} of {piles} stacks removed.";
            }
            // Without partial removal, each active instance of the buff is removed one by one.
            foreach (var b in active) await Buffs.RemoveAsync(p, b);
        }
        else if (e.Unit is { } unit)
        {
            if (!Buffs.UnitBuffs(unit).Any(b => b.ConfigId == buff)) return $"{Name(e)} has no buff {buff}.";
            // Units have no stack-limited path; every instance of the config id is removed.
            await Buffs.RemoveUnitConfigAsync(unit, buff);
        }
        else return Missing(e);
        return $"Buff {buff} {BuffName(row)} removed from {Name(e)}.";
    }

    private string ShowBuffs(Entity e)
    {
        // A player's list is used whether or not the role is loaded, and units use UnitBuffs. Null
        // means neither was found.
        IReadOnlyList<ActiveBuff> buffs = e.Player is { } p ? p.Buffs
            : e.Unit is { } m ? Buffs.UnitBuffs(m) : null;
        if (buffs == null) return Missing(e);
        // Expiry is compared with MonsterService.NowMs, the same millisecond clock used for
        // ExpireMs.
        long now = MonsterService.NowMs;
        var active = buffs.Where(b => b.ExpireMs > now).ToList();
        // Entries whose expiry has passed are not shown, even if they are still in the list.
        return active.Count == 0 ? Name(e) + " has no buffs."
            : Name(e) + ": " + string.Join(", ", active.Select(b => $"{b.ConfigId} {(Config.BuffConfig.Get(data, b.ConfigId) is { } row ? BuffName(row) : "")}"
                + (b.PileCount > 1 ? $" x{b.PileCount}" : "") + (b.ExpireMs == long.MaxValue ? " permanent" : $" {(b.ExpireMs - now + 999) / 1000}s")));
    }

    /// <summary>
    /// The first entry of the row's Name is the text key. An empty Name gives an empty label.
    /// </summary>
    private string BuffName(Config.BuffConfig row) => row.Name is [var key, ..] ? data.Text((long)key) : "";

    private static async Task<string> SwitchAsync(GameSession s, GmCombatSwitches flag, bool on)
    {
        // Sets or clears one bit, so the other switches on the session stay as they are.
        s.GmCombat = on ? s.GmCombat | flag : s.GmCombat & ~flag;
        // Turning no-cooldown on resets every skill id that has a cooldown recorded in either
        // table, each once. The ids are copied to an array first, so the loop does not enumerate
        // the tables while the resets run.
        if (on && flag == GmCombatSwitches.NoCooldown)
            foreach (int skill in s.SkillCds.Keys.Concat(s.SkillModeCds.Keys.Select(k => k.Item1)).Distinct().ToArray())
                await CombatService.ResetCooldownAsync(s, skill);
        // Every flag except the two named ones is described as the invincible, no-costs switch.
        string name = flag switch { GmCombatSwitches.NoCooldown => "No cooldown", GmCombatSwitches.FixedDamage => "Fixed damage (no variance)", _ => "Invincible, no costs" };
        return $"{name} {(on ? "on" : "off")} for {s.Role!.Name}.";
    }

    /// <summary>Casts a skill as the given caster: a monster through its boss skills, a player through the normal cast aimed at the GM.</summary>
    private async Task<string> CastAsync(GameSession s, Entity caster, int skill)
    {
        // The skill must be a SkillConfig row. Its first name entry is the text key for the reply.
        if (Config.SkillConfig.Get(data, skill) is not { } row) return $"No skill {skill} in SkillConfig.";
        string name = row.Name is [var key, ..] ? data.Text(key) : "";
        if (caster.Unit is Maps.MonsterUnit monster)
            return monster.Dead ? Name(caster) + " is dead." : Monsters.GmCastBossSkill(monster, s, skill);
        // A player caster needs both a role and progress, or it counts as not found.
        if (caster.Player is not ({ Role: not null, Progress: not null } p)) return Missing(caster);
        // The cast record from before the call is kept, so a new record afterwards shows that this
        // cast started.
        var before = p.SkillCast;
        // GmCastSkill is set only for the length of the cast call. The finally block clears it
        // even when CastAsync throws.
        p.GmCastSkill = skill;
        try
        {
            // The cast is built like a client request aimed at the GM's id and a copy of the GM's
            // position, using the caster's own facing.
            await Combat.CastAsync(p, new Romsg.CastSkillReq { SkillId = skill, TargetId = s.Role!.Id, TargetPos = s.Position.Clone(), Face = p.Face });
        }
        finally { p.GmCastSkill = 0; }
        // Success means SkillCast now holds a different object. When the cast is refused, the old
        // record stays and the reply defers to the client's message.
        return p.SkillCast is { } cast && !ReferenceEquals(cast, before) ? $"{Name(caster)} casts {skill} {name}." : $"{Name(caster)} could not cast {skill} {name} now (the client shows the reason).";
    }

    /// <summary>Monster camp: 0 neutral, 1 player, 2 monster. Publishes the change to its viewers.</summary>
    private async Task<string> SetCampAsync(Entity e, int camp)
    {
        // Only negative camps are refused here. Any value of 0 or more is stored.
        if (camp < 0) throw new ArgumentException("the camp is 0 (neutral), 1 (player) or 2 (monster)");
        // Players are refused before the unit is checked.
        if (e.Player != null) return "A player's camp follows her event faction; GmSetEntityCamp sets monsters only.";
        if (e.Unit is not Maps.MonsterUnit m) return Missing(e);
        if (m.Dead) return Name(e) + " is dead.";
        // The override is stored on the monster, and viewers are told with message 31070.
        m.CampOverride = camp;
        await World.ToUnitViewersAsync(m, 31070u, new Romsg.EntityChangeCampNotify { EntityId = m.Uid, Camp = camp });
        return $"{Name(e)} camp {camp}.";
    }

    /// <summary>
    /// Message ids: ReplyAsync sends BroadcastNotify, and PanelAsync answers on GeneralProcGm.
    /// </summary>
    public const uint BroadcastNotify = 83270;
    public const uint GeneralProcGm = 30300;
    /// <summary>
    /// A panel parameter with this prefix is a capability probe. It is echoed back with ":1" or
    /// ":0" and no op runs.
    /// </summary>
    private const string PanelProbe = "ro3-gm-panel-capability-v1:";

    /// <summary>
    /// Ops handled directly by HandledOpAsync. OpNone together with a positive list id selects a
    /// GMCombinationConfig preset instead of an op.
    /// </summary>
    private const int OpNone = 0, OpAddItem = 1, OpRemoveItem = 2, OpAddAttrPnt = 8,
        OpSetLevel = 24, OpAddExp = 25, OpJumpMap = 31, OpClearPack = 66, OpFullHpMp = 78, OpSetJob = 101;

    /// <summary>Command name, its usage line, its handler (the args are the words after the command).</summary>
    private Dictionary<string, (string Usage, Command Run)> _commands;

    /// <summary>
    /// Builds the table first if needed, then stores or replaces the entry by name. A registered
    /// name that matches a built-in one replaces it. Lookups lowercase the command word, so only
    /// lowercase names can be reached.
    /// </summary>
    public void Register(string name, string usage, Func<GameSession, string[], Task> run) =>
        Commands()[name] = (usage, (s, a) => run(s, a));

    /// <summary>
    /// A lone "!" is not a command.
    /// </summary>
    public bool IsCommand(string text) => text.StartsWith('!') && text.Length > 1;

    /// <summary>
    /// Chat and panel checks never count as loopback tool calls.
    /// </summary>
    public bool Allowed(GameSession session) => Allowed(options.Value, session.Account, false);

    internal static bool Allowed(ServerOptions options, string account, bool loopbackTool)
    {
        string[] accounts = options.GmAccounts;
        // With no GM accounts configured, loopback tool calls are always allowed, and other
        // callers are allowed unless GmOpenWhenEmpty is false.
        if (accounts.Length == 0) return loopbackTool || options.GmOpenWhenEmpty != false;
        // With a list, only an exact, case-sensitive account match is allowed. A null account is
        // refused.
        return account != null && accounts.Contains(account, StringComparer.Ordinal);
    }

    public Task RunAsync(GameSession session, string line, bool loopbackTool = false)
    {
        // While the session's current owner is not runtime-only, the run is handed to
        // GameLoop.TrackRuntimeDetached as a closure that calls RunAsync again. The returned task
        // completes at once, not when the command ends.
        if (session.Owners?.Current is { RuntimeOnly: false })
        {
            services.GetRequiredService<GameLoop>().TrackRuntimeDetached("GM", () => RunAsync(session, line, loopbackTool));
            return Task.CompletedTask;
        }
        return RunAdmittedAsync(session, line, loopbackTool, false);
    }

    /// <summary>
    /// Panel-admin runs skip the account check in RunCoreAsync but still take the same owner path.
    /// </summary>
    internal Task RunForPanelAdminAsync(GameSession session, string line) => RunAdmittedAsync(session, line, false, true);

    private Task RunAdmittedAsync(GameSession session, string line, bool loopbackTool, bool panelAdmin)
    {
        var owners = session.Owners;
        // Sessions without owners run the command directly.
        if (owners == null) return RunCoreAsync(session, line, loopbackTool, panelAdmin);
        // Ordinary commands run as a session task holding the Realm reservation. Event-owner
        // commands (siege, twpoint, most mvp forms) run as economic requests instead.
        if (!IsEventOwnerCommand(line))
            return owners.RunSessionAsync("GM", new[] { Ownership.ReservationKey.Realm }, session,
                () => RunCoreAsync(session, line, loopbackTool, panelAdmin), null);
        return owners.RunEconomicRequestAsync(session, () => RunCoreAsync(session, line, loopbackTool, panelAdmin));
    }

    private async Task RunCoreAsync(GameSession session, string line, bool loopbackTool, bool panelAdmin)
    {
        // Checked before the line is logged or parsed, so refused accounts leave no log entry of
        // the command.
        if (!panelAdmin && !Allowed(options.Value, session.Account, loopbackTool))
        {
            await ReplyAsync(session, "GM commands are not enabled for this account.");
            return;
        }
        // line[1..] drops the '!'. Repeated spaces are ignored, so "!item  501   3" gives
        // ["item","501","3"].
        string[] parts = line[1..].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        log.LogInformation("GM {Name}: {Line}", session.Role?.Name, line);
        // The command word is lowercased before the lookup. Unknown words get the full list of
        // registered commands.
        if (parts.Length == 0 || !Commands().TryGetValue(parts[0].ToLowerInvariant(), out var command))
        {
            await ReplyAsync(session, "Unknown command. " + string.Join(" ", Commands().Keys.Select(k => "!" + k)));
            return;
        }
        try
        {
            // The handler receives only the words after the command name.
            await command.Run(session, parts[1..]);
        }
        catch (Exception ex) when (ex is FormatException or IndexOutOfRangeException or ArgumentException or OverflowException)
        {
            await ReplyAsync(session, "Usage: !" + parts[0] + " " + command.Usage);
        }
    }

    public async Task PanelAsync(GameSession session, Romsg.GeneralGMProcReq req)
    {
        // A null parameter string is treated as empty, so Split below still yields one element.
        string param = req.ParamString ?? "";
        if (param.StartsWith(PanelProbe, StringComparison.Ordinal))
        {
            // Probes are answered before the account check with Result 0, and the ":1" or ":0"
            // suffix tells the panel whether GM commands are enabled.
            await session.SendGameAsync(GeneralProcGm, new Romsg.GeneralGMProcRsp { Result = 0, ErrInfo = param + (Allowed(session) ? ":1" : ":0") });
            return;
        }
        string reply;
        if (!Allowed(session))
        {
            // Refusals are reported in ErrInfo with Result 0, like every other reply.
            reply = "GM commands are not enabled for this account.";
        }
        else
        {
            log.LogInformation("GM panel {Name}: op {Op} '{Param}' list {List}", session.Role?.Name, (int)req.GmType, param, req.GmListId);
            try
            {
                // Op 0 with a positive list id runs a preset. Otherwise the parameter string is
                // split on commas with each piece trimmed, so "501, 3" becomes ["501","3"].
                reply = (int)req.GmType == OpNone && req.GmListId > 0
                    ? await CombinationAsync(session, req.GmListId)
                    : await OpAsync(session, (int)req.GmType, param.Split(',', StringSplitOptions.TrimEntries));
            }
            catch (Exception ex) when (ex is FormatException or IndexOutOfRangeException or ArgumentException or OverflowException)
            {
                // The exception message is appended, for example a usage hint thrown by a handler.
                reply = "Bad parameters for op " + OpLabel((int)req.GmType) + ": " + ex.Message;
            }
        }
        // The panel always gets Result 0. The outcome is only in the ErrInfo text.
        await session.SendGameAsync(GeneralProcGm, new Romsg.GeneralGMProcRsp { Result = 0, ErrInfo = reply });
    }

    /// <summary>A GMCombinationConfig preset: its script's steps run in order, each an op name or number and its parameters.</summary>
    private async Task<string> CombinationAsync(GameSession session, int listId)
    {
        // A preset needs a GMCombinationConfig row whose _kCombinationScript is a JSON array.
        // Anything else is reported as no preset.
        if (data.Row("GMCombinationConfig", listId) is not { } row
            || !row.TryGetProperty("_kCombinationScript", out JsonElement script) || script.ValueKind != JsonValueKind.Array)
            return $"No preset {listId}.";
        var results = new List<string>();
        var skipped = new List<string>();
        int steps = 0;
        foreach (JsonElement step in script.EnumerateArray())
        {
            // Steps that are not arrays, or are empty arrays, are skipped and not counted.
            if (step.ValueKind != JsonValueKind.Array || step.GetArrayLength() == 0) continue;
            steps++;
            // The first element names the op by enum name or number. For example, the step ["24",
            // 60] runs op 24 with args ["60"].
            string name = Text(step[0]);
            string[] args = step.EnumerateArray().Skip(1).Select(Text).ToArray();
            // Names that match no gm_type value are listed as unknown ops and skipped.
            if (OpNumber(name) is not { } op)
            {
                skipped.Add(name + " (unknown op)");
                continue;
            }
            try
            {
                // A null result means no handler knows the op. It is listed under not implemented
                // and does not stop the preset.
                string result = await HandledOpAsync(session, op, args);
                if (result != null) results.Add(result);
                else skipped.Add(OpLabel(op));
            }
            catch (Exception ex) when (ex is FormatException or IndexOutOfRangeException or ArgumentException or OverflowException)
            {
                // Errors are kept with the op label, the joined args and the message, and later
                // steps still run.
                results.Add($"{OpLabel(op)} {string.Join(',', args)}: {ex.Message}");
            }
        }
        // The summary appears only when steps were skipped. For example, 5 steps with op 58
        // skipped twice reports "3 of 5 steps run" and lists "58 <name> x2".
        if (skipped.Count > 0)
            results.Add($"Preset {listId}: {steps - skipped.Count} of {steps} steps run. Not implemented: "
                + string.Join(", ", skipped.GroupBy(n => n).Select(g => g.Count() > 1 ? $"{g.Key} x{g.Count()}" : g.Key)) + ".");
        // Each result occupies its own line of the panel reply.
        return string.Join("\n", results);

        // Strings are used as they are. Numbers and other JSON values use their JSON text.
        static string Text(JsonElement e) => e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
    }

    internal static int? OpNumber(string name)
    {
        // The enum's values are read from the gm_type field descriptor of GeneralGMProcReq.
        var values = Romsg.GeneralGMProcReq.Descriptor.FindFieldByName("gm_type").EnumType.Values;
        // NumberStyles.None accepts digits only, so "-1" is looked up as a name. Names are matched
        // without regard to case.
        if (!int.TryParse(name, NumberStyles.None, CultureInfo.InvariantCulture, out int number))
            return values.FirstOrDefault(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase))?.Number;
        // A number counts only if the enum defines it. Otherwise the result is null.
        return values.Any(v => v.Number == number) ? number : null;
    }

    /// <summary>
    /// Defined ops read "&lt;number&gt; &lt;name&gt;", and others read just the number.
    /// </summary>
    internal static string OpLabel(int op) =>
        Romsg.GeneralGMProcReq.Descriptor.FindFieldByName("gm_type").EnumType.FindValueByNumber(op) is { } value
            ? $"{op} {value.Name}" : $"{op}";

    /// <summary>
    /// A null from every handler becomes the not-implemented reply for single panel ops and chat
    /// ops.
    /// </summary>
    private async Task<string> OpAsync(GameSession s, int op, string[] args) =>
        await HandledOpAsync(s, op, args) ?? "GM op " + OpLabel(op) + " is not implemented by the emulator.";

    /// <summary>
    /// The table is built on first use and then kept. Keys are compared ordinally and are all
    /// lowercase, since RunCoreAsync lowercases the command word. "help" reads Commands() when it
    /// runs, so it also lists commands added through Register.
    /// </summary>
    private Dictionary<string, (string Usage, Command Run)> Commands() => _commands ??= new(StringComparer.Ordinal)
    {
            ["help"] = ("", (s, _) => ReplyAsync(s, "Commands: " + string.Join("  ", Commands().Select(c => ("!" + c.Key + " " + c.Value.Usage).Trim())))),
            ["where"] = ("", Where),
            ["dungeonsolo"] = ("on|off (test aid, this role session only)", async (s, a) =>
            {
                // Exactly one word, "on" or "off" in any case, is accepted.
                if (a.Length != 1 || a[0].ToLowerInvariant() is not ("on" or "off"))
                    throw new ArgumentException("on|off");
                // The role is taken out of dungeon matching before the flag changes.
                await services.GetRequiredService<DungeonMatchService>().LeaveRoleAsync(s, true);
                s.DungeonSoloMatch = a[0].Equals("on", StringComparison.OrdinalIgnoreCase);
                await ReplyAsync(s, "Dungeon solo TEST AID " + (s.DungeonSoloMatch ? "ON" : "OFF") + " for this role session. Click Enter Challenge again. This is not original matchmaking behavior.");
            }),
            ["dungeon"] = ("<sceneEntry> (test aid: the client's 30400 Enter for a solo story dungeon)", async (s, a) =>
            {
                // Exactly one word that parses as a scene entry is required.
                if (a.Length != 1 || !long.TryParse(a[0], out long scene)) throw new ArgumentException("<sceneEntry>");
                await services.GetRequiredService<DungeonService>().EnterAsync(s, new Romsg.EnterDungeonReq { SceneEntry = scene });
                await ReplyAsync(s, $"Dungeon {scene}: entry requested (test aid).");
            }),
            ["chicken"] = ("shape <players> <team>|shape reset|skip|rank <n> (Survivor Battle test aids)", async (s, a) =>
            {
                var tb = services.GetRequiredService<TimedBattleService>();
                // The shape needs a positive team size, more entrants than one team and a whole
                // number of teams. For example, 12 6 is accepted, while 6 6 and 10 4 are refused.
                if (a is [_, _, _] && a[0] == "shape" && int.TryParse(a[1], out int players) && int.TryParse(a[2], out int team)
                    && team > 0 && players > team && players % team == 0)
                {
                    tb.ChickenTestShape = (players, team);
                    await ReplyAsync(s, $"Survivor Battle TEST AID: {players} entrants in teams of {team} (in memory).");
                }
                else if (a is [_, "reset"] && a[0] == "shape")
                {
                    // Clearing the shape makes the config values apply again.
                    tb.ChickenTestShape = null;
                    await ReplyAsync(s, "Survivor Battle shape from the config again.");
                }
                else if (a is [_, _] && a[0] == "rank" && int.TryParse(a[1], out int rank))
                {
                    await ReplyAsync(s, await tb.SetChickenRankAsync(s, rank));
                }
                else if (a is [_] && a[0] == "skip") await ReplyAsync(s, await tb.SkipStageAsync(s));
                else throw new ArgumentException("shape <players> <team> (players a multiple of team, more than one team) | shape reset | skip | rank <n>");
            }),
            ["online"] = ("", Online),
            ["warp"] = ("<sceneEntry> [x z]", Warp),
            ["jump"] = ("<x> <z>", Jump),
            ["finditem"] = ("<name>", FindItem),
            ["item"] = ("<id|name> [count]", Item),
            ["mail"] = ("<title> [item count]", Mail),
            ["delitem"] = ("<id> [count]", (s, a) => Op(s, OpRemoveItem, a)),
            ["zeny"] = ("<amount>", Zeny),
            ["lvl"] = ("<base> [job]", (s, a) => Op(s, OpSetLevel, a)),
            ["exp"] = ("<base> [job]", (s, a) => Op(s, OpAddExp, a)),
            ["points"] = ("<n>", (s, a) => Op(s, OpAddAttrPnt, a)),
            ["skillsmax"] = ("[0 clears]", (s, a) => Op(s, OpAllSkillsMax, a.Length == 0 ? ["1"] : a)),
            ["job"] = ("<jobId>", (s, a) => Op(s, OpSetJob, a)),
            ["clearbag"] = ("", (s, a) => Op(s, OpClearPack, a)),
            ["client"] = ("<find name>", ClientDiagnostics),
            // night look on the GM's own screen only
            ["day"] = ("", (s, _) => NightLook(s, "day")),
            ["dusk"] = ("", (s, _) => NightLook(s, "dusk")),
            ["night"] = ("", (s, _) => NightLook(s, "night")),
            ["dawn"] = ("", (s, _) => NightLook(s, "dawn")),
            ["time"] = ("<auto|day|dusk|night|dawn|hour 0-24>", (s, a) => NightLook(s, a.Length == 0 ? "auto" : a[0])),
            ["fieldexp"] = ("[set <minLevel> <maxLevel> <percent> [...] | clear | reset] (in memory, until the next start)", async (s, a) =>
            {
                var rewards = services.GetRequiredService<RewardService>();
                // Bare !fieldexp, like every accepted verb, ends by showing the current rates.
                string verb = a.Length == 0 ? "" : a[0].ToLowerInvariant();
                // Everything after "set" goes to FieldExpRates.Parse, which sees the range and
                // percent words.
                if (verb == "set") rewards.SetFieldExpRules(FieldExpRates.Parse(a[1..]));
                else if (verb == "clear") rewards.SetFieldExpRules([]);
                else if (verb == "reset") rewards.ResetFieldExpRules();
                else if (a.Length != 0) throw new ArgumentException("set | clear | reset");
                await ReplyAsync(s, "Field EXP rates: " + FieldExpRates.Describe(rewards.FieldExpRules));
            }),
            ["testing"] = ("[alwaysopen on|off" +
                 " | unlimited on|off | reset] (test aids, in memory until the next start)", TestingAsync),
            ["speed"] = ("<speed, 0 = normal>", async (s, a) => await ReplyAsync(s, await character.SetSpeedAsync(s, L(a[0])))),
            ["quest"] = ("[accept|finish|done <taskId> | reset]", async (s, a) =>
                await ReplyAsync(s, a.Length == 0 ? "Quests: " + tasks.Describe(s)
                    : await tasks.GmAsync(s, a[0].ToLowerInvariant(), a.Length > 1 ? L(a[1]) : 0))),
            ["mvp"] = ("[spawn|where|goto|weaken <cfg>]", async (s, a) =>
            {
                var mvps = services.GetRequiredService<MvpService>();
                string reply = await mvps.GmAsync(a);
                // The warp is tried only for "goto" with a numeric id, after MvpService has
                // handled the command itself.
                if (a.Length >= 2 && a[0] == "goto" && int.TryParse(a[1], out _))
                {
                    // Asks MvpService "where" for the same id. The answer is read as three
                    // space-separated words: scene entry, x and z.
                    string[] at = (await mvps.GmAsync(["where", a[1]])).Split(' ');
                    if (at.Length == 3 && long.TryParse(at[0], out long sceneEntry))
                    {
                        // Lands 3 units along x from the reported point. For example, "1001 50.5
                        // 80" warps to scene 1001 at x 53.5, z 80. A refused warp throws and the
                        // usage line is shown.
                        await WarpAsync(s, sceneEntry, F(at[1]) + 3, F(at[2]));
                        reply = "Warped next to MVP " + a[1];
                    }
                }
                await ReplyAsync(s, reply);
            }),
            ["boss"] = ("spawn <npcId> | skills [npcId] | phase <n> | cast <skillId> | kill " +
                 "(boss skill test aids: the nearest boss within 40 m)", async (s, a) =>
            {
                string reply = await services.GetRequiredService<MonsterService>().BossGmAsync(s, a);
                // Each line of a multi-line reply is sent as its own notice.
                foreach (string line in reply.Split('\n')) await ReplyAsync(s, line);
            }),
            ["season"] = ("[playbook]", async (s, a) =>
            {
                var season = services.GetRequiredService<SeasonService>();
                // With no words the season description is shown. While OpenContent is enabled, a
                // playbook switch is refused.
                await ReplyAsync(s, a.Length == 0 ? season.Describe()
                    : season.OpenContent.Enabled ? "OpenContent keeps playbook 101 (the only playbook with its own content); switching would hide content"
                    : await season.SetPlayBookAsync(I(a[0])));
            }),
            ["siege"] = ("open|close|state|prepare|objects|seed <city> <attackGuild> <defenseGuild> (test aid)", async (s, a) =>
                await ReplyAsync(s, await services.GetRequiredService<TerritoryWarsService>().SiegeGmAsync(a))),
            ["twpoint"] = ("<point> unready|ready|complete [readySeconds] [owner|self] (test aid: 30129 stronghold gameplay point)", async (s, a) =>
                await ReplyAsync(s, await services.GetRequiredService<TerritoryWarsService>().RunPointCommandAsync(a, s))),
            ["guildchallenge"] = ("open|close (test aid)", async (s, a) =>
            {
                // Exactly one word, open or close, matched with case, is accepted.
                if (a is not [var action] || action is not ("open" or "close")) throw new ArgumentException("Use !guildchallenge open|close");
                await services.GetRequiredService<GuildChallengeService>().TestWindowAsync(action == "open");
                await ReplyAsync(s, action == "open"
                    ? "Guild Challenge test window open for 90 minutes; close or restart restores the real schedule."
                    : "Guild Challenge test window closed; real schedule restored.");
            }),
            ["guildhunt"] = ("open|close (test aid)", async (s, a) =>
            {
                // The same one-word rule applies as for !guildchallenge.
                if (a is not [var action] || action is not ("open" or "close")) throw new ArgumentException("Use !guildhunt open|close");
                services.GetRequiredService<GuildHuntingService>().TestWindow(action == "open");
                await ReplyAsync(s, action == "open"
                    ? "Hunting Challenge test window open: candidates now, combat in 2 minutes."
                    : "Hunting Challenge test window removed; real schedule restored.");
            }),
            ["guildauction"] = ("[challengeId=1001] [stage=0]", async (s, a) =>
            {
                // The role must be in a guild. Without one, the ArgumentException message turns
                // into the usage reply.
                var guild = services.GetRequiredService<Accounts.GuildStore>().ForRole(s.Role!.Id)
                    ?? throw new ArgumentException("Join a guild first");
                // Challenge 1001 and stage 0 are the defaults when the words are absent.
                int challenge = a.Length == 0 ? 1001 : I(a[0]), stage = a.Length > 1 ? I(a[1]) : 0;
                // The request id is "gm:" plus the current Unix time in milliseconds. The GM's
                // role is the only listed participant.
                int rc = await services.GetRequiredService<AuctionService>().PublishGuildChallengeAsync("gm:" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    guild.Id, challenge, stage, [s.Role!.Id]);
                // A return code of 0 counts as published. Any other code is shown as it is.
                await ReplyAsync(s, rc == 0 ? $"guild auction published (challenge {challenge}, stage {stage})" : $"guild auction failed: {rc}");
            }),
            ["worldauction"] = ("open [itemId...] | close (test aid)", async (s, a) => await ReplyAsync(s, await services.GetRequiredService<AuctionService>().WorldGmAsync(a))),
            ["actauction"] = ("<3001|3002|3003> open [itemId...] | close (test aid)", async (s, a) => await ReplyAsync(s, await services.GetRequiredService<AuctionService>().EventGmAsync(s.Role!.Id, a))),
            ["seasonnext"] = ("<playbook> <yyyy-MM-dd>", async (s, a) =>
            {
                // The date must match yyyy-MM-dd exactly, in the invariant culture.
                if (a.Length != 2 || !DateTime.TryParseExact(a[1], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var start))
                    throw new ArgumentException("Use !seasonnext <playbook> <yyyy-MM-dd>");
                var season = services.GetRequiredService<SeasonService>();
                // While OpenContent is enabled, no cycle is advanced.
                await ReplyAsync(s, season.OpenContent.Enabled ? "OpenContent: there is no season rollover"
                    : await season.AdvanceCycleAsync(I(a[0]), start));
            }),
            ["hp"] = ("<hp> [sp]", async (s, a) => { await character.SetHpSpAsync(s, L(a[0]), a.Length > 1 ? L(a[1]) : null); await ReplyAsync(s, "HP " + a[0]); }),
        };

    private async Task ClientDiagnostics(GameSession s, string[] args)
    {
        // At least one word must be given.
        if (args.Length == 0) throw new ArgumentException("command");
        // The words are rejoined with spaces and sent as raw UTF-8 on the client diagnostics
        // message, not as a protobuf message.
        await s.SendGameRawAsync(ClientDiagnosticsMsg, Encoding.UTF8.GetBytes(string.Join(' ', args)));
        await ReplyAsync(s, "Sent to the client; see Player.log [LansaNix.Diag].");
    }

    /// <summary>
    /// Named settings accepted besides a numeric hour.
    /// </summary>
    private static readonly string[] NightLooks = ["auto", "day", "dusk", "night", "dawn"];

    private static async Task NightLook(GameSession s, string setting)
    {
        string look = setting.ToLowerInvariant();
        // Any number from 0 to 24 inclusive, fractions included, counts as an hour. For example,
        // "12.5" is sent as it is.
        bool isHour = float.TryParse(look, NumberStyles.Float, CultureInfo.InvariantCulture, out float hour) && hour >= 0 && hour <= 24;
        if (!isHour && !NightLooks.Contains(look)) throw new ArgumentException("<auto|day|dusk|night|dawn|hour 0-24>");
        // The client gets "time " plus the lowercased setting on the diagnostics message.
        await s.SendGameRawAsync(ClientDiagnosticsMsg, Encoding.UTF8.GetBytes("time " + look));
        await ReplyAsync(s, look == "auto"
            ? "Night look: your PC clock again (towns and fields only, your screen only)."
            : "Night look: " + look + " on your screen only (towns and fields only). !time auto goes back to the clock.");
    }

    internal const uint ClientDiagnosticsMsg = 77012;
    public const string WarpRefused = "Cannot warp";

    private async Task Op(GameSession s, int op, string[] args)
    {
        // Every op except clear-bag needs at least one word.
        if (op != OpClearPack && args.Length == 0) throw new ArgumentException("parameters");
        // OpAsync returns the not-implemented text when no handler takes the op, so a reply is
        // always sent.
        await ReplyAsync(s, await OpAsync(s, op, args));
    }

    private Task Item(GameSession s, string[] args)
    {
        if (args.Length == 0) throw new ArgumentException("item");
        // A numeric first word is used as the item id, and the rest is passed unchanged.
        if (int.TryParse(args[0], out _)) return Op(s, OpAddItem, args);
        // A trailing number is read as the count only when there are at least two words. For
        // example, "!item red potion 5" looks up "red potion" × 5.
        bool hasCount = args.Length > 1 && int.TryParse(args[^1], out _);
        string name = string.Join(' ', hasCount ? args[..^1] : args);
        // The first search hit is used. An id of 0, the default when nothing is found, means no
        // match.
        var (id, _) = data.FindItems(name).FirstOrDefault();
        if (id == 0)
            return ReplyAsync(s, "No item called '" + name + "'.");
        return Op(s, OpAddItem, [id.ToString(CultureInfo.InvariantCulture), hasCount ? args[^1] : "1"]);
    }

    /// <summary>A letter to the GM, its title also its body, with an optional item and count attached.</summary>
    private async Task Mail(GameSession s, string[] args)
    {
        if (args.Length == 0) throw new ArgumentException("mail title [item count]");
        // The last two words count as item and count only when both are integers and at least one
        // title word is left. For example, "!mail Hello 501 2" attaches item 501 × 2.
        bool hasItem = args.Length >= 3 && int.TryParse(args[^2], out _) && int.TryParse(args[^1], out _);
        string title = string.Join(' ', hasItem ? args[..^2] : args);
        MailService.Attachment[] goods = hasItem
            ? [new MailService.Attachment(int.Parse(args[^2], CultureInfo.InvariantCulture), int.Parse(args[^1], CultureInfo.InvariantCulture), 0)]
            : [];
        // The title is also the body. No expiry or type is passed.
        string id = await services.GetRequiredService<MailService>().SendRawAsync(s.Role!.Id, title, title, goods, "RO3");
        await ReplyAsync(s, "Mail " + id + " delivered.");
    }

    private async Task Zeny(GameSession s, string[] args)
    {
        long n = L(args[0]);
        // Item entry 1 is granted for a positive amount and removed for a negative one. For
        // example, -500 removes 500.
        await ReplyAsync(s, n < 0 ? await OpAsync(s, OpRemoveItem, ["1", (-n).ToString(CultureInfo.InvariantCulture)])
            : await OpAsync(s, OpAddItem, ["1", n.ToString(CultureInfo.InvariantCulture)]));
    }

    /// <summary>
    /// Unlike the panel's show-location op, this reports only scene and position.
    /// </summary>
    private Task Where(GameSession s, string[] a) => ReplyAsync(s,
        string.Create(CultureInfo.InvariantCulture, $"Scene {s.SceneEntry} {data.MapName(s.SceneEntry)} at {s.Position.X:F1} {s.Position.Y:F1} {s.Position.Z:F1}"));

    /// <summary>
    /// Sessions without a role are listed by account name.
    /// </summary>
    private Task Online(GameSession s, string[] a) => ReplyAsync(s,
        "Online: " + string.Join(", ", sessions.All().Select(o => $"{o.Role?.Name ?? o.Account} ({o.SceneEntry})")));

    private Task FindItem(GameSession s, string[] args)
    {
        // Only the first eight hits are shown.
        var found = data.FindItems(string.Join(' ', args)).Take(8).ToList();
        return ReplyAsync(s, found.Count == 0 ? "No such item." : string.Join("  ", found.Select(h => $"{h.Item1} {h.Item2}")));
    }

    /// <summary>
    /// Jump keeps the current height and facing. Only x and z change.
    /// </summary>
    private Task Jump(GameSession s, string[] args) =>
        scene.TeleportInMapAsync(s, new Maps.MapPoint(F(args[0]), s.Position.Y, F(args[1]), s.Face));

    private async Task Warp(GameSession s, string[] args)
    {
        // Coordinates are used only when both x and z are given. With two words the scene's own
        // spawn is used.
        string refused = await TryWarpAsync(s, L(args[0]), args.Length < 3 ? null : F(args[1]), args.Length < 3 ? null : F(args[2]));
        // A refusal is shown as a notice. On success the scene change speaks for itself.
        if (refused != null) await ReplyAsync(s, refused);
    }

    private async Task WarpAsync(GameSession s, long target, float? x, float? z)
    {
        string refused = await TryWarpAsync(s, target, x, z);
        // Panel and preset paths use this form, so a refusal ends up as a bad-parameters reply.
        if (refused != null) throw new ArgumentException(refused);
    }

    /// <summary>Warps the role to a scene (at x/z when both are given); null on success, otherwise the reason.</summary>
    private async Task<string> TryWarpAsync(GameSession s, long target, float? x, float? z)
    {
        string mapName = data.MapName(target);
        // The map name is shown only when it is known.
        string label = mapName is { Length: > 0 } ? $"{target} {mapName}" : $"{target}";
        // Scenes that SceneService cannot place the role in are refused with its reason before any
        // scene change.
        if (scene.Unplaceable(target) is { } reason) return $"{WarpRefused} to {label}: {reason}.";
        // A position is built only when both coordinates are set. It keeps the current height and
        // facing.
        Maps.MapPoint? at = x is { } px && z is { } pz ? new Maps.MapPoint(px, s.Position.Y, pz, s.Face) : null;
        bool entered = await scene.EnterSceneAsync(s, target, at, 0, 0, null, 0, Romsg.SwitchSceneSourceType.SwitchSceneSourceNone, false);
        // False from EnterSceneAsync is reported as a map change already in progress.
        return entered ? null : "Cannot warp to " + label + " now: the character is changing maps.";
    }

    /// <summary>
    /// Invariant parsing throws FormatException or OverflowException on bad text. Callers catch
    /// both and answer with usage.
    /// </summary>
    private static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    private static int I(string s) => int.Parse(s, CultureInfo.InvariantCulture);
    private static long L(string s) => long.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>A panel op's reply, or null when the emulator does not handle the op.</summary>
    private async Task<string> HandledOpAsync(GameSession s, int op, string[] args)
    {
        switch (op)
        {
            case OpAddItem:
            {
                int count = args.Length > 1 ? I(args[1]) : 1;
                // The count defaults to 1, and 0 or a negative count also becomes 1.
                return await character.AddItemAsync(s, I(args[0]), count <= 0 ? 1 : count);
            }
            case OpRemoveItem:
                // An absent or non-positive count passes int.MaxValue as the count to
                // RemoveItemAsync.
                return await character.RemoveItemAsync(s, I(args[0]), args.Length > 1 && I(args[1]) > 0 ? I(args[1]) : int.MaxValue);
            case OpAddAttrPnt:
                return await character.AddStatPointsAsync(s, I(args[0]));
            case OpSetLevel:
                // The job level is optional. An absent or non-positive value passes null.
                return await character.SetLevelAsync(s, I(args[0]), args.Length > 1 && I(args[1]) > 0 ? I(args[1]) : null);
            case OpAddExp:
                return await character.AddExpAsync(s, L(args[0]), args.Length > 1 ? L(args[1]) : 0);
            case OpJumpMap:
            {
                long target = L(args[0]);
                // A position is used only with three parameters where x or z is non-zero. For
                // example, "1001,0,0" uses the scene's own spawn.
                bool hasPos = args.Length >= 3 && (F(args[1]) != 0 || F(args[2]) != 0);
                // A null result from TryWarpAsync means success and becomes the "Warp to" reply.
                return await TryWarpAsync(s, target, hasPos ? F(args[1]) : null, hasPos ? F(args[2]) : null)
                    ?? $"Warp to {target} {data.MapName(target)}";
            }
            case OpClearPack:
                return await character.ClearBagAsync(s);
            case OpFullHpMp:
                // long.MaxValue is passed for both HP and SP.
                await character.SetHpSpAsync(s, long.MaxValue, long.MaxValue);
                return "HP and SP full.";
            case OpSetJob:
                return await character.SetJobAsync(s, I(args[0]));
            default:
                // The first handler that returns non-null wins, in the order character, combat,
                // preset. Null from all three reaches OpAsync's not-implemented reply.
                return await CharacterOpAsync(s, op, args)
                    ?? await CombatOpAsync(s, op, args)
                    ?? await PresetOpAsync(s, op, args);
        }
    }

    public static Task ReplyAsync(GameSession session, string text)
    {
        // When the session collects GM replies, each text is also added to that list before it is
        // sent as a broadcast notice.
        session.GmReplies?.Add(text);
        return session.SendGameAsync(BroadcastNotify, new Romsg.BroadCastNotify { Content = text });
    }

    /// <summary>
    /// Op numbers that presets use, handled by PresetOpAsync.
    /// </summary>
    private const int OpSkillQueue = 38, OpJobProfessSkill = 170, OpJobProfessAttr = 171, OpSetSkillWheel = 172,
        OpEquipWeapon = 173, OpCreateLvEmblem = 174, OpEquipMount = 175, OpEquipPendant = 176, OpWarRobe = 251,
        OpSeasonTalent = 261, OpPlayerAsset = 999;
    /// <summary>
    /// ItemConfig Type value that EquipAsync requires.
    /// </summary>
    private const int ItemTypeEquip = 5;

    /// <summary>The ops the client's GM presets use beyond the panel's own, or null when the op is not one of them.</summary>
    private async Task<string> PresetOpAsync(GameSession s, int op, string[] args) => op switch
    {
        OpPlayerAsset => await PlayerAssetAsync(s, args),
        OpJobProfessSkill => await services.GetRequiredService<SkillService>().GmProfessionSkillsAsync(s, Profession(args[0])),
        OpJobProfessAttr => await character.SetProfessionStatsAsync(s, Profession(args[0])),
        OpSetSkillWheel => await services.GetRequiredService<SkillService>().GmSkillBarAsync(s, [.. args.Select(L)]),
        OpSkillQueue => await services.GetRequiredService<SkillService>().GmSkillQueueAsync(s, [.. args.Select(I)]),
        OpEquipWeapon => await EquipAsync(s, I(args[0])),
        OpCreateLvEmblem => await services.GetRequiredService<EmblemService>().GmCreateAsync(s, I(args[0]), args.Length > 1 ? I(args[1]) : 0),
        OpEquipMount => await services.GetRequiredService<CareerSpecialService>().GmLeaseAsync(s, L(args[0]), true, args.Length > 1 && args[1] == "1"),
        OpEquipPendant => await services.GetRequiredService<CareerSpecialService>().GmLeaseAsync(s, L(args[0]), false, false),
        OpSeasonTalent => args.Length > 1 && args[0].Equals("upgradetree", StringComparison.OrdinalIgnoreCase)
            ? await services.GetRequiredService<SeasonTalentService>().GmUpgradeTreeAsync(s, L(args[1]))
            : $"GmSeasonTalent {string.Join(',', args)}: only upgradetree <tree> is known (the presets' one subcommand).",
        OpWarRobe => args.Length > 0 && args[0].Equals("lightupallappearance", StringComparison.OrdinalIgnoreCase)
            ? await services.GetRequiredService<WardrobeService>().GmLightUpAllAsync(s)
            : $"GMWarRobe {string.Join(',', args)}: only lightupallappearance is known (the presets' one subcommand).",
        _ => null,
    };

    /// <summary>ProfessionId of a JobProfessConfig row.</summary>
    private long Profession(string arg)
        => Config.JobProfessConfig.Get(data, L(arg)) is { ProfessionId: var id } ? id : throw new ArgumentException("no JobProfessConfig " + arg);

    /// <summary>GmPlayerAsset openallfunc: open every function for the character, then run the progress handlers.</summary>
    private async Task<string> PlayerAssetAsync(GameSession s, string[] args)
    {
        // Only the openallfunc subcommand is handled. Anything else gets an explanation, not an
        // exception.
        if (args.Length == 0 || !args[0].Equals("openallfunc", StringComparison.OrdinalIgnoreCase))
            return $"GmPlayerAsset {string.Join(',', args)}: only openallfunc is known (the presets' one subcommand).";
        character.OpenAllFunctions(s);
        // After the functions are opened, each registered progress handler runs in order for this
        // session.
        foreach (var handler in character.ProgressHandlers) await handler(s);
        return "Every function is open for this role.";
    }

    /// <summary>OpEquipWeapon: wear what the role already carries of <paramref name="entry"/> (grants one when there isn't any), through the normal equip request.</summary>
    private async Task<string> EquipAsync(GameSession s, int entry)
    {
        // Non-equipment entries are refused before anything is granted.
        if (Config.ItemConfig.Get(data, entry) is not { Type: ItemTypeEquip }) return $"{entry} is not equipment.";
        string name = $"{data.ItemName(entry)} ({entry})";
        // Copies with Grid above 0 are worn, and copies with Grid 0 are carried but not worn.
        int worn = s.Items.Count(i => i.Entry == entry && i.Grid > 0);
        // With no unworn copy, a worn copy ends the op, and otherwise one copy is granted.
        if (s.Items.All(i => i.Entry != entry || i.Grid != 0))
        {
            if (worn > 0) return name + " is already worn.";
            await character.AddItemAsync(s, entry, 1);
        }
        // Among unworn copies, the one with the highest Guid is equipped.
        var item = s.Items.Where(i => i.Entry == entry && i.Grid == 0).MaxBy(i => i.Guid);
        if (item == null) return name + " could not be granted.";
        // The normal equip request is used, so its own rules decide the grid.
        await character.EquipAsync(s, new Romsg.EquipItemOprReq { ItemGUID = item.Guid, Opr = Romsg.EquipItemOprType.EquipOprTypeEquip });
        // The item is read back by Guid. It counts as equipped only if it now sits in a grid.
        if (s.Items.FirstOrDefault(i => i.Guid == item.Guid) is not { Grid: > 0 } worn1)
            return name + " could not be equipped (not appraised, or no grid for it).";
        return $"Equipped {name} in grid {worn1.Grid}"
            + (worn > 0 && s.Items.Count(i => i.Entry == entry && i.Grid > 0) == worn ? ", replacing the copy worn there." : ".");
    }

    /// <summary>
    /// !testing: the in-memory test toggles (alwaysopen, unlimited, reset). A change is synced to every online role
    /// right away; bare !testing shows the current state.
    /// </summary>
    private async Task TestingAsync(GameSession s, string[] args)
    {
        var testing = services.GetRequiredService<TestingSwitches>();
        string first = args.Length == 0 ? "" : args[0].ToLowerInvariant();
        // On/off is read only with exactly two words. Other words give null, and the checks below
        // then throw.
        bool? hasStateArg = args.Length == 2 ? args[1].ToLowerInvariant() switch { "on" => true, "off" => false, _ => null } : null;
        if (first == "alwaysopen" && hasStateArg is { } onOff) testing.AlwaysOpen = onOff;
        else if (first == "unlimited" && hasStateArg is { } cap) testing.UnlimitedRewards = cap;
        else if (first == "reset" && args.Length == 1) testing.Reset();
        else if (args.Length != 0) throw new ArgumentException("alwaysopen on|off | unlimited on|off | reset");
        // A bare !testing only shows the state. Any accepted change first syncs every role.
        if (args.Length != 0)
        {
            var daily = services.GetRequiredService<DailyActivityService>();
            var dungeons = services.GetRequiredService<DungeonService>();
            // Only roles with daily data ready are synced. Each gets its daily events and then its
            // dungeon state.
            await RoleFanout.EachAsync(sessions.All().Where(p => p.Role != null && p.DailyReady), async p =>
            {
                await daily.SyncEventsAsync(p);
                await dungeons.SyncAsync(p);
            });
        }
        await ReplyAsync(s, "Testing: " + testing.Describe() + " (TEST AIDS, not original behaviour; in memory until the next start).");
    }

    public sealed class RoleGmState
    {
        public bool AllFunctionsOpen { get; set; }
    }

    /// <summary>
    /// Signature of every command table entry. The args are the words after the command name.
    /// </summary>
    private delegate Task Command(GameSession session, string[] args);
}
