using System.Text.Json;
using LansaNix.Panel;
using LansaNix.Server.Accounts;
using LansaNix.Server.Accounts.Persistence;

namespace LansaNix.Server.Game;

/// <summary>what staff turn on before a window, what people see while it's on. _state is read
/// cross-thread where command threads flip it; volatile makes the flip visible the instant it
/// returns.</summary>
public sealed class MaintenanceMode(AccountStore accounts, StaffRoles staff, TimeProvider clock)
{
    /// <summary>the live flag, seeded from the database the first time anything asks. Volatile
    /// not a lock because the flag is read far more than written and one reference either
    /// side is true.</summary>
    private volatile State? _state;

    /// <summary>
    /// Until something has loaded or set the flag, every read falls through to the database; after
    /// that the cached reference answers.
    /// </summary>
    public State Current => _state ?? Load();

    /// <summary>while it's on, only staff get in; plain players are refused.</summary>
    public bool Refuses(string account) => Current.On && staff.RoleOf(account) == PanelRole.None;

    /// <summary>what the persisted switch says.</summary>
    public State Load()
    {
        // A missing setting means maintenance is off.
        string? json = accounts.ReadSync(new PanelSettingRead("maintenance"));
        State state;
        // Unreadable or null JSON also falls back to off, so a corrupt row can never lock players
        // out.
        try { state = json is null ? new State(false, "", null, 0) : JsonSerializer.Deserialize<State>(json, Json) ?? new State(false, "", null, 0); }
        catch (JsonException) { state = new State(false, "", null, 0); }
        return _state = state;
    }

    /// <summary>turn it on or off, recorded: which with whom and when, because a shutter
    /// nobody can trace is exactly the thing that makes "the window is closed" unanswerable.</summary>
    public async Task SetAsync(string admin, bool on, string note)
    {
        // Since is stored in Unix seconds, so two switches within one second carry the same
        // timestamp.
        long now = clock.GetUtcNow().ToUnixTimeSeconds();
        State state = new(on, note, admin, now);

        // The database write comes first; if it throws, the live flag keeps its old value and
        // memory never claims a switch that was not saved.
        await accounts.WriteAsync(new PanelSettingWritePlan("maintenance", JsonSerializer.Serialize(state, Json),
            admin, "maintenance", (on ? "maintenance on" : "maintenance off") + (note.Length > 0 ? ": " + note : ""), now));
        _state = state;
    }

    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reads, so Load must use the same
    /// options that SetAsync wrote with.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public sealed record State(bool On, string Note, string? By, long Since);
}
