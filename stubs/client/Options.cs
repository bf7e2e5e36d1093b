// Stand-in game client (ro3): its command line (see Program.Usage).
using System.Text.RegularExpressions;

namespace LansaNix.Stubs.Client;

internal sealed class Options
{
    public Uri Server { get; private set; } = new("http://127.0.0.1:5380");
    public string Account { get; private set; } = "";
    public string Password { get; private set; } = "";
    public string? MsgTable { get; private set; } = DefaultMsgTable();
    public int WaitMs { get; private set; } = 1000;
    public List<(string Name, string Json)> Messages { get; } = [];
    public bool MoreFromInput { get; private set; }

    public static Options Parse(string[] args)
    {
        Options options = new();
        // The hooks' test login variable (name:password) names the account when the command line does not.
        string login = Environment.GetEnvironmentVariable("LANSANIX_TEST_LOGIN") ?? "";
        int cut = login.IndexOf(':');
        if (cut > 0)
        {
            options.Account = login[..cut];
            options.Password = login[(cut + 1)..];
        }
        for (int i = 0; i < args.Length; i++)
        {
            string Value() => i + 1 < args.Length ? args[++i] : throw new ArgumentException($"{args[i]} needs a value");
            switch (args[i])
            {
                case "--server":
                case "-server":
                    options.Server = ServerAddress(Value());
                    break;
                case "--account":
                    options.Account = Value();
                    break;
                case "--password":
                    options.Password = Value();
                    break;
                case "--msgtable":
                    options.MsgTable = Value();
                    break;
                case "--wait":
                    options.WaitMs = int.TryParse(Value(), out int wait) && wait >= 0 ? wait : throw new ArgumentException("--wait needs milliseconds");
                    break;
                case "-":
                    options.MoreFromInput = true;
                    break;
                case var option when option.StartsWith("--", StringComparison.Ordinal):
                    throw new ArgumentException($"unknown option {option}");
                default:
                    options.Messages.Add((args[i], Value()));
                    break;
            }
        }
        if (options.Account.Length == 0 || options.Password.Length == 0)
        {
            throw new ArgumentException("no account: give --account and --password, or LANSANIX_TEST_LOGIN=name:password");
        }
        return options;
    }

    /// <summary>host, host:port or http://host:port; the server's HTTP port when none is given.</summary>
    private static Uri ServerAddress(string address)
    {
        if (!address.Contains("://", StringComparison.Ordinal))
        {
            address = "http://" + address + (Regex.IsMatch(address, @":\d+$") ? "" : ":5380");
        }
        return Uri.TryCreate(address, UriKind.Absolute, out Uri? uri) ? uri : throw new ArgumentException($"--server: {address} is no address");
    }

    /// <summary>The game folder's own message table beside this program, else the server's default data folder:
    /// data/ beside LansaNix.slnx, above this program.</summary>
    private static string? DefaultMsgTable()
    {
        string own = Path.Combine(AppContext.BaseDirectory, "ro3_Data", "StreamingAssets", "Recovery", "LuaPayload", "Network", "NW_Helper_PBDefine.lua.bytes");
        if (File.Exists(own))
        {
            return own;
        }
        for (DirectoryInfo? dir = new(AppContext.BaseDirectory); dir is not null; dir = dir.Parent)
        {
            if (File.Exists(Path.Combine(dir.FullName, "LansaNix.slnx")))
            {
                return Path.Combine(dir.FullName, "data", "msgtable.tsv");
            }
        }
        return null;
    }
}
