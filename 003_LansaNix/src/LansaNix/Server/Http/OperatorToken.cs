using System.Security.Cryptography;
using System.Text;
using LansaNix.Server.Accounts;

namespace LansaNix.Server.Http;

/// The credential an operator must present to charge or read an account.
/// Unlike the launcher credential, which is deliberately shared with
/// every game client (see ClientVerification), this one only exists for
/// the owner of the installation: the operator panel is reachable from
/// the LAN, so presenting the account password there would let whoever
/// can open a browser take anyone's account.
public sealed class OperatorToken
{
    public const string Header = "X-LansaNix-Operator";
    public const string FileName = "operator.token";
    public const int MinLength = 32;

    /// Stored rather than hashed: the point is that an account password
    /// stops being a bearer for money, and hashing would only move the
    /// same shared-secret comparison one step earlier.
    private readonly byte[] _value;

    private OperatorToken(string value) => _value = Encoding.UTF8.GetBytes(value);

    public static string PathIn(string dataDir) => Path.Combine(dataDir, FileName);

    /// The token stored in the data directory, or null when there is none.
    public static string? Read(string dataDir)
    {
        var path = PathIn(dataDir);
        if (!File.Exists(path)) return null;
        // Surrounding whitespace is trimmed; a file holding only whitespace reads as no token.
        var value = File.ReadAllText(path).Trim();
        return value.Length > 0 ? value : null;
    }

    public static OperatorToken LoadOrCreate(string dataDir, string? configured)
    {
        var path = PathIn(dataDir);

        // Configured means "this string is THE token", and the file must
        // follow it rather than mask it. Preferring a stale random file
        // here made `--operator-token=X` silently change nothing whenever
        // a token file already existed — nothing in the product ever
        // deletes one — so the operator ended up rotating credentials
        // they believed they had supplied.
        if (!string.IsNullOrEmpty(configured))
        {
            Check(configured, "LansaNix:OperatorToken");
            // Rewrites only when the file differs, then reapplies private permissions either way.
            if (Read(dataDir) != configured) Write(dataDir, path, configured);
            PrivateFiles.Files(path);
            return new OperatorToken(configured);
        }

        if (Read(dataDir) is { } existing)
        {
            // A bad stored token fails startup, naming the file path as the source.
            Check(existing, path);
            PrivateFiles.Files(path);
            return new OperatorToken(existing);
        }

        // 32 random bytes as lowercase hex give 64 characters, above MinLength and free of
        // whitespace.
        var generated = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(MinLength));
        Write(dataDir, path, generated);
        return new OperatorToken(generated);
    }

    /// <summary>
    /// FixedTimeEquals returns false at once for differing lengths, so only equal-length
    /// comparisons take constant time.
    /// </summary>
    public bool Matches(string? presented)
        => presented is not null && CryptographicOperations.FixedTimeEquals(
            Encoding.UTF8.GetBytes(presented), _value);

    // A token the SPA cannot carry in a header would only surface later
    // as an unexplained 401. Fail it at startup, naming where it came
    // from so the operator can fix the file they read.
    private static void Check(string token, string source)
    {
        // Length is counted in UTF-16 chars; any whitespace or control character is rejected.
        if (token.Length < MinLength || token.Any(char.IsWhiteSpace) || token.Any(char.IsControl))
            throw new InvalidOperationException(
                $"The operator token from {source} needs at least {MinLength} characters and no white space.");
    }

    /// File-scheme options rather than a file-mode permission: on
    /// Windows a Unix mode is not a protection at all.
    private static void Write(string dataDir, string path, string token)
    {
        PrivateFiles.Directory(dataDir);
        // FileMode.Create truncates an existing file; UnixCreateMode applies only when the file is
        // newly created, hence the PrivateFiles call after.
        var options = new FileStreamOptions { Mode = FileMode.Create, Access = FileAccess.Write };
        if (!OperatingSystem.IsWindows())
            options.UnixCreateMode = UnixFileMode.UserRead | UnixFileMode.UserWrite;
        using (var writer = new StreamWriter(path, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false), options))
        {
            writer.Write(token);
        }
        PrivateFiles.Files(path);
    }
}
