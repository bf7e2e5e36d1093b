using System.Net;

namespace LansaNix.Panel;

// Bounds how often an address can mint panel accounts — the control
// against runaway, flooding, or malicious creation. A client is reduced
// to a network by ClientAddresses, so hosts sharing a network share one
// quota. Taken against a slot before the account is minted and released
// if it is not kept, so the budget means "could gain an account", not
// "promised one" — a failed or abandoned attempt spends nothing.
internal sealed class PanelSignUps(PanelOptions options, TimeProvider clock)
{
    public enum Refusal { None, Address, Busy }
    public readonly record struct Slot(IPAddress? Network, DateTimeOffset At, bool Hourly);

    private static readonly TimeSpan Day = TimeSpan.FromDays(1);
    private static readonly TimeSpan Hour = TimeSpan.FromHours(1);
    private const int PruneAt = 4096;

    private readonly object _sync = new();
    private readonly Dictionary<IPAddress, List<DateTimeOffset>> _byNetwork = [];
    private readonly List<DateTimeOffset> _lastHour = [];

    // Either reserves a slot against both budgets or counts nothing: the
    // slot exists only when TryReserve returns None.
    public Refusal TryReserve(IPAddress client, out Slot slot)
    {
        var now = clock.GetUtcNow();
        var limit = options.SignUpsPerAddressPerDay;
        var hourly = options.SignUpsPerHour;
        // The network is null when the per-address limit is zero or below, or the client is null;
        // then only the hourly cap applies.
        var network = limit > 0 && client is not null ? ClientAddresses.Network(client) : null;
        // Hourly is captured here so Release undoes exactly what was counted, even if the options
        // change in between.
        slot = new Slot(network, now, hourly > 0);
        lock (_sync)
        {
            // The bound is inclusive: a reservation exactly one hour old has already expired.
            _lastHour.RemoveAll(t => t <= now - Hour);
            if (hourly > 0 && _lastHour.Count >= hourly)
            {
                return Refusal.Busy;
            }

            if (network is not null)
            {
                // The map is swept only once it holds 4096 networks, so the scan cost is paid only
                // under load.
                if (_byNetwork.Count >= PruneAt)
                {
                    // A network whose reservations have all expired resets
                    // exactly as a missing one does.
                    foreach (var stale in _byNetwork
                        .Where(e => e.Value.All(t => t <= now - Day))
                        .Select(e => e.Key)
                        .ToList())
                    {
                        _byNetwork.Remove(stale);
                    }
                }

                if (!_byNetwork.TryGetValue(network, out var times))
                {
                    _byNetwork[network] = times = [];
                }

                times.RemoveAll(t => t <= now - Day);
                if (times.Count >= limit)
                {
                    return Refusal.Address;
                }

                // An address refusal returns before this point, so a refused attempt adds to
                // neither budget.
                times.Add(now);
            }

            if (slot.Hourly)
            {
                _lastHour.Add(now);
            }

            return Refusal.None;
        }
    }

    // Gives an unspent reservation back, by its timestamp: a sign-up that
    // did not end in an account makes no attempt against either budget.
    public void Release(Slot slot)
    {
        lock (_sync)
        {
            if (slot.Network is not null && _byNetwork.TryGetValue(slot.Network, out var times))
            {
                // This removes one matching timestamp. Two reservations made at the same instant
                // are equal, so either removal frees one of them.
                times.Remove(slot.At);
            }

            if (slot.Hourly)
            {
                // If the timestamp has already aged out of the window, nothing is removed.
                _lastHour.Remove(slot.At);
            }
        }
    }
}
