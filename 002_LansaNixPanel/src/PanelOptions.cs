using System.Net;

namespace LansaNix.Panel;

/// <summary>
/// The control panel: a narrow HTTP surface for server staff, separate from any
/// listening game service. External exposure is the operator's concern: bind it to
/// loopback and publish it over a tunnel.
/// </summary>
public sealed class PanelOptions
{
    /// <summary>
    /// Defaults apply only when the setting is absent; the port defaults to 5381 and sessions to
    /// twelve hours.
    /// </summary>
    public bool Enabled { get; set; } = true;
    /// <summary>
    /// Compared against loopback by PublicFacing once parsed into an address.
    /// </summary>
    public string BindAddress { get; set; }
    public int Port { get; set; } = 5381;
    /// <summary>
    /// Intended as the idle lifetime of a panel session in hours.
    /// </summary>
    public int SessionHours { get; set; } = 12;
    public bool Registration { get; set; } = true;

    /// <summary>
    /// Where visitors reach the panel, for example "https://panel.example".
    /// Behind a tunnel the bind address is not what visitors use; this makes the
    /// printed URL truthful.
    /// </summary>
    public string? PublicUrl { get; set; }

    /// <summary>
    /// Appearance only. Nothing here is an authentication input.
    /// </summary>
    public PanelBranding Branding { get; set; } = new();

    /// <summary>
    /// The roles this panel hands out: card id -> role name. Empty governs nothing.
    /// </summary>
    public Dictionary<string, string> Roles { get; set; } = new(StringComparer.Ordinal);

    /// <summary>
    /// Whether sign-in addresses are recorded and shown. Off by default.
    /// </summary>
    public bool LoginAddresses { get; set; }

    /// <summary>
    /// The most sign-ups one address may make in one day, so a script
    /// cannot manufacture accounts.
    /// </summary>
    public int SignUpsPerAddressPerDay { get; set; }

    /// <summary>
    /// The most sign-ups in total per hour.
    /// </summary>
    public int SignUpsPerHour { get; set; }

    /// <summary>
    /// Where item icon images are kept.
    /// </summary>
    public string ImageDir { get; set; }

    /// <summary>
    /// Forward addresses must be admitted by an exact entry here -- never inferred
    /// from the bind address being loopback.
    /// </summary>
    public string[] TrustedProxies { get; set; } = [];

    /// <summary>
    /// Whether staff must sign in with a second factor. Null leaves it to the default.
    /// </summary>
    public bool? RequireAdmin2FA { get; set; }

    /// <summary>
    /// True when the panel is reachable from beyond this machine: a non-loopback
    /// bind, a trusted proxy, or a public URL.
    /// </summary>
    public bool PublicFacing(IPAddress bind) =>
        !IPAddress.IsLoopback(bind) || TrustedProxies.Length > 0 || !string.IsNullOrWhiteSpace(PublicUrl);
}

/// <summary>
/// Display strings only, each optional; null leaves the panel's default appearance.
/// </summary>
public sealed class PanelBranding
{
    public string? ServerName { get; set; }
    public string? Tagline { get; set; }
    public string? LogoPath { get; set; }
    public string? FooterText { get; set; }
    public string? AccentColor { get; set; }
}
