using LansaNix.ClientHooks;
using LansaNix.Panel;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography;

namespace LansaNix.Server;

/// <summary>Where to listen and which data directory to load, bound from LANSANIX_*</summary>
public sealed class ServerOptions
{
    /// <summary>Exact address the client is told to reconnect to after login. No
    /// detection: the server cannot know its own path when <see cref="BindAddress"/>
    /// is 0.0.0.0. Set an explicit LAN IP on a shared PC.</summary>
    public string PublicHost { get; set; } = IPAddress.Loopback.ToString();
    /// <summary>Interface to bind. Empty = 127.0.0.1 when PublicHost is a loopback
    /// address, otherwise every interface.</summary>
    public string? BindAddress { get; set; }
    /// <summary>
    /// An explicit BindAddress wins and must parse: IPAddress.Parse throws on a bad value. A host
    /// name in PublicHost, which TryParse rejects, binds every interface.
    /// </summary>
    public IPAddress ListenAddress() =>
        !string.IsNullOrEmpty(BindAddress) ? IPAddress.Parse(BindAddress)
        : IPAddress.TryParse(PublicHost, out IPAddress? host) && IPAddress.IsLoopback(host)
            ? IPAddress.Loopback : IPAddress.Any;
    /// <summary>
    /// Default ports: HTTP 5380, micro gate 20000, game gate 33100.
    /// </summary>
    public int HttpPort { get; set; } = 5380;
    public int MicroGatePort { get; set; } = 20000;
    public int GameGatePort { get; set; } = 33100;
    /// <summary>The address the panel binds. Empty = the game server's.</summary>
    public IPAddress PanelListenAddress() =>
        !string.IsNullOrEmpty(Panel.BindAddress) ? IPAddress.Parse(Panel.BindAddress) : ListenAddress();
    /// <summary>
    /// True only when nothing can be reached from off the machine: PublicHost, the game bind and
    /// the panel bind must all resolve to loopback.
    /// </summary>
    public bool LocalOnly()
    {
        // A PublicHost that is a name and not an IP literal counts as not local, even if it names
        // this machine.
        if (!IPAddress.TryParse(PublicHost, out IPAddress? host) || !IPAddress.IsLoopback(host))
            return false;
        // An unparseable bind address is reported as not local instead of letting ListenAddress
        // throw below.
        if (!string.IsNullOrEmpty(BindAddress) && !IPAddress.TryParse(BindAddress, out _))
            return false;
        if (!string.IsNullOrEmpty(Panel.BindAddress) && !IPAddress.TryParse(Panel.BindAddress, out _))
            return false;
        // Both checks run only after every address has been shown to parse.
        return IPAddress.IsLoopback(ListenAddress()) &&
            !Panel.PublicFacing(PanelListenAddress());
    }
    /// <summary>Voice is served only when a voice port is configured.</summary>
    public bool VoiceServed() => Voice.Port > 0;
    /// <summary>
    /// Off-by-default switches; each defaults to false, null or zero.
    /// </summary>
    public bool Ro1MonsterHp { get; set; }
    public bool PetWorldFollower { get; set; }
    public bool NightCycle { get; set; }
    public bool PreloadGameData { get; set; }
    public string? GameDataDir { get; set; }
    public int DebugSendDelayMs { get; set; }
    public string? SeasonStart { get; set; }
    public bool? GmOpenWhenEmpty { get; set; }
    public bool LoginLimitIncludesLoopback { get; set; }
    public string? OperatorToken { get; set; }
    public bool RefuseUnknownAccounts { get; set; }
    public int? GuildLeagueMinMembers { get; set; }
    public int ChickenTestPlayers { get; set; }
    public int ChickenTestTeamSize { get; set; }
    public string DataDir { get; set; } = "data";
    /// <summary>
    /// Defaults to true, unlike the switches above it.
    /// </summary>
    public bool ReconstructedDungeons { get; set; } = true;
    /// <summary>RO1-style aggressive monsters: ordinary aggressive monsters pick
    /// nearby players themselves, within <see cref="Ro1AggressiveMaxLevelGap"/>
    /// levels of their own. Off keeps the quiet, defensive monsters.</summary>
    public bool Ro1AggressiveMonsters { get; set; } = true;
    /// <summary>
    /// With the default of 15, a level 40 monster picks players of level 25 through 55.
    /// </summary>
    public int Ro1AggressiveMaxLevelGap { get; set; } = 15;
    /// <summary>Traffic log mode, "off" by default. When on: one timestamped line per
    /// frame a session sent and per answer the server gave.</summary>
    public string TrafficLog { get; set; } = "off";
    /// <summary>Position plausibility: moves are checked against the running speed.</summary>
    public string WalkCheck { get; set; } = "enforce";
    /// <summary>Transit eligibility check for warps and gates.</summary>
    public string TravelCheck { get; set; } = "enforce";
    /// <summary>
    /// Nested option groups are created up front so binding and reads never meet a null group.
    /// </summary>
    public AntiCheatOptions AntiCheat { get; set; } = new();

    /* Identity vocabulary for the game's strings (area/server names, announcements). */
    /// <summary>The world's cluster id the client compares against its own, default 1.</summary>
    public int ClusterId { get; set; } = 1;
    /// <summary>Free text naming the world (cluster list, lobby, announcements).</summary>
    public string ClusterName { get; set; } = "LansaNix";
    /// <summary>Used as the area name when the script table has no entry.</summary>
    public string AreaName { get; set; } = "Prontera";
    /// <summary>Server-wide maximum stall title length in characters. Invalid text,
    /// control or format characters and over-long titles are refused.</summary>
    public int StallNameMaxLength { get; set; } = 24;
    /// <summary>Whether the client offers 1:1 play: the value handed to the client, default 101.</summary>
    public int PlayBook { get; set; } = 101;
    /// <summary>
    /// These groups are also created up front and are never null after construction.
    /// </summary>
    public OpenContentOptions OpenContent { get; set; } = new();
    public PassOptions Pass { get; set; } = new();
    public ShopOptions Shop { get; set; } = new();
    // Operator accounts allowed to run commands.
    public string[] GmAccounts { get; set; } = [];
    /// <summary>
    /// The panel bind address read by PanelListenAddress and LocalOnly lives in this group.
    /// </summary>
    public PanelOptions Panel { get; set; } = new();
    public FeedbackOptions Feedback { get; set; } = new();
    public BackupOptions Backup { get; set; } = new();
    public UpdateOptions Updates { get; set; } = new();
    public ReceiptRetentionOptions ReceiptRetention { get; set; } = new();
    /// <summary>Failed logins one source IP may spend in a minute. Excess attempts
    /// are refused before the database is touched; successful sign-ins do not
    /// spend the budget.</summary>
    public int LoginAttemptsPerMinute { get; set; } = 20;
    /// <summary>
    /// Holds the chat flood limits; the guard is off until ChatFlood.Enabled is set.
    /// </summary>
    public ChatFloodOptions ChatFlood { get; set; } = new();
    /// <summary>Per-IP limit on gift-code attempts a minute. Brute force is infeasible
    /// regardless; this only stops flooding.</summary>
    public int GiftCodeAttemptsPerMinute { get; set; } = 10;
    /// <summary>
    /// Voice.Port decides VoiceServed; the default port of 0 means voice is not served.
    /// </summary>
    public VoiceOptions Voice { get; set; } = new();
    /// <summary>Extra guild-name filter words: creating a guild cannot be taken back and its name reaches the whole world.</summary>
    public string[] GuildBlockedWords { get; set; } = [];
    /// <summary>Who may found a guild.</summary>
    public string GuildFounding { get; set; } = "responders";
    /// <summary>How long a session with no connection survives before it is saved away and forgotten, in seconds.
    /// Logging back in within the window resumes it.</summary>
    public int ReconnectGraceSeconds { get; set; } = 60;
    /// <summary>Loading barrier: how long the server holds a transfer (warp/gate/respawn) for the client to confirm its own reload, before warping the subject back and releasing the peers.</summary>
    public int SceneLoadTimeoutSeconds { get; set; } = 90;
    /// <summary>How long a raid preparation keeps the instance open before it is locked and the boss appears.</summary>
    public int RaidPreparationSeconds { get; set; } = 120;
    /// <summary>How fast story-trigger NPC command queues run, in percent of the nominal one-step-per-second: 100 is the nominal pace, lower runs longer, higher shorter.</summary>
    public int ScriptedScenePacePercent { get; set; } = 100;
    /// <summary>Per-scene limits on spawned breeds: past the cap a killed monster
    /// stays gone instead of respawning. Empty by default.</summary>
    public List<SpawnLimitRule> SpawnLimits { get; set; } = [];
    /// <summary>Per-level-band experience multipliers for field kills, in percent.
    /// Empty by default.</summary>
    public List<FieldExpRule> FieldExpRates { get; set; } = [];
    /// <summary>
    /// Party sharing is off by default and is enabled within this group.
    /// </summary>
    public PartyExpShareOptions PartyExpShare { get; set; } = new();

    /// <summary>Whether bosses drop star cores.</summary>
    public bool StarCoreDrops { get; set; } = true;
    /// <summary>Drop chance in percent, at most one per kill.</summary>
    public int LordsManePercent { get; set; } = 10;
    /// <summary>Drop chance in percent.</summary>
    public int TitleCrestPercent { get; set; } = 25;

    /// <summary>During day hours a tavern drink serves HP/MP recovery instead of the glow buff.</summary>
    public bool TavernDayDrinks { get; set; } = true;
    /// <summary>Every MvP map runs a whole-map countdown ending in a wipe; its length in seconds.</summary>
    public int RaidEnrageSeconds { get; set; } = 600;
    /// <summary>
    /// Boss skill timings and limits.
    /// </summary>
    public BossSkillOptions BossSkills { get; set; } = new();
    /// <summary>
    /// Both testing switches default to false.
    /// </summary>
    public TestingOptions Testing { get; set; } = new();
}

/// <summary>Testing-only open doors for exercising content whose openers need
/// conditions a table reconstruction does not carry.</summary>
public sealed class TestingOptions
{
    /// <summary>Stall shops with no sale window defined open at any day, hour or
    /// minute.</summary>
    public bool AlwaysOpen { get; set; }
    /// <summary>Rewards are delivered every time instead of once.</summary>
    public bool UnlimitedRewards { get; set; }
}

/// <summary>
/// Times are in milliseconds. With the defaults the first cast comes 3 s after engagement, casts
/// are at least 2 s apart, and phase changes happen at 50% and 25% HP.
/// </summary>
public sealed class BossSkillOptions
{
    /// <summary>
    /// Boss skills are on unless turned off here.
    /// </summary>
    public bool Enabled { get; set; } = true;
    public int FirstCastDelayMs { get; set; } = 3_000;
    public int GlobalCooldownMs { get; set; } = 2_000;
    public int PlaceholderCooldownMs { get; set; } = 15_000;
    /// <summary>
    /// Values are percentages of maximum HP, listed highest first.
    /// </summary>
    public int[] PhaseHpPercents { get; set; } = [50, 25];
    public float DefaultRadius { get; set; } = 5f;
    public float MaxReach { get; set; } = 15f;
    public int MaxHitsPerCast { get; set; } = 6;
    public int DamagePercent { get; set; } = 100;
    public int SummonCount { get; set; } = 3;
    public int SummonLifeMs { get; set; } = 30_000;
}

/// <summary>How long raw receipt bodies stay on disk. The row (the statement entry,
/// the proof of charge) is never removed; only the per-attempt bodies. Days
/// is the window in which a body can still be looked over.
/// IntervalMinutes is how often the sweep runs.</summary>
public sealed class ReceiptRetentionOptions
{
    /// <summary>
    /// With the defaults, bodies older than 2 days are deleted at most 500 per sweep, and a sweep
    /// runs every 60 minutes.
    /// </summary>
    public int Days { get; set; } = 2;
    public int BatchSize { get; set; } = 500;
    public int IntervalMinutes { get; set; } = 60;
}

/// <summary>The game's "send us feedback" dialog. The original reported through a
/// channel a modern client no longer has, so the message is delivered to the
/// operator through a webhook. Empty webhook URL = the command acknowledges without delivering.</summary>
public sealed class FeedbackOptions
{
    /// <summary>Discord channel webhook the message is delivered to.</summary>
    public string? DiscordWebhookUrl { get; set; }
    /// <summary>Longest message accepted, in characters.</summary>
    public int MaxLength { get; set; } = 1000;
    /// <summary>How much recent conversation is included.</summary>
    public int ContextLines { get; set; } = 40;
    /// <summary>
    /// Context is limited both by line count and by age in minutes.
    /// </summary>
    public int ContextMinutes { get; set; } = 15;
    /// <summary>Abuse brake, per account.</summary>
    public int CooldownSeconds { get; set; } = 5;
}

/// <summary>Spam guard, off by default: open and private lines are counted inside a
/// window; repeats of the same text are a separate, shorter window. A tripped
/// limit drops the line and tells the sender. Staff are exempt.</summary>
public sealed class ChatFloodOptions
{
    /// <summary>
    /// Off by default, so none of the limits below apply until it is set.
    /// </summary>
    public bool Enabled { get; set; }
    /// <summary>
    /// With the defaults, a 6th open line or an 11th private line within 10 s trips the limit.
    /// </summary>
    public int WindowSeconds { get; set; } = 10;
    public int OpenLines { get; set; } = 5;
    public int PrivateLines { get; set; } = 10;
    public int DuplicateSeconds { get; set; } = 30;
    /// <summary>How long a tripped sender stays muted.</summary>
    public int MuteSeconds { get; set; } = 60;
}

/// <summary>Update check for hosted servers: looks up the latest GitHub release of
/// <see cref="Repository"/> so the admin panel can say a newer build exists.</summary>
public sealed class UpdateOptions
{
    /// <summary>
    /// With the defaults the check runs every 6 hours against the configured repository.
    /// </summary>
    public bool Check { get; set; } = true;
    public string Repository { get; set; } = "zalmelor/lansanix-server";
    public double CheckHours { get; set; } = 6;
    /// <summary>GitHub API base URL.</summary>
    public string ApiUrl { get; set; } = "https://api.github.com";
    /// <summary>Install directory. Empty = the running build's base directory.</summary>
    public string? InstallDir { get; set; }
    /// <summary>Hosting mode, "auto" by default.</summary>
    public string Hosting { get; set; } = "auto";
}

/// <summary>Backups of the database: consistent snapshots on a version change and on
/// the interval, named and timestamped apart.</summary>
public sealed class BackupOptions
{
    /// <summary>How many to keep, oldest deleted first.</summary>
    public int Keep { get; set; } = 20;
    /// <summary>Hours between backups when the version is unchanged.</summary>
    public double IntervalHours { get; set; } = 6;
    /// <summary>How many of the newest backups stay uncompressed.</summary>
    public int Uncompressed { get; set; } = 2;
    /// <summary>Do not *start* a backup with less than this free on the volume.</summary>
    public int ReserveMegabytes { get; set; } = 1024;
    /// <summary>Past this, the database is reported as outgrowing automatic backups.</summary>
    public int BigDatabaseMegabytes { get; set; } = 4096;
    /// <summary>How often the size check runs.</summary>
    public int BigDatabaseCheckHours { get; set; } = 24;
}

/// <summary>Voice chat server settings. Port 0 = voice is not served.</summary>
public sealed class VoiceOptions
{
    /// <summary>
    /// 0 means voice is not served; see ServerOptions.VoiceServed.
    /// </summary>
    public int Port { get; set; }
    public int MaxRoomSize { get; set; } = 40;
    public int MaxTavernRoomSize { get; set; } = 200;
    /// <summary>
    /// Audio frame rate limit; Burst is the headroom above it.
    /// </summary>
    public int FramesPerSecond { get; set; } = 50;
    public int Burst { get; set; } = 10;
    /// <summary>
    /// Control frames are limited separately from audio, with their own burst.
    /// </summary>
    public int ControlPerSecond { get; set; } = 10;
    public int ControlBurst { get; set; } = 20;
    /// <summary>
    /// Plaintext payload limit. ReadFrameAsync adds 24 bytes on top of it once a cipher is
    /// installed.
    /// </summary>
    public int MaxPayload { get; set; } = 512;
    /// <summary>
    /// Ticket lifetime in seconds.
    /// </summary>
    public int TicketSeconds { get; set; } = 60;
    /// <summary>
    /// Connection caps: 1024 in total and 8 per IP by default.
    /// </summary>
    public int MaxConnections { get; set; } = 1024;
    public int MaxConnectionsPerIp { get; set; } = 8;
    public int MaxFailedAuthPerIp { get; set; } = 10;
    public int FirstFrameTimeoutSeconds { get; set; } = 5;
    public int IdleTimeoutSeconds { get; set; } = 30;
}

/// <summary>
/// Free products and one free top-up per user per day by default.
/// </summary>
public sealed class ShopOptions
{
    /// <summary>Shop products are free.</summary>
    public bool FreeProducts { get; set; } = true;
    /// <summary>The per-user daily cap on free top-ups.</summary>
    public int FreeTopUpsPerDay { get; set; } = 1;
}

/// <summary>
/// Both pass switches default to false.
/// </summary>
public sealed class PassOptions
{
    /// <summary>The premium battle pass for free.</summary>
    public bool FreePremium { get; set; }
    /// <summary>
    /// Defaults to false.
    /// </summary>
    public bool Play { get; set; }
}

/// <summary>Opens content whose original schedule no longer runs: forced functions
/// and activities, time-limit windows held open, closed activities and the
/// territory war cycle. Off by default.</summary>
public sealed class OpenContentOptions
{
    /// <summary>
    /// Master switch: every predicate below returns false while this is off, whatever the lists
    /// hold.
    /// </summary>
    public bool Enabled { get; set; }
    /// <summary>Functions forced open.</summary>
    public long[] Functions { get; set; } = [7201, 70122, 41, 1000000, 96, 69, 14];
    /// <summary>Activities forced open.</summary>
    public long[] Activities { get; set; } = [200];
    /// <summary>One switch covers every season stage's activities.</summary>
    public bool SeasonStageActivities { get; set; } = true;
    /// <summary>
    /// Only takes effect through ServerDayFree, which also requires Enabled.
    /// </summary>
    public bool IgnoreServerDay { get; set; } = true;
    /// <summary>Length of the territory war cycle in days; 0 = off.</summary>
    public int TerritoryWarCycleDays { get; set; } = 14;
    /// <summary>Time-limit windows are held open instead of expiring, except those
    /// listed in <see cref="KeepTimeLimits"/>.</summary>
    public bool PerpetualWindows { get; set; } = true;
    /// <summary>Activities kept shut.</summary>
    public long[] ClosedActivities { get; set; } = [1011, 1012, 1013, 1014];
    /// <summary>Windows that keep their own time limit.</summary>
    public long[] KeepTimeLimits { get; set; } = [1021, 1023, 1036];
    /// <summary>
    /// Read only through PerpetualAbsoluteWindow, which also requires PerpetualWindows.
    /// </summary>
    public long[] PerpetualAbsolute { get; set; } = [1060];
    /// <summary>
    /// Linear Contains over a short array; the defaults hold seven ids.
    /// </summary>
    public bool Forces(long functionId) => Enabled && Functions.Contains(functionId);
    public bool ForcesActivity(long activityId) => Enabled && Activities.Contains(activityId);
    public bool OpensStageActivities => Enabled && SeasonStageActivities;
    public bool ServerDayFree => Enabled && IgnoreServerDay;
    /// <summary>The territory war cycle in seconds; 0 = off.</summary>
    public long TerritoryWarPeriod => Enabled && TerritoryWarCycleDays > 0 ? TerritoryWarCycleDays * 86400L : 0;
    public bool Closes(long activityId) => Enabled && ClosedActivities.Contains(activityId);
    /// <summary>
    /// KeepTimeLimits is an exception list; an id listed there keeps its own expiry even while
    /// windows are held open.
    /// </summary>
    public bool Perpetual(long timeLimitId) => Enabled && PerpetualWindows && !KeepTimeLimits.Contains(timeLimitId);
    public bool PerpetualAbsoluteWindow(long timeLimitId) =>
        Enabled && PerpetualWindows && PerpetualAbsolute.Contains(timeLimitId);
}

/// <summary>
/// Bound from configuration; no validation is done here.
/// </summary>
public sealed class SpawnLimitRule
{
    /// <summary>Scene id the rule applies to; 0 = every scene.</summary>
    public long Scene { get; set; }
    /// <summary>Breed id the rule applies to.</summary>
    public int Npc { get; set; }
    /// <summary>Live-count cap: while the count is at or past it, killed monsters stay gone.</summary>
    public int Max { get; set; }
}

/// <summary>How one kill's experience is shared in a party. Dead and offline
/// members take no share.</summary>
public sealed class PartyExpShareOptions
{
    /// <summary>
    /// Off by default; Mode chooses how the share is split.
    /// </summary>
    public bool Enabled { get; set; }
    public PartyExpShareMode Mode { get; set; }
}

public sealed class FieldExpRule
{
    /// <summary>
    /// Level band for a field experience multiplier.
    /// </summary>
    public int MinLevel { get; set; }
    public int MaxLevel { get; set; }
    /// <summary>
    /// 100 percent leaves experience unchanged.
    /// </summary>
    public int Percent { get; set; } = 100;
}
