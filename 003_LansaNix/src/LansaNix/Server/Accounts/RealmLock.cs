using System;
using System.IO;
using System.Text;

namespace LansaNix.Server.Accounts;

/// <summary>
/// The realm directory's one admission: an exclusive handle on a lock file, so
/// two servers do not share the database. Disposing releases it.
/// </summary>
public sealed class RealmLock : IDisposable
{
    private readonly FileStream _file;
    private RealmLock(FileStream file) => _file = file;

    public static string PathFor(string dataDir) => Path.Combine(dataDir, "lansanix.db.lock");

    public static RealmLock Acquire(string dataDir)
    {
        Directory.CreateDirectory(dataDir);
        try
        {
            // FileShare.None makes the open fail with an IOException while another process holds
            // the handle; that is the lock itself.
            var file = new FileStream(PathFor(dataDir), FileMode.OpenOrCreate, FileAccess.ReadWrite,
                FileShare.None, bufferSize: 1, FileOptions.None);
            // Truncates before writing, so a shorter process id does not leave digits from an
            // earlier one behind.
            file.SetLength(0);
            var bytes = Encoding.ASCII.GetBytes(Environment.ProcessId.ToString());
            file.Write(bytes);
            file.Flush();
            return new RealmLock(file);
        }
        catch (IOException e)
        {
            throw new InvalidOperationException($"The realm database in {dataDir} is in use by another server; stop it first.", e);
        }
    }

    /// <summary>
    /// Closing the handle releases the lock; the file itself stays on disk.
    /// </summary>
    public void Dispose() => _file.Dispose();
}
