/*
 * Serves the admin panel's update page and polls a release feed in the background, keeping the
 * last answer in memory and in a JSON file under the update folder. Panel calls check the feed,
 * start or cancel a background download, discard a staged package, and schedule an install or
 * rollback as a restart step with PanelOperations. Every mutable field (_cache, _job, _download,
 * _staged, _installing) is read and changed under _gate, while network, disk and audit work happen
 * outside that lock. An install or rollback step writes a pending record before the restart;
 * Recover reads it at the next start and ConfirmAsync writes the outcome to history and the audit
 * log.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Http;

namespace LansaNix.Server.Updates;

/// <summary>
/// Keeps the server itself up to date: the releases list, the platform package of one
/// release, the hand-over out of the running server, and the rollback to the version that
/// was kept. A running server cannot replace its own files or its own database, so a
/// download only stages the package, and the install is a restart step
/// (<see cref="PanelOperations"/>) that backs the database up and swaps the files
/// (<see cref="UpdateInstaller.Swap"/>) while the server is about to stop. The backup of
/// the database gates the hand-over, and an update backup is what a rollback puts back.
/// </summary>
/// <remarks>
/// <para>
/// GitHub is the source. A release whose package has no SHA-256 digest is never downloaded,
/// and neither is one whose download address is not https.
/// </para>
/// <para>
/// The manager writes below <see cref="UpdatePaths.Root"/>, and <see cref="Recover"/> at start
/// rebuilds what it knows from there. Only one staged package is kept; it is deleted by the
/// next install or by a discard.
/// </para>
/// </remarks>
public sealed partial class UpdateManager : Microsoft.Extensions.Hosting.BackgroundService, LansaNix.Panel.IPanelUpdates
{
    /// <summary>
    /// A panel-triggered check is skipped if the previous attempt began less than this long ago, so
    /// repeated page loads reuse the cached answer.
    /// </summary>
    private static readonly TimeSpan CheckSpacing = TimeSpan.FromMinutes(1d);

    /// <summary>
    /// The background loop waits at least this long before any check, even when one is already
    /// overdue at start-up.
    /// </summary>
    private static readonly TimeSpan FirstCheck = TimeSpan.FromMinutes(2d);
    /// <summary>
    /// Only the last 20 history lines are returned to the page, newest first.
    /// </summary>
    private const int HistoryShown = 20;
    /// <summary>
    /// Once the history file exceeds 400 lines, AppendHistory cuts it back to the last 200.
    /// </summary>
    private const int HistoryKept = 200;
    private readonly ServerOptions _options;
    private readonly UpdatePaths _paths;
    private readonly System.Net.Http.HttpClient _http;
    private readonly ReleaseFeed _feed;
    private readonly LansaNix.Server.Accounts.DatabaseBackup _backups;
    private readonly LansaNix.Server.Accounts.AccountStore _accounts;
    private readonly LansaNix.Server.Http.PanelOperations _ops;
    private readonly System.TimeProvider _clock;
    private readonly Microsoft.Extensions.Logging.ILogger<UpdateManager> _log;
    private readonly UpdatePlatform? _platform;

    private readonly string? _platformName;
    private readonly string _running;
    private readonly ReleaseVersion? _installed;

    /// <summary>How this instance is hosted, which decides whether and how it installs.</summary>
    public LansaNix.Server.Updates.UpdateHosting Hosting { get; }

    /// <summary>
    /// Guards _cache, _job, _download, _staged and _installing; Busy reads them and must be called
    /// while holding it.
    /// </summary>
    private readonly object _gate = new object();

    /// <summary>The releases last seen, when they were looked for and whether that last look failed.</summary>
    private sealed record FeedCache(
        System.Collections.Generic.List<LansaNix.Server.Updates.ReleaseInfo> Releases,
        string? ETag,
        System.DateTimeOffset? Checked,
        System.DateTimeOffset? Attempted,
        string? Error,
        System.DateTimeOffset? RetryAt);

    /// <summary>
    /// Starts empty with no ETag and no timestamps; Recover may replace it from the saved feed
    /// file.
    /// </summary>
    private FeedCache _cache = new FeedCache(new System.Collections.Generic.List<ReleaseInfo>(), null, null, null, null, null);

    /// <summary>What the background download is doing right now.</summary>
    private sealed record UpdateJob(string Phase, string? Tag, long Done, long Total, string? Message)
    {
        /// <summary>
        /// The resting state; "failed" is also not Running, so DiscardAsync can clear a failed job.
        /// </summary>
        public static readonly LansaNix.Server.Updates.UpdateManager.UpdateJob Idle = new UpdateJob("idle", null, 0L, 0L, null);
        public bool Running
        {
            get
            {
                // Only these three phases count as active, and they block Busy and allow
                // CancelDownloadAsync.
                return Phase is "downloading" or "extracting" or "checking";
            }
        }
    }

    /// <summary>
    /// Replaced as a whole through `with` under _gate, so State always reads one consistent record.
    /// </summary>
    private LansaNix.Server.Updates.UpdateManager.UpdateJob _job = UpdateJob.Idle;
    /// <summary>
    /// Created per download so a cancel reaches only the run in progress; the previous source is
    /// disposed when a new one is made.
    /// </summary>
    private System.Threading.CancellationTokenSource? _download;

    /// <summary>
    /// Set only after a package is unpacked and checked, and cleared by a discard or a successful
    /// install step.
    /// </summary>
    private StagedRecord? _staged;

    // An install is in progress: the page shows nothing to confirm and offers nothing else.
    private bool _installing;
    /// <summary>
    /// BackupForUpdate keeps this many of the newest *.db files in the backups folder and deletes
    /// the rest.
    /// </summary>
    private const int UpdateBackupsKept = 3;

    public UpdateManager(Microsoft.Extensions.Options.IOptions<LansaNix.Server.ServerOptions> options, LansaNix.Server.Accounts.DatabaseBackup backups, LansaNix.Server.Accounts.AccountStore accounts, LansaNix.Server.Http.PanelOperations ops, System.TimeProvider clock, Microsoft.Extensions.Logging.ILogger<UpdateManager> log, System.Net.Http.HttpMessageHandler? handler = null, LansaNix.Server.Updates.UpdateHosting.Probe? probe = null)
    {
        _options = options.Value;
        _paths = new UpdatePaths(_options.DataDir);
        // With a supplied handler, the client is built with disposeHandler false, so disposing
        // _http leaves that handler to its owner.
        _http = handler == null ? new System.Net.Http.HttpClient() : new System.Net.Http.HttpClient(handler, false);
        // No deadline on the whole request: the package is large and may take longer than
        // a minute to come; the job is cancelled by the admin instead.
        _http.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
        // The feed shares this client, so the infinite timeout applies to release-list requests as
        // well.
        _feed = new ReleaseFeed(_http, _options.Updates, clock);
        _backups = backups;
        _accounts = accounts;
        _ops = ops;
        _clock = clock;
        _log = log;
        // A probe can be supplied to stand in for the live environment; otherwise the current one
        // is probed.
        Hosting = UpdateHosting.Detect(_options.Updates, probe ?? UpdateHosting.Probe.Current());
        _platformName = UpdatePlatform.Current();
        _platform = UpdatePlatform.Of(_platformName);
        _running = ReleaseVersion.Running;
        // If the running version string does not parse, _installed stays null, and the "newer than
        // installed" checks are skipped rather than refused.
        _installed = ReleaseVersion.TryParse(_running, out var version) ? (ReleaseVersion?)version : null;
    }

    /// <summary>
    /// The normalised version text when it parsed, otherwise the raw running string unchanged.
    /// </summary>
    private string Installed
    {
        get
        {
            ref readonly ReleaseVersion? version = ref _installed;
            return version?.ToString() ?? _running;
        }
    }

    private string UserAgent => "LansaNix-Server/" + Installed;

    private System.DateTimeOffset Now => _clock.GetUtcNow();

    public override System.Threading.Tasks.Task StartAsync(System.Threading.CancellationToken cancellationToken)
    {
        try
        {
            // Runs before base.StartAsync, so the cache, staged package and leftovers are in place
            // before ExecuteAsync first reads them.
            Recover();
        }
        catch (Exception ex) when (ex is IOException or System.UnauthorizedAccessException or System.Text.Json.JsonException)
        {
            // Recovery is housekeeping: a folder it cannot read is met again at the next
            // download or restart.
            LogRecoverFailed(_log, ex);
        }

        // Only the listed I/O and JSON exceptions are swallowed above; any other one stops the
        // start.
        return base.StartAsync(cancellationToken);
    }

    /// <summary>
    /// Deletes what a crash left behind (downloads that never finished, hand-over leftovers)
    /// and rebuilds what the folder knows: the feed cache, a staged package that still
    /// matches this platform, and a hand-over that is still unconfirmed.
    /// </summary>
    private void Recover()
    {
        // With no update folder there is nothing to clean or restore.
        if (!Directory.Exists(_paths.Root))
        {
            return;
        }
        if (Directory.Exists(_paths.Downloads))
        {
            // Unfinished downloads are only deleted here, never resumed.
            foreach (var path in Directory.EnumerateFiles(_paths.Downloads, "*.part"))
            {
                UpdatePackage.TryDelete(path);
            }
        }

        var staged = UpdateInstaller.ReadJson<StagedRecord>(_paths.Staged);
        // A staged record is kept only if it was made for this platform and its server file is
        // still present; otherwise the page shows nothing staged, though the record file stays on
        // disk.
        if (staged != null && staged.Platform == _platformName && File.Exists(Path.Combine(staged.Folder, _platform != null ? _platform.ServerFile : "-")))
        {
            _staged = staged;
        }

        var feed = UpdateInstaller.ReadJson<FeedCache>(_paths.Feed);
        if (feed != null)
        {
            // A saved error is dropped so the page does not report a failure from before the
            // restart; Attempted and RetryAt are kept, which sets when the loop checks next.
            _cache = feed with { Error = null };
        }

        var install = Hosting.InstallDir;
        if (install != null)
        {
            UpdateInstaller.DeleteLeftovers(install);
        }

        var pending = UpdateInstaller.ReadJson<PendingRecord>(_paths.Pending);
        if (pending != null)
        {
            // Fired without awaiting so start-up does not wait on the history write and the audit
            // database.
            _ = ConfirmAsync(pending);
        }
    }

    private async System.Threading.Tasks.Task ConfirmAsync(PendingRecord pending)
    {
        // Deleted first, so a crash during confirmation does not confirm the same hand-over again
        // at the next start.
        UpdatePackage.TryDelete(_paths.Pending);

        // Succeeds only if the planned target parses and equals the parsed running version; an
        // unparseable target is recorded as failed.
        var confirmed = ReleaseVersion.TryParse(pending.To, out var version) && version == _installed;
        var detail = confirmed
            ? "The server started as " + Installed + "."
            : "The server started as " + Installed + ", not the planned " + pending.To + ".";
        AppendHistory(new HistoryRecord(Now, confirmed ? "started" : "failed", pending.From, Installed, pending.By, detail));
        try
        {
            // Audit failures are only logged, since the server has already restarted and there is
            // nothing left to undo.
            await AuditAsync(pending.By, (pending.Kind == "rollback" ? "rollback: " : "install: ") + detail);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            LogRecoverFailed(_log, ex);
        }
    }

    protected override async System.Threading.Tasks.Task ExecuteAsync(System.Threading.CancellationToken stoppingToken)
    {
        // No background polling unless both update checks and the panel are enabled; CheckAsync
        // still works without this loop.
        if (!_options.Updates.Check || !_options.Panel.Enabled)
        {
            return;
        }
        // CheckHours below one hour is raised to one hour, e.g. 0.25 gives a one-hour interval.
        var interval = TimeSpan.FromHours(Math.Max(1d, _options.Updates.CheckHours));
        try
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                System.DateTimeOffset due;
                TimeSpan wait;
                lock (_gate)
                {
                    // With no previous attempt, MinValue plus the interval lies in the past, so
                    // wait turns negative and the FirstCheck floor applies.
                    due = (_cache.Attempted ?? DateTimeOffset.MinValue) + interval;
                    // A RetryAt from the feed (for example after a rate limit) postpones the next
                    // check when it is later than the normal due time.
                    if (_cache.RetryAt > due)
                    {
                        due = _cache.RetryAt.Value;
                    }

                    wait = due - Now;
                }

                // Delay takes _clock, so a fake TimeProvider controls the timing; cancellation
                // lands in the empty catch and ends the loop quietly.
                await System.Threading.Tasks.Task.Delay(wait < FirstCheck ? FirstCheck : wait, _clock, stoppingToken);
                await CheckCoreAsync(stoppingToken);
            }
        }
        catch (System.OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// Looks for a newer release, limited so that the git host is not asked on every screen
    /// load; the answer comes back immediately from the cache instead. Repeated requests
    /// within the spacing reuse the last result.
    /// </summary>
    public async System.Threading.Tasks.Task<LansaNix.Panel.PanelUpdateState> CheckAsync(string admin)
    {
        bool shouldCheck;
        lock (_gate)
        {
            // A null Attempted makes the lifted comparison false, so the first call checks; a
            // RetryAt still ahead of Now blocks the check.
            shouldCheck = _options.Updates.Check && !(Now - _cache.Attempted < CheckSpacing) && !(_cache.RetryAt > Now);
        }
        if (shouldCheck)
        {
            // CancellationToken.None: a panel-triggered check runs to the end even if the server
            // starts stopping.
            await CheckCoreAsync(System.Threading.CancellationToken.None);
        }
        return State();
    }

    private async System.Threading.Tasks.Task CheckCoreAsync(System.Threading.CancellationToken ct)
    {
        string? etag;
        lock (_gate)
        {
            // Attempted is stamped before the request, so another CheckAsync arriving during the
            // fetch sees it and skips instead of sending a second request.
            _cache = _cache with { Attempted = Now };
            // The ETag is sent only when releases are cached; with an empty list a "not modified"
            // answer would leave the page with nothing to show.
            etag = _cache.Releases.Count > 0 ? _cache.ETag : null;
        }
        var response = await _feed.FetchAsync(etag, UserAgent, ct);
        FeedCache next;
        lock (_gate)
        {
            // A fresh list replaces the releases and ETag and clears any error or retry time.
            if (response is { Releases: { } releases })
            {
                next = _cache with { Releases = releases.ToList(), ETag = response.ETag, Checked = Now, Error = null, RetryAt = null };
            }
            else if (response is { NotModified: true })
            {
                // Not modified: the cached releases stand, and only the time of the last good
                // answer moves.
                next = _cache with { Checked = Now, Error = null, RetryAt = null };
            }
            else
            {
                // A failure keeps the old releases and their Checked time and records the error
                // and any retry time the feed gave.
                next = _cache with { Error = response.Error, RetryAt = response.RetryAt };
            }
            _cache = next;
        }
        if (response.Error != null)
        {
            LogCheckFailed(_log, response.Error);
        }
        try
        {
            // Written outside the lock; a write failure is only logged, and the in-memory cache
            // stays current.
            UpdateInstaller.WriteJson(_paths.Feed, next);
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
        {
            LogRecoverFailed(_log, ex);
        }
    }

    /// <summary>What the page shows, without a network round trip.</summary>
    public System.Threading.Tasks.Task<LansaNix.Panel.PanelUpdateState> StateAsync()
    {
        // Synchronous underneath; no network or feed call is made.
        return Task.FromResult(State());
    }

    /// <summary>
    /// What the page shows. The <c>scheduled</c> job is not this manager's job.
    /// </summary>
    private LansaNix.Panel.PanelUpdateState State()
    {
        FeedCache cache;
        UpdateJob job;
        StagedRecord? staged;
        bool installing;
        lock (_gate)
        {
            // Snapshot of all four fields in one lock, so the page never shows, for example, a
            // staged package together with a job that has already replaced it.
            cache = _cache;
            job = _job;
            staged = _staged;
            installing = _installing;
        }

        var releases = cache.Releases.Where(delegate(LansaNix.Server.Updates.ReleaseInfo r)
            {
                // If the running version did not parse, every cached release is listed.
                return (!_installed.HasValue) ? true : (r.Version > _installed.GetValueOrDefault());
            }).Select(Release).ToList();
        var plus = _running.IndexOf('+', StringComparison.Ordinal);
        // The build text after '+' is taken as the commit and shortened to seven characters, e.g.
        // "1.2.0+abcdef123" gives "abcdef1"; with no '+' the commit is null.
        var commit = ((plus >= 0) ? _running.Substring(plus + 1) : "");
        var interval = TimeSpan.FromHours(Math.Max(1d, _options.Updates.CheckHours));
        // The next-check time is null when checks or the panel are off, and otherwise the later of
        // last attempt plus interval and RetryAt; the feed error is hidden when checks are off.
        return new LansaNix.Panel.PanelUpdateState(new LansaNix.Panel.PanelUpdateInstalled(Installed, commit.Length > 0 ? commit.Substring(0, Math.Min(7, commit.Length)) : null, _platformName), HostingState(staged), new LansaNix.Panel.PanelUpdateCheck(_options.Updates.Check, _options.Updates.Repository, cache.Checked, (!_options.Updates.Check || !_options.Panel.Enabled) ? ((System.DateTimeOffset?)null) : new DateTimeOffset?(Later((cache.Attempted ?? Now) + interval, cache.RetryAt)), _options.Updates.Check ? cache.Error : null), releases, (cache.Releases.Count > 0) ? Release(cache.Releases[0]) : null, JobState(job, staged, installing), (staged == null) ? null : new LansaNix.Panel.PanelStagedUpdate(staged.Tag, staged.Version, staged.Folder, staged.Bytes, staged.Sha256, staged.Staged), PreviousState(), History());
    }

    private static System.DateTimeOffset Later(System.DateTimeOffset a, System.DateTimeOffset? b)
    {
        // A null b compares false, so a is returned.
        return b > a ? b.Value : a;
    }

    private LansaNix.Panel.PanelRelease Release(LansaNix.Server.Updates.ReleaseInfo r)
    {
        // With no package for this platform, the asset name is null, the size is 0 and the digest
        // flag is false.
        var localAsset = _platform?.Pick(r);
        return new LansaNix.Panel.PanelRelease(r.Tag, r.Version.ToString(), r.Name, r.Published, r.Notes, r.Page, localAsset?.Name, localAsset?.Size ?? 0L, localAsset?.Sha256 != null);
    }

    private LansaNix.Panel.PanelUpdateJob JobState(UpdateJob job, StagedRecord? staged, bool installing)
    {
        // An install or rollback in progress outranks everything else the page could show.
        if (installing)
        {
            return new LansaNix.Panel.PanelUpdateJob("installing", staged?.Tag, 0L, 0L, null);
        }
        // A planned update or rollback shows as "planned"; a planned shutdown or plain restart
        // falls through to the download job or the staged package.
        return _ops.PlannedKind switch
        {
            "update" or "rollback" => new LansaNix.Panel.PanelUpdateJob("planned", staged?.Tag, 0L, 0L, null),
            _ => job.Phase != "idle" ? new LansaNix.Panel.PanelUpdateJob(job.Phase, job.Tag, job.Done, job.Total, job.Message) : staged != null ? new LansaNix.Panel.PanelUpdateJob("staged", staged.Tag, 0L, 0L, null) : new LansaNix.Panel.PanelUpdateJob("idle", null, 0L, 0L, null),
        };
    }

    private LansaNix.Panel.PanelPreviousVersion? PreviousState()
    {
        // Read from disk on every call, so the page reflects the record the last swap left.
        var previousRecord = UpdateInstaller.ReadPrevious(_paths);
        if (previousRecord == null)
        {
            return null;
        }
        var backup = previousRecord.Backup;
        var localBackup = backup != null ? new System.IO.FileInfo(System.IO.Path.Combine(_paths.Backups, backup)) : null;
        // The backup name and size are shown only if the file still exists; BackupForUpdate may
        // already have pruned it.
        return new LansaNix.Panel.PanelPreviousVersion(previousRecord.Version, previousRecord.Saved, localBackup != null && localBackup.Exists ? localBackup.Name : null, localBackup != null && localBackup.Exists ? localBackup.Length : 0L);
    }

    private System.Collections.Generic.IReadOnlyList<LansaNix.Panel.PanelUpdateHistory> History()
    {
        if (!File.Exists(_paths.History))
        {
            return Array.Empty<LansaNix.Panel.PanelUpdateHistory>();
        }

        try
        {
            return
            [
                .. File.ReadLines(_paths.History).TakeLast(HistoryShown).Reverse().Select(delegate (string line)
                {
                    try
                    {
                        return JsonSerializer.Deserialize<HistoryRecord>(line, UpdateInstaller.Json);
                    }
                    catch (System.Text.Json.JsonException)
                    {
                        return null;
                    }
                })
                .OfType<HistoryRecord>()
                .Select(h => new LansaNix.Panel.PanelUpdateHistory(h.Utc, h.Kind, h.From, h.To, h.By, h.Detail)),
            ];
        }
        catch (System.IO.IOException)
        {
            // A history file that cannot be read gives an empty list rather than an error on the
            // page.
            return Array.Empty<LansaNix.Panel.PanelUpdateHistory>();
        }
    }

    private void AppendHistory(HistoryRecord record)
    {
        try
        {
            Directory.CreateDirectory(_paths.Root);
            // One JSON object per line, which is how History reads it back.
            File.AppendAllText(_paths.History, JsonSerializer.Serialize(record, UpdateInstaller.Json) + "\n");
            var lines = File.ReadAllLines(_paths.History);
            // Trimming starts only above 400 lines and cuts back to 200, so the rewrite happens
            // roughly once per 200 appends; 401 lines become the last 200.
            if (lines.Length > 400)
            {
                File.WriteAllLines(_paths.History, new ArraySegment<string>(lines, lines.Length - HistoryKept, HistoryKept));
            }
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
        {
            LogRecoverFailed(_log, ex);
        }
    }

    private System.Threading.Tasks.Task<bool> AuditAsync(string admin, string detail)
    {
        // Every update action is audited under the "update" action with the target "server" and a
        // Unix-seconds timestamp.
        return _accounts.WriteAsync<bool>(new LansaNix.Server.Accounts.Persistence.AdminAuditWritePlan(Now.ToUnixTimeSeconds(), admin, "update", "server", detail));
    }

    private static string Stamp(System.DateTimeOffset at)
    {
        // The 'Z' is literal; the values passed in come from Now, which reads GetUtcNow and so has
        // a zero offset.
        return at.ToString("yyyy-MM-dd HH:mm:ss'Z'", CultureInfo.InvariantCulture);
    }

    public override void Dispose()
    {
        System.Threading.CancellationTokenSource? download;
        lock (_gate)
        {
            // The source is taken out under the lock and cancelled outside it, so a run reporting
            // progress through SetJob cannot deadlock with Dispose.
            download = _download;
            _download = null;
        }
        download?.Cancel();
        download?.Dispose();
        _http.Dispose();
        base.Dispose();
    }

    [Microsoft.Extensions.Logging.LoggerMessage(Level = Microsoft.Extensions.Logging.LogLevel.Warning, Message = "Updates: the releases check failed: {Reason}")]
    static partial void LogCheckFailed(Microsoft.Extensions.Logging.ILogger logger, string reason);

    [Microsoft.Extensions.Logging.LoggerMessage(Level = Microsoft.Extensions.Logging.LogLevel.Warning, Message = "Updates: the update folder could not be read or written")]
    static partial void LogRecoverFailed(Microsoft.Extensions.Logging.ILogger logger, System.Exception error);

    private string HostingSummary()
    {
        // The systemd and Windows service modes are the install-capable ones described here; the
        // others tell the admin to install by hand.
        return Hosting.Mode switch {
            LansaNix.Server.Updates.UpdateHostingMode.Systemd => "The server runs under systemd: an install swaps the files and the unit (Restart=always, as ./server.sh --service writes it) starts the new version.",
            LansaNix.Server.Updates.UpdateHostingMode.Service => "The server runs as a Windows service: an install renames the running files aside and the service wrapper starts the new version (it must start the server again when it exits with code 75).",
            LansaNix.Server.Updates.UpdateHostingMode.Docker => "The server runs in a container, whose image is built and replaced outside the server. The page downloads and checks a release; the image is updated by hand.",
            LansaNix.Server.Updates.UpdateHostingMode.App => "The server runs under LansaNix.exe or the launcher, which stop with it. The page downloads and checks a release; the install is done by hand.",
            LansaNix.Server.Updates.UpdateHostingMode.Manual => "The server was started by hand, so nothing would start it again after an install. The page downloads and checks a release; the install is done by hand.",
            _ => Hosting.Problem ?? "The server runs from a build of the source tree, not from a release.",
        };
    }

    private LansaNix.Panel.PanelUpdateHosting HostingState(StagedRecord? staged)
    {
        return new LansaNix.Panel.PanelUpdateHosting(Hosting.Key, Hosting.CanInstall, Hosting.CanDownload, HostingSummary(), Hosting.InstallDir, Steps(staged));
    }

    private System.Collections.Generic.List<string> Steps(StagedRecord? staged)
    {
        // Placeholder words stand in for paths that are not known, so the steps still read as
        // sentences.
        var installFolder = Hosting.InstallDir ?? "the server's folder";
        var package = staged?.Folder ?? "the release package (download it here first, it is then checked)";
        var windows = _platform == UpdatePlatform.Windows;
        // Systemd and Service fall into the default arm and get no manual steps, since the page
        // installs by itself in those modes.
        var list = Hosting.Mode switch
        {
            LansaNix.Server.Updates.UpdateHostingMode.Manual => !windows ? new System.Collections.Generic.List<string>(4)
            {
                "Stop the server (Ctrl+C in its terminal).",
                ((staged != null) ? ("Copy the new files over the old ones: cp -a '" + staged.Folder + "/.' '" + installFolder + "/'") : ("Extract " + package + " over " + installFolder + ".")),
                "Start it again with ./server.sh and the options you use.",
                "Run it as a service (./server.sh --service) and this page installs updates by itself."
            } : new System.Collections.Generic.List<string>(4)
            {
                "Stop the server.",
                "Copy everything in " + package + " over " + installFolder + ". The data folder is not in the package and stays.",
                "Start the server again.",
                "Run it under a Windows service wrapper that starts it again when it exits (NSSM, WinSW) and this page installs updates by itself."
            },
            LansaNix.Server.Updates.UpdateHostingMode.App => new System.Collections.Generic.List<string>(3)
            {
                "Close LansaNix (Q in LansaNix.exe's window, or Exit in the launcher's tray menu).",
                "Start LansaNixLauncher.exe: it offers the update itself and keeps your data. Or copy everything in " + package + " over " + installFolder + ".",
                "LansaNix.exe patches the game again at its next start."
            },
            LansaNix.Server.Updates.UpdateHostingMode.Docker => new System.Collections.Generic.List<string>(2)
            {
                "Build or pull an image with the new release and recreate the container with the same data volume; the database stays in it.",
                ((staged != null) ? ("The checked package is " + staged.Archive + " (unpacked in " + staged.Folder + ").") : "Download the release here to get a checked copy of the package.")
            },
            LansaNix.Server.Updates.UpdateHostingMode.Source => new System.Collections.Generic.List<string>(1) { "git pull, then build and start the server again." },
            _ => new System.Collections.Generic.List<string>(0),
        };
        return list;
    }

    private static LansaNix.Panel.PanelActionResult Refused(string message)
    {
        return new LansaNix.Panel.PanelActionResult(false, message);
    }

    private static LansaNix.Panel.PanelActionResult Ok(string message)
    {
        return new LansaNix.Panel.PanelActionResult(true, message);
    }

    private string? Busy()
    {
        // Checked in this order, so an install in progress is reported ahead of a download or a
        // planned restart.
        if (_installing)
        {
            return "An update is being installed.";
        }
        if (_job.Running)
        {
            return "A download is running.";
        }
        var plannedKind = _ops.PlannedKind;
        if (plannedKind == null)
        {
            return null;
        }
        // A planned update or rollback is worded as a restart as well.
        return "A " + (plannedKind == "shutdown" ? "shutdown" : "restart") + " is planned; cancel it first.";
    }

    public async System.Threading.Tasks.Task<LansaNix.Panel.PanelActionResult> DownloadAsync(string admin, string tag)
    {
        // Checked first and outside the lock, since hosting and platform are fixed after
        // construction.
        if (!Hosting.CanDownload)
        {
            return Refused("This server runs from a build of the source tree: update it with git and build again.");
        }
        if (_platform == null)
        {
            return Refused("The releases have no package for this platform (" + _platformName + ").");
        }
        ReleaseInfo? release;
        lock (_gate)
        {
            // The tag must match exactly, case included, an entry of the cached list; a tag the
            // page never listed is refused.
            release = Enumerable.FirstOrDefault(_cache.Releases, delegate(LansaNix.Server.Updates.ReleaseInfo r)
            {
                return string.Equals(r.Tag, tag, StringComparison.Ordinal);
            });
        }
        if (release == null)
        {
            return Refused("That release is not in the list; check for updates first.");
        }
        {
            ReleaseVersion installedVersion;
            ReleaseVersion? installed = _installed;
            if (installed.HasValue)
            {
                installedVersion = installed.GetValueOrDefault();
                // Equal versions are refused too, so re-downloading the running release is not
                // possible.
                if (release.Version <= installedVersion)
                {
                    return Refused(release.Tag + " is not newer than the installed version " + Installed + ".");
                }
            }
        }
        var localAsset = _platform.Pick(release);
        if (localAsset == null)
        {
            return Refused(release.Tag + " has no " + _platform.Asset + ".");
        }
        // The digest comes from the feed; without it the downloaded bytes could not be checked, so
        // the release is refused.
        if (localAsset.Sha256 == null)
        {
            return Refused("GitHub lists no SHA-256 digest for " + localAsset.Name + " of " + release.Tag + ", so it cannot be checked. It is not downloaded.");
        }
        if (!_feed.AllowedDownload(localAsset.Url))
        {
            return Refused("The release's download address is not https.");
        }

        CancellationTokenSource cancellationTokenSource;
        lock (_gate)
        {
            // The busy check and the new job are set in one lock, so two simultaneous requests
            // cannot both start a download.
            var busy = Busy();
            if (busy != null)
            {
                return Refused(busy);
            }
            _download?.Dispose();
            cancellationTokenSource = (this._download = new CancellationTokenSource());
            _job = new UpdateJob("downloading", release.Tag, 0L, localAsset.Size, null);
        }
        // The audit entry is written before the background run starts, so its later "checked and
        // staged" line follows this one.
        await AuditAsync(admin, "download of " + release.Tag + " (" + localAsset.Name + ") started");
        // Fire and forget: the panel returns at once, and progress and outcome are read later
        // through State.
        _ = Task.Run(() => RunDownloadAsync(admin, release, localAsset, cancellationTokenSource.Token));
        return Ok("The download of " + release.Tag + " started.");
    }

    private void SetJob(System.Func<LansaNix.Server.Updates.UpdateManager.UpdateJob, LansaNix.Server.Updates.UpdateManager.UpdateJob> change)
    {
        lock (_gate)
        {
            // Changes are applied to the current job under the lock, so a progress report cannot
            // overwrite a phase change made by another thread.
            _job = change(_job);
        }
    }

    /// <summary>
    /// The background half of <see cref="DownloadAsync"/>: download and check the digest, unpack
    /// into the release's own staging folder, check the files and their version, then record the
    /// package as staged. A failure leaves the job "failed" with its reason; a cancel leaves it idle.
    /// </summary>
    private async Task RunDownloadAsync(string admin, ReleaseInfo release, ReleaseAsset asset, CancellationToken ct)
    {
        var archive = Path.Combine(_paths.Downloads, asset.Name);
        try
        {
            Directory.CreateDirectory(_paths.Staging);
            Directory.CreateDirectory(_paths.Downloads);
            // Only one package is kept: staging folders of other tags and downloads with other
            // names are deleted before this one begins.
            DeleteOtherStaging(release.Tag, asset.Name);
            await UpdatePackage.DownloadAsync(_http, asset, archive, UserAgent,
                new InlineProgress(done => SetJob(job => job with { Done = done })), ct);
            SetJob(job => job with { Phase = "extracting" });
            // Unpacked into a folder named after the tag, which DeleteOtherStaging spared above.
            var folder = UpdatePackage.Extract(archive, _platform!, Path.Combine(_paths.Staging, release.Tag));
            SetJob(job => job with { Phase = "checking" });
            // Check returns the version found in the files; that value, not the feed's, is what
            // gets staged and later compared at install.
            var version = UpdatePackage.Check(folder, _platform!, release.Version);
            var staged = new StagedRecord(release.Tag, version, folder, asset.Size, asset.Sha256, Now, _platformName!, archive);
            // The record is on disk before _staged is set, so Recover after a crash finds it.
            UpdateInstaller.WriteJson(_paths.Staged, staged);
            lock (_gate)
            {
                _staged = staged;
                _job = UpdateJob.Idle;
            }
            await AuditAsync(admin, "download of " + release.Tag + " checked and staged in " + folder);
        }
        catch (OperationCanceledException)
        {
            // A cancel leaves the job idle with no message, and any partial files stay until the
            // next download, Recover or a discard.
            SetJob(_ => UpdateJob.Idle);
        }
        catch (Exception ex) when (ex is UpdateException or IOException or UnauthorizedAccessException or System.Net.Http.HttpRequestException or InvalidDataException)
        {
            LogDownloadFailed(_log, ex, release.Tag);
            // The job keeps its tag and progress and gains the reason, which the page shows until
            // a discard or a new download.
            SetJob(job => job with { Phase = "failed", Message = ex.Message });
        }
    }

    private void DeleteOtherStaging(string tag, string archive)
    {
        foreach (var folder in Directory.EnumerateDirectories(_paths.Staging))
        {
            // Folder names are compared exactly against the tag, so only that release's staging
            // folder survives.
            if (!string.Equals(Path.GetFileName(folder), tag, StringComparison.Ordinal))
            {
                DeleteQuietly(folder);
            }
        }
        foreach (var file in Directory.EnumerateFiles(_paths.Downloads))
        {
            if (!string.Equals(Path.GetFileName(file), archive, StringComparison.Ordinal))
            {
                UpdatePackage.TryDelete(file);
            }
        }
    }

    private static void DeleteQuietly(string dir)
    {
        try
        {
            if (Directory.Exists(dir))
            {
                // Recursive delete; a failure is ignored and the leftover is met again by the next
                // discard or download.
                Directory.Delete(dir, true);
            }
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
        {
        }
    }

    /// <summary>Stops the download that is running.</summary>
    public async System.Threading.Tasks.Task<LansaNix.Panel.PanelActionResult> CancelDownloadAsync(string admin)
    {
        string? tag;
        lock (_gate)
        {
            // A failed or idle job cannot be cancelled, even if its token source is still held.
            if (!_job.Running || _download == null)
            {
                return Refused("No download is running.");
            }
            tag = _job.Tag;
            // Only the token is cancelled here; the background run sees it and resets the job to
            // idle through its cancel handler.
            _download.Cancel();
        }
        await AuditAsync(admin, "download of " + tag + " cancelled");
        return Ok("The download is cancelled.");
    }

    /// <summary>Removes a staged package and its folder without installing it.</summary>
    public async System.Threading.Tasks.Task<LansaNix.Panel.PanelActionResult> DiscardAsync(string admin)
    {
        string? tag;
        lock (_gate)
        {
            var busy = Busy();
            if (busy != null)
            {
                return Refused(busy);
            }
            // A failed download can be discarded even though nothing was staged, which clears its
            // message from the page.
            if (_staged == null && _job.Phase != "failed")
            {
                return Refused("Nothing is downloaded.");
            }
            tag = _staged?.Tag ?? _job.Tag;
            // State is cleared under the lock; the files are deleted after it, outside the lock.
            _job = UpdateJob.Idle;
            _staged = null;
        }
        UpdatePackage.TryDelete(_paths.Staged);
        DeleteQuietly(_paths.Staging);
        // The whole staging and downloads folders go, not just the one tag.
        DeleteQuietly(_paths.Downloads);
        await AuditAsync(admin, "downloaded " + tag + " discarded");
        return Ok("The download is deleted.");
    }

    /// <summary>
    /// Installs the staged release: backup, hand-over to the child, restart. The database is
    /// backed up now, and the backup is the thing a rollback puts back; there is no "install
    /// without a backup".
    /// </summary>
    /// <param name="admin">Who pressed the button.</param>
    /// <param name="plan">When the restart is (now, or in minutes).</param>
    public async System.Threading.Tasks.Task<LansaNix.Panel.PanelActionResult> InstallAsync(string admin, LansaNix.Panel.PanelUpdatePlan plan)
    {
        // Docker, app, manual and source hostings are refused here and pointed at the manual
        // steps.
        if (!Hosting.CanInstall)
        {
            return Refused(HostingSummary() + " Install it as the steps on this page say.");
        }
        StagedRecord? staged;
        lock (_gate)
        {
            staged = _staged;
        }
        if (staged == null)
        {
            return Refused("Download a release first.");
        }
        {
            ReleaseVersion stagedVersion;
            ReleaseVersion? installed = _installed;
            // The version comparison is made only when both versions parse; otherwise the install
            // is allowed.
            if (installed.HasValue && ReleaseVersion.TryParse(staged.Version, out stagedVersion) && stagedVersion <= installed.GetValueOrDefault())
            {
                return Refused(staged.Tag + " is not newer than the installed version " + Installed + ".");
            }
        }
        // The files may have been deleted by hand since staging, so their presence is checked
        // again just before scheduling.
        if (!File.Exists(Path.Combine(staged.Folder, _platform!.ServerFile)))
        {
            return Refused("The downloaded files are gone; download the release again.");
        }
        LansaNix.Panel.PanelActionResult result;
        lock (_gate)
        {
            // Busy and ScheduleStep share one lock, so no download or other plan can start between
            // the check and the scheduling.
            var busy = Busy();
            if (busy != null)
            {
                return Refused(busy);
            }
            // InstallStepAsync runs later, when PanelOperations reaches the planned restart, and
            // not in this call.
            result = _ops.ScheduleStep(admin, "update", plan.Minutes, plan.Reason, staged.Tag, () => InstallStepAsync(admin, staged));
        }
        if (result.Done)
        {
            // Audited only if the schedule was accepted; the stamp is Now plus the planned
            // minutes, e.g. 5 minutes at 12:00:00Z gives 12:05:00Z.
            await AuditAsync(admin, string.Concat(new string?[8] { "install of ", staged.Tag, " planned at ", Stamp(Now.AddMinutes(plan.Minutes)), " (installed ", Installed, ")", plan.Reason.Length > 0 ? ": " + plan.Reason : "" }));
        }
        return result;
    }

    internal async System.Threading.Tasks.Task<string?> InstallStepAsync(string admin, StagedRecord staged)
    {
        lock (_gate)
        {
            // Set before the backup, so the page shows "installing" and Busy refuses other
            // actions; on success it is never cleared in this class.
            _installing = true;
        }
        try
        {
            // The backup comes before the swap, so a failed backup leaves the running files
            // untouched and no pending record is written.
            string backup = await Task.Run(() => BackupForUpdate(staged.Version));
            SwapResult swap = await Task.Run(() => UpdateInstaller.Swap(staged.Folder, Hosting.InstallDir, _paths, Installed, backup));
            PendingRecord pending = new PendingRecord("install", Installed, Plain(staged.Version), admin, Now);
            // Written after the swap; at the next start ConfirmAsync compares the version that
            // actually started with this To.
            UpdateInstaller.WriteJson(_paths.Pending, pending);
            UpdatePackage.TryDelete(_paths.Staged);
            DeleteQuietly(_paths.Staging);
            lock (_gate)
            {
                _staged = null;
            }
            string summary = "Database backup " + backup + "; the files of " + Installed + " are kept." + Kept(swap);
            AppendHistory(new HistoryRecord(Now, "install", Installed, Plain(staged.Version), admin, summary));
            await AuditAsync(admin, "installing " + staged.Tag + ": " + summary + " Restarting.");
            // Null tells the caller the step succeeded; a string is the reason it did not.
            return null;
        }
        catch (Exception ex) when (ex is UpdateException || ex is IOException || ex is UnauthorizedAccessException || ex is SqliteException || ex is InvalidDataException)
        {
            lock (_gate)
            {
                // Reset only on failure, so the page and Busy let the admin act again.
                _installing = false;
            }
            string message = "The update was not installed: " + ex.Message;
            AppendHistory(new HistoryRecord(Now, "failed", Installed, Plain(staged.Version), admin, message));
            await AuditAsync(admin, "install of " + staged.Tag + " failed: " + ex.Message);
            return message;
        }
    }

    private static string Plain(string version)
    {
        // A version that does not parse is passed through unchanged.
        return ReleaseVersion.TryParse(version, out var value) ? value.ToString() : version;
    }

    private static string Kept(SwapResult swap)
    {
        // Empty when no files were kept; e.g. Kept ["a.json"] gives " Your edited a.json stayed;
        // the release's own is beside it as .new.".
        return (swap.Kept.Count == 0) ? "" : (" Your edited " + string.Join(", ", swap.Kept) + " stayed; the release's own is beside it as .new.");
    }

    /// <summary>
    /// Backs the database up into the backups folder, and keeps only the three most recent
    /// backups there.
    /// </summary>
    private string BackupForUpdate(string version)
    {
        // The backup service's own copy is made first; this method then files a named copy of it
        // for the update.
        var path = _backups.Backup();
        Directory.CreateDirectory(_paths.Backups);
        DateTimeOffset utc = Now.ToUniversalTime();
        // The name carries the version and the UTC time to the second, as
        // "lansanix-before-<version>-<yyyyMMdd-HHmmss>.db". Two installs within one second write to
        // the same name, and the copy overwrites.
        var name = "lansanix-before-" + Plain(version) + "-" + utc.ToString("yyyyMMdd-HHmmss", CultureInfo.InvariantCulture) + ".db";
        File.Copy(path, Path.Combine(_paths.Backups, name), true);
        // All *.db files in the folder count towards the three kept, newest by write time first;
        // with four present, the oldest is deleted.
        foreach (var old in Enumerable.Skip(Enumerable.OrderByDescending(new DirectoryInfo(_paths.Backups).EnumerateFiles("*.db"), (FileInfo f) => f.LastWriteTimeUtc), UpdateBackupsKept))
        {
            UpdatePackage.TryDelete(old.FullName);
        }
        return name;
    }

    /// <summary>Plans the rolling back to the kept version</summary>
    public async System.Threading.Tasks.Task<LansaNix.Panel.PanelActionResult> RollbackAsync(string admin, LansaNix.Panel.PanelUpdatePlan plan)
    {
        if (!Hosting.CanInstall)
        {
            return Refused(HostingSummary());
        }
        // Read from disk, so a rollback is offered only while the last swap's record exists.
        var previous = UpdateInstaller.ReadPrevious(_paths);
        if (previous == null)
        {
            return Refused("No previous version is kept.");
        }
        // Restoring the database requires the backup named in the record to still be in the
        // backups folder.
        if (plan.RestoreDatabase && (previous.Backup == null || !File.Exists(Path.Combine(_paths.Backups, previous.Backup))))
        {
            return Refused("There is no database backup from before the update.");
        }
        // The null-forgiving use is safe only because the check above returns when Backup is null
        // and a restore is asked for.
        string? backupPath = (plan.RestoreDatabase ? Path.Combine(_paths.Backups, previous.Backup!) : null);
        LansaNix.Panel.PanelActionResult result;
        lock (_gate)
        {
            var busy = Busy();
            if (busy != null)
            {
                return Refused(busy);
            }
            // The scheduled tag is the previous version, so the page lists the plan under the
            // version being returned to.
            result = _ops.ScheduleStep(admin, "rollback", plan.Minutes, plan.Reason, previous.Version, () => RollbackStepAsync(admin, previous.Version, plan.RestoreDatabase ? backupPath : null));
        }
        if (result.Done)
        {
            await AuditAsync(admin, "rollback to " + previous.Version + " planned at " + Stamp(Now.AddMinutes(plan.Minutes)) + (plan.RestoreDatabase ? ", restoring " + previous.Backup : ", keeping the database") + ((plan.Reason.Length > 0) ? (": " + plan.Reason) : ""));
        }
        return result;
    }

    internal async System.Threading.Tasks.Task<string?> RollbackStepAsync(string admin, string version, string? restore)
    {
        lock (_gate)
        {
            _installing = true;
        }
        try
        {
            // The current database is backed up first, so rolling back, even with a restore, keeps
            // a copy of the data as it is now.
            var initialBackup = await Task.Run(_backups.Backup);
            var swap = await Task.Run(() => UpdateInstaller.Restore(Hosting.InstallDir, _paths, Installed));
            if (restore != null)
            {
                // Only a request is filed; the database is swapped at the next start, not while
                // this server has it open.
                DatabaseRestore.Request(_options.DataDir, restore);
            }
            // The rollback's From is the running version and its To the kept version, which
            // ConfirmAsync checks after the restart.
            PendingRecord pending = new PendingRecord("rollback", Installed, version, admin, Now);
            UpdateInstaller.WriteJson(_paths.Pending, pending);
            var taget = "Database backup " + Path.GetFileName(initialBackup) + "; the files of " + Installed + " are kept." + ((restore != null) ? (" The next start restores " + Path.GetFileName(restore) + ".") : " The database stays as it is.") + Kept(swap);
            AppendHistory(new HistoryRecord(Now, "rollback", Installed, version, admin, taget));
            await AuditAsync(admin, "rolling back to " + version + ": " + taget + " Restarting.");
            return null;
        }
        catch (Exception ex) when (ex is UpdateException || ex is IOException || ex is UnauthorizedAccessException || ex is SqliteException || ex is InvalidDataException)
        {
            lock (_gate)
            {
                _installing = false;
            }
            var target = "The rollback did not happen: " + ex.Message;
            AppendHistory(new HistoryRecord(Now, "failed", Installed, version, admin, target));
            await AuditAsync(admin, "rollback to " + version + " failed: " + ex.Message);
            return target;
        }
    }

    [Microsoft.Extensions.Logging.LoggerMessage(Level = Microsoft.Extensions.Logging.LogLevel.Warning, Message = "Updates: the download of {Tag} failed")]
    static partial void LogDownloadFailed(Microsoft.Extensions.Logging.ILogger logger, System.Exception error, string tag);

    /// <summary>Passes each progress report straight on to the given action.</summary>
    private sealed class InlineProgress : System.IProgress<long>
    {
        /// <summary>
        /// The action passed in by RunDownloadAsync, called once per report on the reporting
        /// thread.
        /// </summary>
        private readonly System.Action<long> _report;

        public InlineProgress(System.Action<long> report)
        {
            _report = report;
        }

        public void Report(long value)
        {
            _report(value);
        }
    }
}
