namespace LansaNix.Server.Game;

/// <summary>
/// The operator's runtime toggles for testing: scheduled content opened ahead of its
/// calendar, and rewards that may be taken again. They start from the configuration,
/// and Reset returns both to what the configuration says at that moment.
///
/// AlwaysOpen does not open content that runs in its own period.
/// </summary>
public sealed class TestingSwitches
{
    private readonly TestingOptions _configured;

    // Where the second part of a day starts.
    private const int DayBreakHour = 5;

    // Content that runs in its own period; AlwaysOpen leaves it alone.
    internal static readonly HashSet<int> OwnCalendar =
    [
        109, 110, 111, 129,
        3005, 3006, 3007,
        3100, 3101, 3102,
        122, 123, 124,
        3008, 3009, 3010,
        3103, 3104, 3105,
        115, 3011, 3106,
    ];

    public TestingSwitches(
        Microsoft.Extensions.Options.IOptions<ServerOptions> options)
    {
        // Reset reads from this held options value, so Reset returns to what it holds, not to a
        // fresh read.
        _configured = options.Value.Testing;

        AlwaysOpen = options.Value.Testing.AlwaysOpen;
        UnlimitedRewards = options.Value.Testing.UnlimitedRewards;
    }

    /// <summary>
    /// Scheduled content is offered whether or not its calendar says it runs now.
    /// </summary>
    public bool AlwaysOpen { get; set; }

    /// <summary>
    /// Rewards that were already taken may be taken again.
    /// </summary>
    public bool UnlimitedRewards { get; set; }

    /// <summary>
    /// Whether any toggle is on.
    /// </summary>
    public bool Any => AlwaysOpen || UnlimitedRewards;

    /// <summary>
    /// Returns each switch to what the configuration says at this moment.
    /// </summary>
    public void Reset()
    {
        AlwaysOpen = _configured.AlwaysOpen;
        UnlimitedRewards = _configured.UnlimitedRewards;
    }

    /// <summary>
    /// What the commands print: "AlwaysOpen ON, UnlimitedRewards off".
    /// </summary>
    public string Describe() =>
        $"AlwaysOpen {OnOff(AlwaysOpen)}, UnlimitedRewards {OnOff(UnlimitedRewards)}";

    private static string OnOff(bool on) => on ? "ON" : "off";

    /// <summary>
    /// Whether a scheduled activity is held open off its own calendar. Content that runs
    /// in its own period is left alone.
    /// </summary>
    public bool Opens(int activityId) => AlwaysOpen && !OwnCalendar.Contains(activityId);

    /// <summary>
    /// The two parts of a day: from midnight to the day break, and from the day break to
    /// the end of the day.
    /// </summary>
    private static IEnumerable<(long Start, long End)> Parts(DateTime date, TimeZoneInfo zone)
    {
        var start = ToUnix(date, zone);
        // Converting each boundary through the zone keeps the day break on local time across an
        // offset change.
        var dayBreak = ToUnix(date.AddHours(DayBreakHour), zone);

        yield return (start, dayBreak);
        // The second part ends at the next local midnight; parts exclude their end, so adjacent
        // days never share a second.
        yield return (dayBreak, ToUnix(date.AddDays(1), zone));
    }

    /// <summary>
    /// The slots of a repeating activity that are open at a moment: the one already
    /// running, and the next.
    /// </summary>
    internal static IEnumerable<(long Start, long End)> Slots(
        long at, long length, bool fullOnly, TimeZoneInfo zone)
    {
        // A non-positive length would never advance the slot, so no slots are returned.
        if (length <= 0)
        {
            yield break;
        }

        var found = 0;

        // The day grid runs from local midnight of the moment's day.
        var date = TimeZoneInfo.ConvertTime(
            DateTimeOffset.FromUnixTimeSeconds(at), zone).Date;

        // Today's and tomorrow's parts are scanned so the next slot is found even when the moment
        // falls in the day's last slot.
        foreach (var (start, end) in Parts(date, zone).Concat(Parts(date.AddDays(1), zone)))
        {
            // Parts already over at the moment yield nothing.
            if (end <= at)
            {
                continue;
            }

            // A slot never runs longer than its part; a length longer than the part makes the
            // whole part one slot.
            var step = Math.Min(length, end - start);
            // The slot grid is aligned to the part's start, so the first slot is the one holding
            // the moment. With length 3600 and a moment 5400 seconds into a part, slot starts 3600
            // seconds in.
            var slot = start + ((at > start) ? (at - start) / step * step : 0);

            while (slot < end && found < 2)
            {
                var slotEnd = slot + step;

                // A slot that would run past the part's end is cut there, or dropped with the rest
                // of the part when only full slots count.
                if (slotEnd > end)
                {
                    if (fullOnly)
                    {
                        break;
                    }
                    
                    slotEnd = end;
                }

                if (slotEnd > at)
                {
                    ++found;
                    yield return (slot, slotEnd);
                }

                slot += step;
            }

            if (found == 2)
            {
                yield break;
            }
        }
    }

    // The value is already the zone's local time; its kind is cleared so the offset
    // comes from the zone alone.
    private static long ToUnix(DateTime local, TimeZoneInfo zone) =>
        new DateTimeOffset(DateTime.SpecifyKind(local, DateTimeKind.Unspecified),
            zone.GetUtcOffset(local)).ToUnixTimeSeconds();
}
