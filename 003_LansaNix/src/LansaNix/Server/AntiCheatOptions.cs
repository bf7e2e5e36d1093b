/*
 * Holds anti-cheat settings as public, settable properties with built-in defaults, plus a nested
 * group of alert thresholds under Alerts. The classes only carry values: nothing here reads,
 * parses or checks them.
 */
namespace LansaNix.Server;

public sealed class AntiCheatOptions
{
    public int MessagesPerSecond { get; set; } = 120;

    public int MessageBurst { get; set; } = 600;

    /// <summary>
    /// Each instance starts with its own dictionary holding these two entries, and assigning the
    /// property replaces the whole map.
    /// </summary>
    public Dictionary<string, string> MessageLimits { get; set; } = new()
    {
        ["1006"] = "0.5/6",
        ["1007"] = "0.5/6"
    };

    /// <summary>
    /// The rate settings from here on are kept as text, unlike the integer pair above.
    /// </summary>
    public string MicroRequests { get; set; } = "20/100";

    public string MicroRequestsBeforeSignIn { get; set; } = "2/10";

    public string ChatLines { get; set; } = "1/10";

    public int ChatMaxLength { get; set; } = 500;

    public int MaxRolesPerAccount { get; set; } = 6;

    public int FlushSeconds { get; set; } = 30;

    public int KeepDays { get; set; } = 30;

    public AntiCheatAlertOptions Alerts { get; set; } = new();
}

public sealed class AntiCheatAlertOptions
{
    public int WindowHours { get; set; } = 1;

    public int Refusals { get; set; } = 20;

    public double GainFactor { get; set; } = 10;

    public long ZenyFloor { get; set; } = 1000000;

    public long ItemFloor { get; set; } = 2000;

    public long ExpFloor { get; set; } = 5000000;
}
